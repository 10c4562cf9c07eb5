/*
 * Kind of overlay prototype data; unknown is zero and therefore the default value.
 */
namespace MELLAZO.LorvaTo.Domain.Data
{
    public enum OverlayPrototypeType
    {
        unknown = 0,
        SerializedGeomGroup,
    }
}
