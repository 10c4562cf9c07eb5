/*
 * Named attribute with an untyped Value; IGeneric<T> declares a typed Value that hides it.
 */
namespace MelnoNo.Shared.Semantic
{
    public interface IGeneric : IProperty
    {
        // Properties

        string Name { get; }

        object Value { get; }
    }

    public interface IGeneric<T> : IGeneric, IProperty
    {
        // Properties

        T Value { get; }
    }
}
