/*
 * Named generic attribute; the generic form adds a typed Value alongside the object-typed one.
 */
using System;

namespace Shared.Semantic
{
    public interface IGeneric : IProperty
    {
        String Name { get; }
        Object Value { get; }
    }

    public interface IGeneric<T> : IGeneric, IProperty{
        T Value { get; }
    }
}
