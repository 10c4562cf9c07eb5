/*
 * Declares an ApplicationException subclass whose parameterless, message, and
 * message-plus-inner-exception constructors each pass their arguments straight to the base
 * constructor.
 */
using System;

namespace MelnoNo.Shared {
    public class NotAuthenticException : ApplicationException
    {
        public NotAuthenticException() { }
        public NotAuthenticException(string strMessage) : base(strMessage) { }
        public NotAuthenticException(string strMessage, Exception exInner) : base(strMessage, exInner) { }
    }
}
