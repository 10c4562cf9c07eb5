/*
 * Exception that carries a typed value alongside its message and optional inner exception;
 * constructors taking no value leave Value at default(T), and it can still be set later.
 */
using System;

namespace Shared.Exceptions
{
    public class ExceptionWithValue<T> : Exception
    {
        T value;

        public T Value { get { return value; } set { this.value = value; } }

        public ExceptionWithValue() { }
        public ExceptionWithValue(string message) : base(message) { }
        public ExceptionWithValue(string message, T value) : base(message) { Value = value; }
        public ExceptionWithValue(T value) { Value = value; }
        public ExceptionWithValue(string message, Exception inner) : base(message, inner) { }
        public ExceptionWithValue(string message, T value, Exception inner) : base(message, inner) { Value = value; }
    }
}
