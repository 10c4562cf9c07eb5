/*
 * Says how scale values are taken: ignored, as absolute size, or as a factor.
 */
namespace MELLAZO.LorvaTo.Domain.Data
{
    public enum ImplicitGeometryScaleType
    {
        None,
        AbsoluteSize,
        RelativeFactor
    }
}
