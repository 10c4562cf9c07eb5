/*
 * Adds no member to ISurfacePreparatory; it restates the slot for the current triangulated
 * surface.
 */
using MELLAZO.LorvaTo.Domain.Data;
using MelnoNo.Shared;

namespace MELLAZO.LorvaTo.Import.GeometryClasses
{
    public interface IGroupPreparatory : ISurfacePreparatory
    {
        GeomSurface CurTriangulatedSurface { get; set; }
    }
}
