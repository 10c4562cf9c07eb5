/*
 * A length as a double Size with an Oem string beside it.
 */
namespace Shared.Semantic
{
    public interface ILength : IProperty
    {
        string Oem { get; }
        double Size { get; }
    }
}
