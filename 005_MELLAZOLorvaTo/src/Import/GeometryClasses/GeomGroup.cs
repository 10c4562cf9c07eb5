using System;

using System.Collections.Generic;


using MELLAZO.LorvaTo.Domain.Data;

using MELLAZO.LorvaTo.Domain.Selection;


namespace MELLAZO.LorvaTo.Import.GeometryClasses
{
	/// <summary>
	/// GeomGroup defines a geometry class. 
	/// 
	/// General implementation remarks:
	/// GeomGroup groups GeomSurfaces for import a building. The Building database object is included
	/// to store information about ownership, auth, etc.
	/// 
	/// </summary>
	public class GeomGroup : AbstractGeomGroup<BuildingSetCommon>
	{
        /// <summary>
        /// Each constructor wraps a new Building in the given set, passing id, type and LOD where
        /// given.
        /// </summary>
        public GeomGroup(BuildingSetCommon set) : base(new Building(set)) { }
        public GeomGroup(BuildingSetCommon set, string strId, string strType) : base(new Building(set, strId, strType)) { }
        public GeomGroup(BuildingSetCommon set, string strId, string strType, sbyte lod) : base(new Building(set, strId, strType, lod)){}
        
        public override IUnpreparedSurface NewUnpreparedSurfaceImpl(string surfaceId, string surfaceType)
        {
            return new GeomSurface(this, surfaceId, surfaceType);
        }

        /// <summary>
        /// Deep copy under a new id that keeps Set, Type and Source; each surface is cloned against
        /// the new group.
        /// </summary>
        public override IAbstractGeomGroup Clone(string newId)
        {
            GeomGroup clone = new GeomGroup(Set, newId, Type);
            clone.Source = Source;
            foreach (KeyValuePair<string, IUnpreparedSurface> pair in Surfaces)
            {
                IUnpreparedSurface s = pair.Value.Clone(clone);
                // Keyed by the cloned surface's pkId, so duplicate ids would make Add throw.
                clone.Surfaces.Add(s.pkId, s);
            }
            return clone;
        }
	}
}
