using System;

namespace MELLAZO.GMLParser
{
    /// <summary>
    /// Parser wurde falsch aufgerufen
    /// </summary>
    public class GMLParserException : Exception
    {
        /// <param name="message">message</param>
        public GMLParserException(string message) : base(message)
        {
        }
        /// <overloads>
        /// Construktor
        /// </overloads>
        /// <summary>
        /// Konstruktor
        /// </summary>
        public GMLParserException() : base()
        {
        }
    }
}
