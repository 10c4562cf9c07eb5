/*
 * GML object that exposes a single isFront flag.
 */
namespace MelnoNo.Shared.Semantic
{
    public interface ISurfaceProperty : IGml, IProperty
    {
        bool isFront { get; }
    }
}
