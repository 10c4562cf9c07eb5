/*
 * Lists the ways an implicit geometry can be scaled; None is the zero default.
 */
namespace Shared.Constants
{
    public enum ImplicitGeometryScaleType {
        None,
        AbsoluteSize,
        RelativeFactor,
        AbsoluteHeight
    }
}
