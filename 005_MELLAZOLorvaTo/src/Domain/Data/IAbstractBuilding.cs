/*
 * Read-only view of a building-like object: derived key, id, type, level of detail, reference
 * point, bounding box and surfaces by string key.
 */
using System;
using System.Collections.Generic;
using GeoAPI.Geometries;
using MelnoNo.Shared.Common_Interfaces;

namespace MELLAZO.LorvaTo.Domain.Data
{
    public interface IAbstractBuilding : IAbstractParentObject
    {
        String pkId { get;}
        String Id { get; }
        String Type { get; } 
        short Lod { get; }
        
        IGeometry ReferencePoint { get; }
        IGeometry BoundingBox { get; }

        IDictionary<string, Surface> Surfaces { get; }
    }
}
