/*
 * A solid made of bounding surfaces and holes, with a composite flag and a LOD level.
 */
namespace Shared.Semantic
{
    public interface ISolid : IGml, IProperty
    {
        
        ISurface[] Holes { get; }
        ISurface[] Surfaces { get; }
        bool isComposite { get; }
        LodType LodType { get; }
    }
}
