/*
 * Box given by an upper and a lower Location corner.
 */
namespace MelnoNo.Shared.Semantic
{
    public interface IEnvelope : IProperty
    {
        Location Upper { get; }
        Location Lower { get; }
    }
}
