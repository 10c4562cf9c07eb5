/*
 * Whether a building counts as inside an area by its bounding box or by its reference point.
 */
namespace MELLAZO.LorvaTo.Interfaces.CCFConverter
{
    public enum BuildingIntersectionMode
    {
        BoundingBoxIntersects,
        ReferencePointIntersects,
    }
}
