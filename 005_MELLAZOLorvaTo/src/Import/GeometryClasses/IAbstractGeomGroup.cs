/*
 * A group of surfaces under import, keyed by string. It can clone itself under a new id, create
 * new unprepared surfaces, and return the building it wraps.
 */
using System;
using System.Collections.Generic;
using MELLAZO.LorvaTo.Domain.Data;
using MELLAZO.LorvaTo.Domain.Administration;
using log4net;

namespace MELLAZO.LorvaTo.Import.GeometryClasses
{
    public interface IAbstractGeomGroup 
    {
        string pkId { get; }

        string Id{ get; }
    	string Type { get; set; }

        IDictionary<string, IUnpreparedSurface> Surfaces { get; }

        IAbstractGeomGroup Clone(string newId);

        IUnpreparedSurface NewUnpreparedSurfaceImpl(string surfaceId, string surfaceType);

        IAbstractBuilding GetWrapped();
    }
}
