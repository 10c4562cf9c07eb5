/*
 * Solid built from surfaces and holes, with composite flag and level of detail.
 */
namespace MelnoNo.Shared.Semantic
{
    public interface ISolid : IGml, IProperty
    {
        ISurface[] Holes { get; }
        ISurface[] Surfaces { get; }
        bool isComposite { get; }
        LodType LodType { get; }
    }
}
