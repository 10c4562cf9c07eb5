/*
 * A surface property with GML data and a front-side flag.
 */
namespace Shared.Semantic
{
    public interface ISurfaceProperty : IGml, IProperty
    {
        bool isFront { get; }
    }
}
