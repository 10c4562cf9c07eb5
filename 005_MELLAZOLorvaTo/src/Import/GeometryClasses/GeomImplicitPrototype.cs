/*
 * Holds the shared geometry of an implicit prototype during import, as a geometry group around a
 * private AbstractBuilding subclass. New surfaces have no owning building and take keys from a
 * per-object counter. Clone copies each surface into a fresh prototype, and equality uses the set
 * key and the id.
 */
using System;
using System.Collections.Generic;
using GeoAPI.Geometries;
using log4net;
using MELLAZO.LorvaTo.Domain;
using MELLAZO.LorvaTo.Domain.Data;
using MELLAZO.LorvaTo.Interfaces;
using MELLAZO.LorvaTo.Interfaces.Import;
using MelnoNo.Shared.Common_Interfaces;
using MELLAZO.LorvaTo.MiscClasses.CSV_Shape;
using MelnoNo.Shared;

namespace MELLAZO.LorvaTo.Import.GeometryClasses
{
    public class GeomImplicitPrototype : AbstractGeomGroup<InventorySetCommon>
    {

        private const string c_strNoIdPrefix = "NOImplicitID_";
        private const string c_strNoType = "UnknownImplicitGeometryType";
        /// <summary>
        /// Next temporary surface key. It starts at 0 for each new object, so keys are unique only
        /// within one prototype.
        /// </summary>
        private int m_TempSurfacePkIdCount;
        protected bool m_bPrepared;

        /// <summary>
        /// unused for implicit geometry prototypes
        /// </summary>
        protected virtual bool IsPrepared()
        {
            return m_bPrepared;
        }

        public GeomImplicitPrototype(InventorySetCommon set, string strId, string strType, short lod)
            : base(new GeomImplicitImpl(set, strId, strType, lod))
        {
        }

        public GeomImplicitPrototype(AbstractBuilding<InventorySetCommon> wrapped)
            : base(wrapped)
        {
        }

        public override IUnpreparedSurface NewUnpreparedSurfaceImpl(string surfaceID, string surfaceType)
        {
            Building building = null;
            Surface srf =  new Surface(building, surfaceID, surfaceType);
            // The post-increment uses the current count as the key, so the first surface gets "0"
            // and the next "1"; vertex, index and separator data start as null.
            srf.Init(building, (this.m_TempSurfacePkIdCount++).ToString(), surfaceID, surfaceType, null, null, null);
            return new GeomSurface(srf);
        }

        public override IAbstractGeomGroup Clone(string newId)
        {
            // The copy keeps set, type and level of detail, and each cloned surface is added under
            // its own pkId.
            GeomImplicitPrototype implicitCpy = new GeomImplicitPrototype(Set, newId, Type, Lod);
            implicitCpy.Source = Source;

            foreach (KeyValuePair<string, IUnpreparedSurface> s in this.Surfaces)
            {
                IUnpreparedSurface cpySurf = s.Value.Clone(implicitCpy);
                implicitCpy.Surfaces.Add(cpySurf.pkId, cpySurf);
            }

            return implicitCpy;
        }

        public override bool Equals(object obj)
        {
            GeomImplicitPrototype other = obj as GeomImplicitPrototype;
            // Objects of another type are judged by the base rule instead of simply returning
            // false.
            if (other == null)
                return base.Equals(obj);

            return other.Set.pkId == this.Set.pkId && other.Id == this.Id;
        }

        public override int GetHashCode()
        {
            // Built from the same set key and id as Equals, so equal prototypes hash alike; Set
            // and Id must be non-null.
            int hash = this.Set.pkId.GetHashCode();
            hash = 29 * hash + this.Id.GetHashCode();
            return hash;
        }

        /// <summary>
        /// Gives the base class a concrete building to wrap and adds nothing to AbstractBuilding.
        /// </summary>
        private class GeomImplicitImpl : AbstractBuilding<InventorySetCommon>
        {
            public GeomImplicitImpl(InventorySetCommon set, string strId, string strType, short lod)
                : base(set, strId, strType, lod)
            {
            }
        }

    }
}
