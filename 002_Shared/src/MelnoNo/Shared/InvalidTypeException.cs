/*
 * Declares an ApplicationException subclass whose three constructors pass an optional message and
 * inner exception unchanged to the base class.
 */
using System;

namespace MelnoNo.Shared {
    public class InvalidTypeException : ApplicationException
    {
        public InvalidTypeException() { }
        public InvalidTypeException(string strMessage) : base(strMessage){ }
        public InvalidTypeException(string strMessage, Exception exInner) : base(strMessage, exInner) { }
    }
}
