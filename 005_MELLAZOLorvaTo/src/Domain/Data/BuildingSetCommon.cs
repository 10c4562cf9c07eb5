/*
 * Holds the summary statistics of a building set: counts of buildings, surfaces, vertices,
 * materials and textures, which LODs occur, a bounding box and an SRID. The nested BuildingSetInfo
 * builds these statistics step by step. It is seeded from an existing set, fed buildings, surfaces
 * and geometry through its Update overloads or reduced through RemoveBuilding, and then written
 * back with SetBuildingSetValues. On the set side, Update and the copy constructor copy values,
 * ResetEmptyValues clears them, and ContainedLods and GetDescriptionString turn them into text.
 */
using System;
using System.Text;
using MelnoNo.Shared;
using MelnoNo.Shared.Common_Interfaces;
using GeoAPI.Geometries;

namespace MELLAZO.LorvaTo.Domain.Data
{
    [Serializable]
    public class BuildingSetCommon : AbstractSet
    {
        /// <summary>
        /// Every instance is tagged SetType.BuildingSet and starts with zero counts, no LODs and a
        /// null bounding box, because the other constructors chain here first.
        /// </summary>
        public BuildingSetCommon()
            : base()
        {
            this.Type = SetType.BuildingSet;
            ResetEmptyValues();
        }

        public BuildingSetCommon(string strName)
            : this()
        {
            this.Name = strName;
        }

        public BuildingSetCommon(BuildingSetCommon set)
            : this()
        {
            Update(set);
        }

        /// <summary>
        /// Copies identity (pkId, Type, Name, Status), every counter, the LOD flags, the bounding
        /// box reference and the SRID. Any argument that is not a BuildingSetCommon throws before
        /// any field changes.
        /// </summary>
        public override void Update(AbstractSet buildingSetCommon)
        {
            if (!(buildingSetCommon is BuildingSetCommon))
                throw new Exception("Set must be a BuildingSetCommon");

            
            BuildingSetCommon set = (BuildingSetCommon)buildingSetCommon;

            this.pkId = set.pkId;
            this.Type = set.Type;
            this.Name = set.Name;
            this.Status = set.Status;
            this.BuildingCount = set.BuildingCount;
            this.SurfacesTotal = set.SurfacesTotal;
            this.VerticesTotal = set.VerticesTotal;
            this.SurfacesMaterial = set.SurfacesMaterial;
            this.SurfacesTexture = set.SurfacesTexture;
            this.SurfacesNoMatOrTex = set.SurfacesNoMatOrTex;
            this.MaterialsTotal = set.MaterialsTotal;
            this.TexturesTotal = set.TexturesTotal;
            this.HasLod1 = set.HasLod1;
            this.HasLod2 = set.HasLod2;
            this.HasLod3 = set.HasLod3;
            this.HasLod4 = set.HasLod4;
            // The geometry object itself is shared between the two sets, not duplicated.
            this.BoundingBox = set.BoundingBox;
            this.SRID = set.SRID;
        }

        /// <summary>
        /// Name, Type, Status and SRID are left as they are; only the statistics and the bounding
        /// box are cleared.
        /// </summary>
        public override void ResetEmptyValues()
        {
            BuildingCount = 0;
            SurfacesTotal = 0;
            VerticesTotal = 0;
            SurfacesMaterial = 0;
            SurfacesTexture = 0;
            SurfacesNoMatOrTex = 0;
            MaterialsTotal = 0;
            TexturesTotal = 0;
            HasLod1 = HasLod2 = HasLod3 = HasLod4 = false;
            BoundingBox = null;
        }

        #region Common BuildingSet information

        public virtual int BuildingCount { get; set; } 
        public virtual int SurfacesTotal { get; set; }
        public virtual int VerticesTotal { get; set; }
        public virtual int SurfacesMaterial { get; set; }
        public virtual int SurfacesTexture { get; set; }
        public virtual int SurfacesNoMatOrTex { get; set; }
        public virtual int MaterialsTotal { get; set; }
        public virtual int TexturesTotal { get; set; }
        public virtual bool HasLod1 { get; set; }
        public virtual bool HasLod2 { get; set; }
        public virtual bool HasLod3 { get; set; }
        public virtual bool HasLod4 { get; set; }

        /// <summary>
        /// The BoundingBox of this set.  Returned as a closed polygon which is composed of the 
        /// vertices which create the overal bounding box of the set.
        /// </summary>
        public override IGeometry BoundingBox { get; set; }

        public override int SRID { get; set; }

        #endregion Common BuildingSet information

        #region BS methods

        /// <summary>
        /// Lists the LODs that are present in ascending order, each followed by a space. With
        /// HasLod1 and HasLod3 set the result is "1 3 ", and with none set it is an empty string.
        /// </summary>
        public virtual string ContainedLods
        {
            get
            {
                string str = "";
                str += (HasLod1 ? "1 " : "");
                str += (HasLod2 ? "2 " : "");
                str += (HasLod3 ? "3 " : "");
                str += (HasLod4 ? "4 " : "");
                return str;
            }
        }

        /// <summary>
        /// Builds a multi-line text report of the statistics; MaterialsTotal and TexturesTotal are
        /// not included.
        /// </summary>
        public override string GetDescriptionString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("pkId: ").Append(pkId).Append(" (").Append(Status).Append(")").Append(Environment.NewLine);
            sb.AppendLine();
            sb.Append("BuildingCount: ").Append(BuildingCount).Append(Environment.NewLine);
            sb.Append("SurfacesTotal: ").Append(SurfacesTotal).Append(Environment.NewLine);
            sb.Append("VerticesTotal: ").Append(VerticesTotal).Append(Environment.NewLine);
            sb.Append("SurfacesMaterial: ").Append(SurfacesMaterial).Append(Environment.NewLine);
            sb.Append("SurfacesTexture: ").Append(SurfacesTexture).Append(Environment.NewLine);
            sb.Append("SurfacesNoMatOrTex: ").Append(SurfacesNoMatOrTex).Append(Environment.NewLine);
            sb.Append("HasLod1: ").Append(HasLod1).Append(Environment.NewLine);
            sb.Append("HasLod2: ").Append(HasLod2).Append(Environment.NewLine);
            sb.Append("HasLod3: ").Append(HasLod3).Append(Environment.NewLine);
            sb.Append("HasLod4: ").Append(HasLod4).Append(Environment.NewLine);
            sb.Append("BoundingBox: ").Append(BoundingBox != null ? BoundingBox.ToString() : "empty").Append(Environment.NewLine);
            // Each extent is the max corner minus the min corner on one axis. For corners (0,0,0)
            // and (10,20,5), the lines read X: 10, Y: 20 and Z: 5.
            if (BoundingBox != null)
            {
                IVertex geoMin_withz, geoMax_withz;
                Tools.Geomtry.GetBoundingBox(this.BoundingBox, out geoMin_withz, out geoMax_withz);
                sb.Append("\tX: ").Append(geoMax_withz.X - geoMin_withz.X).Append(Environment.NewLine)
                  .Append("\tY: ").Append(geoMax_withz.Y - geoMin_withz.Y).Append(Environment.NewLine)
                  .Append("\tZ: ").Append(geoMax_withz.Z - geoMin_withz.Z).Append(Environment.NewLine);
            }
            sb.Append("SRID: ").Append(SRID).Append(Environment.NewLine);

            return sb.ToString();
        }

        public override string ToString()
        {
            return Name;
        }

        #endregion BS methods

        #region Serialization

        /// <summary>
        /// Copies only the statistics through the copy constructor; BuildingSet overrides this to
        /// also carry the owner and the selections.
        /// </summary>
        public override AbstractSet CloneForSerialisation()
        {
            BuildingSetCommon set = new BuildingSetCommon(this);
            return set;
        }

        #endregion Serialization



        /// <summary>
        /// Utility class to track some info useful in calculating a BuildingSet on-the-fly as 
        /// we go through a set of buildings.
        /// </summary>
        public class BuildingSetInfo
        {
            #region Properties

            public int TotalBuildings { get; internal set; }
            public int SurfacesTotal { get; internal set; }
            public int VerticesTotal { get; internal set; }
            public int SurfacesMaterial { get; internal set; }
            public int SurfacesTexture { get; internal set; }
            public int SurfacesNoMatOrTex { get; internal set; }
            public bool HasLod1 { get; internal set; }
            public bool HasLod2 { get; internal set; }
            public bool HasLod3 { get; internal set; }
            public bool HasLod4 { get; internal set; }
            /// <summary>
            /// Private, and read only by SetBuildingSetValues to fill in a target set whose SRID is
            /// still invalid.
            /// </summary>
            private int SRID { get; set; }

            #endregion Properties

            #region Private Members

            /// <summary>
            /// Becomes true once any vertex or geometry Update reports that the running box
            /// changed. If it stays false, SetBuildingSetValues leaves the set's bounding box as it
            /// was.
            /// </summary>
            private bool m_bSetBBUpdated;
            private IVertex m_SetMin;
            private IVertex m_SetMax;

            #endregion Private Members

            /// <summary>
            /// Starts from the set's current totals, so buildings that are added or removed adjust
            /// those totals instead of recounting from zero. With a null set every counter stays
            /// zero and both box corners stay null.
            /// </summary>
            public BuildingSetInfo(BuildingSetCommon set)
            {
                if (set != null)
                {
                    if (set.BoundingBox != null)
                        Tools.Geomtry.GetBoundingBox(set.BoundingBox, out m_SetMin, out m_SetMax);
                    else
                    {
                        // The minimum corner is seeded from CreateMax and the maximum corner from
                        // CreateMin, the reverse pairing, so the corners start out as an inverted
                        // box for the first Update to widen.
                        m_SetMin = GeoVector3.CreateMax();
                        m_SetMax = GeoVector3.CreateMin();
                    }

                    this.SRID = set.SRID;

                    this.TotalBuildings = set.BuildingCount;
                    this.SurfacesTotal = set.SurfacesTotal;
                    this.VerticesTotal = set.VerticesTotal;
                    this.SurfacesMaterial = set.SurfacesMaterial;
                    this.SurfacesTexture = set.SurfacesTexture;
                    this.SurfacesNoMatOrTex = set.SurfacesNoMatOrTex;
                    this.HasLod1 = set.HasLod1;
                    this.HasLod2 = set.HasLod2;
                    this.HasLod3 = set.HasLod3;
                    this.HasLod4 = set.HasLod4;
                }
            }

            /// <summary>
            /// Tallies the building's surfaces the same way Update(Surface) counts them, then
            /// subtracts one building and those tallies. A surface with both a texture and a
            /// material counts in both tallies. For three surfaces of 4, 4 and 3 vertices (one
            /// textured, one textured with a material, one bare), this calls RemoveBuilding(1, 3,
            /// 11, 2, 1, 1).
            /// </summary>
            public void RemoveBuilding(Building b)
            {
                int iVertices = 0;
                int iSurfacesWithTexture = 0;
                int iSurfacesWithMaterial = 0;
                int iSurfacesWithNoMatOrTex = 0;
                foreach (Surface s in b.Surfaces.Values)
                {
                    iVertices += s.VertexCount;
                    if (s.Texture == null && s.Material == null) iSurfacesWithNoMatOrTex++;
                    if (s.Texture != null) iSurfacesWithTexture++;
                    if (s.Material != null) iSurfacesWithMaterial++;
                }

                RemoveBuilding(1, b.Surfaces.Count, iVertices, iSurfacesWithTexture, iSurfacesWithMaterial, iSurfacesWithNoMatOrTex);
            }

            /// <summary>
            /// Subtracts the given amounts directly. The LOD flags and the bounding box are not
            /// changed, so a set that loses its last LOD 2 building still reports HasLod2.
            /// </summary>
            public void RemoveBuilding(int iBuilding, int iSurface, int iVertices, int iSurfacesTexture, int iSurfacesMaterial, int iSurfacesNoMatOrTex){
                TotalBuildings -= iBuilding;
                SurfacesTotal -= iSurface;
                VerticesTotal -= iVertices;
                SurfacesTexture -= iSurfacesTexture;
                SurfacesMaterial -= iSurfacesMaterial;
                SurfacesNoMatOrTex -= iSurfacesNoMatOrTex;
            }

            /// <summary>
            /// Each of these helpers moves one counter by one and leaves SurfacesTotal and
            /// VerticesTotal unchanged.
            /// </summary>
            public void IncrementSurfaceMaterial()
            {
                SurfacesMaterial += 1;
            }

            public void IncrementSurfaceTexture()
            {
                SurfacesTexture += 1;
            }

            public void DecrementSurfacesNoMatOrTex()
            {
                SurfacesNoMatOrTex -= 1;
            }

            /// <summary>
            /// Counts the building and records its LOD. A value outside 1 to 4 still counts the
            /// building but sets no flag. Surfaces and geometry must be fed in separately through
            /// the other overloads.
            /// </summary>
            public void Update(Building b)
            {
                TotalBuildings++;
                switch (b.Lod)
                {
                    case 1:
                        HasLod1 = true;
                        break;
                    case 2:
                        HasLod2 = true;
                        break;
                    case 3:
                        HasLod3 = true;
                        break;
                    case 4:
                        HasLod4 = true;
                        break;
                }
            }

            /// <summary>
            /// Widens the running box with both corner points. The flag is OR-ed, so a later call
            /// that changes nothing cannot clear an earlier change.
            /// </summary>
            public void Update(IVertex min, IVertex max)
            {
                m_bSetBBUpdated |= MelnoNo.Shared.Tools.UpdateBoundinBoxSize(m_SetMin, m_SetMax, min.X, min.Y, min.Z);
                m_bSetBBUpdated |= MelnoNo.Shared.Tools.UpdateBoundinBoxSize(m_SetMin, m_SetMax, max.X, max.Y, max.Z);
            }

            /// <summary>
            /// Every coordinate of the geometry, Z included, goes into the same running box.
            /// </summary>
            public void Update(IGeometry geom)
            {
                foreach (ICoordinate coord in geom.Coordinates)
                    m_bSetBBUpdated |= MelnoNo.Shared.Tools.UpdateBoundinBoxSize(m_SetMin, m_SetMax, coord.X, coord.Y, coord.Z);
            }

            /// <summary>
            /// A surface with neither a texture nor a material counts only toward
            /// SurfacesNoMatOrTex. One with both raises SurfacesMaterial and SurfacesTexture, so
            /// those two together can exceed SurfacesTotal.
            /// </summary>
            public void Update(Surface surface)
            {
                SurfacesTotal++;
                VerticesTotal += surface.VertexCount;
                if (surface.Material == null && surface.Texture == null) SurfacesNoMatOrTex++;
                if (surface.Material != null) SurfacesMaterial++;
                if (surface.Texture != null) SurfacesTexture++;
            }

            /// <summary>
            /// Writes the accumulated values into the set. The box is replaced with a 3D polygon
            /// built from the two corners only when some Update changed it. MaterialsTotal and
            /// TexturesTotal are not tracked here and keep the values the set already had.
            /// </summary>
            public void SetBuildingSetValues(BuildingSetCommon set)
            {
                if (m_bSetBBUpdated)
                {
                    IGeometry geom = Tools.Geomtry.GetPolygon3D(m_SetMin, m_SetMax);
                    set.BoundingBox = geom;
                }

                // An SRID already set on the target is never overwritten; it is filled in only
                // when the target's SRID is SRID_INVALID and this one's is not.
                if (set.SRID == SRID_INVALID && this.SRID != SRID_INVALID)
                    set.SRID = this.SRID;

                set.BuildingCount = TotalBuildings;
                set.SurfacesTotal = SurfacesTotal;
                set.VerticesTotal = VerticesTotal;
                set.SurfacesMaterial = SurfacesMaterial;
                set.SurfacesTexture = SurfacesTexture;
                set.SurfacesNoMatOrTex = SurfacesNoMatOrTex;
                set.HasLod1 = HasLod1;
                set.HasLod2 = HasLod2;
                set.HasLod3 = HasLod3;
                set.HasLod4 = HasLod4;
            }
        }
    }
}
