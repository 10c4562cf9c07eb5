/*
 * Length as a double Size together with the Oem string.
 */
namespace MelnoNo.Shared.Semantic
{
    public interface ILength : IProperty
    {
        string Oem { get; }
        double Size { get; }
    }
}
