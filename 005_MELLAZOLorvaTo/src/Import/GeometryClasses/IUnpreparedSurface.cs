/*
 * A surface as read during import: rings or an index buffer, a texture path and a material.
 * PrepareForDBInsert converts it using the given context, reports success and the min and max
 * vertex, and can keep the raw data.
 */
using System;
using System.Collections.Generic;
using MELLAZO.LorvaTo.Domain.Data;
using MelnoNo.Shared.Common_Interfaces;

namespace MELLAZO.LorvaTo.Import.GeometryClasses
{
    public interface IUnpreparedSurface
    {
        String pkId { get; }

        String Id { get; }

        String Type { get; set; }

        Ring Exterior { get; set; }

        IList<Ring> Interiors { get; set; }

        IList<IFace16> Indexbuffer { get; set; }

        string TexturePath { get; set; }

        Material Material { get; set; }

        bool HasTexture();
        bool HasMaterial();

        IUnpreparedSurface Clone(IAbstractGeomGroup newParent);

        bool PrepareForDBInsert(ISurfacePreparatory preparatory, bool bKeepUnpreparedData, out IVertex min, out IVertex max);

        IPreparedSurface GetWrapped();
    }
}
