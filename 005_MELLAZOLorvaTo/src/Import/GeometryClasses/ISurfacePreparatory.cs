/*
 * Supplies what surface preparation needs: owner, texture provider, problem receiver,
 * triangulator, geo reference, working directory, easting axis, cull mode and logger. It also has
 * a writable slot for the surface being triangulated.
 */
using MELLAZO.LorvaTo.Domain.Data;
using GeoAPI.Geometries;
using log4net;
using MELLAZO.LorvaTo.Domain.Administration;
using MelnoNo.Shared;
using MELLAZO.LorvaTo.Interfaces;
using MELLAZO.LorvaTo.Interfaces.Import;
using MelnoNo.Shared.Common_Interfaces;

namespace MELLAZO.LorvaTo.Import.GeometryClasses
{
    public interface ISurfacePreparatory
    {
        // to normalize surfaces //
        ModelOwner ModelOwner { get; }
        ITextureProvider TextureProvider { get; }
        IProblemReceiver ProblemReceiver { get; }
        ITriangulator Triangulator { get; }

        GeoReference GeoReference { get; }
        string WorkingDirectoryPath { get; }

        CoordinateSystemAxis Easting { get; }

        CullMode CullMode{ get; }

        ILog log { get; }

        GeomSurface CurTriangulatedSurface { get; set; }
    }
}
