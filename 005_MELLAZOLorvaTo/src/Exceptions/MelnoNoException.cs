/*
 * Defines an exception carrying a message and optional inner exception, both passed straight to
 * Exception.
 */
using System;

namespace MELLAZO.LorvaTo.Exceptions {
  public class MelnoNoException : Exception {
    public MelnoNoException(string message) : base(message) { }
    public MelnoNoException(string message, Exception innerException) : base(message, innerException) {}
  }
}
