/*
 * Describes a prototype used as an overlay. Its name, description and preview image are editable;
 * data size and hash, the triangle, texture and material counts, and its extent as three
 * dimensions plus a lower-front-left corner are read-only.
 */
using MelnoNo.Shared;
using MelnoNo.Shared.Common_Interfaces;
using GeoAPI.Geometries;
using MELLAZO.LorvaTo.Domain.Administration;

namespace MELLAZO.LorvaTo.Domain.Data
{
    public interface IOverlayPrototype : IPrototype
    {
        string Name { get; set; }
        string Description { get; set; }
        int DataSize { get; }
        string DataHash { get; }

        // statistic information about the objects content
        int TriangleCount { get;}
        int TextureCount { get; } // without null object
        int MaterialCount { get; } // without null object

        byte[] PreviewImage { get; set; }

        double DimensionX { get; }
        double DimensionY { get; }
        double DimensionZ { get; }

        double LowerFrontLeftX { get; }
        double LowerFrontLeftY { get; }
        double LowerFrontLeftZ { get; }
    }
}
