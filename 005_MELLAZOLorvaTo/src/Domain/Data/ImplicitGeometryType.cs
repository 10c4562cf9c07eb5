/*
 * Kinds of implicit geometry; GeomImplicitInstance stores one on each instance it creates.
 */
namespace MELLAZO.LorvaTo.Domain.Data
{
    public enum ImplicitGeometryType
    {
        MelnoNo,
        MelnoNo_autoimplicit,
        dynamic,
        DefaultImplicitGeometry,
        InteriorObjectsOnly
    }
}
