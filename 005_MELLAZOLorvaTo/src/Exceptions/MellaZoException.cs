/*
 * Declares a serializable exception type whose four constructors each pass their arguments
 * unchanged to the matching base Exception constructor.
 */
using System;
using System.Runtime.Serialization;

namespace MELLAZO.LorvaTo.Exceptions
{
    [Serializable]
    public class MellaZoException : Exception
    {
        public MellaZoException() { }

        /// <summary>
        /// Rebuilds an instance from serialized data, letting the base class restore the message
        /// and inner exception.
        /// </summary>
        public MellaZoException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        public MellaZoException(string message)
            : base(message) { }

        public MellaZoException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
