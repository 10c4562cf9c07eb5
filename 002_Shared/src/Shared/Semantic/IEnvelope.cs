/*
 * Bounding envelope given by an upper and a lower Location.
 */
using Shared.Classes;

namespace Shared.Semantic
{
    public interface IEnvelope : IProperty
    {
        Location Upper { get; }
        Location Lower { get; }
    }
}
