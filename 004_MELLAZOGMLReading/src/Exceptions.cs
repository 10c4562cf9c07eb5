/*
 * Declares an exception whose only constructor passes its message string to Exception.
 */
using System;

namespace MELLAZO.GMLReading
{
    public class GMLReaderException : Exception
    {
        public GMLReaderException(string s)
            : base(s)
        {

        }
    }
}
