/*
 * Wraps an AbstractBuilding and forwards its identity, set, source, type, LOD, reference point and
 * bounding box to it, while keeping its own dictionary of surfaces keyed by surface pkId. Both
 * preparation paths first run ConsistentCheck, which strips textures from surfaces whose texture
 * coordinates mismatch and removes surfaces that fail other checks. Each remaining surface is then
 * asked to prepare itself, failures are removed afterwards, and the group reports false once no
 * surface is left. The DB path also gathers a min/max box from the surfaces and writes a bounding
 * polygon and reference point into the wrapped building, reporting warnings through the
 * preparatory's problem receiver.
 */
using System;
using System.Collections.Generic;
using MelnoNo.Shared;
using MelnoNo.Shared.Common_Interfaces;
using GeoAPI.Geometries;
using MELLAZO.LorvaTo.Domain.Data;
using MELLAZO.LorvaTo.Exceptions;
using MELLAZO.LorvaTo.Interfaces;

namespace MELLAZO.LorvaTo.Import.GeometryClasses
{
    /// <summary>
    /// Abstrakte Oberklasse für Gruppen von Geometrieobjekten (Gebäude, Schetch, Anlage usw.)
    /// </summary>
    /// <typeparam name="SET">Konkrete Ausprägung des Sets</typeparam>
    public abstract class AbstractGeomGroup<SET> : IAbstractGeomGroup where SET : AbstractSet
    {
        /// <summary>
        /// ConsistentCheck in this class returns only VALID or NO_SURFACE; the other values are not
        /// produced here.
        /// </summary>
        public enum ConsistentStatus
        {
            VALID,
            NO_NAME,
            NO_TYPE,
            INVALID_SUBGROUP,
            INVALID_SURFACE,
            NO_SURFACE
        }


        /// <summary>
        /// The building that every forwarding property reads and writes; assigned only by the
        /// internal constructor.
        /// </summary>
        protected readonly AbstractBuilding<SET>  m_Wrapped;
        protected AbstractGeomGroup()
        {
            // Both constructors end up with an empty dictionary, because the internal one chains
            // to this constructor via this().
            Surfaces = new Dictionary<string, IUnpreparedSurface>();
        }

        internal AbstractGeomGroup(AbstractBuilding<SET> wrapped)
           : this()
        {
            m_Wrapped = wrapped;
        }

        #region IAbstractBuilding Members

        /// <summary>
        /// Forwarded from the wrapped building; it changes when Lod is set, because the setter
        /// calls UpdatePkIdWithProperties.
        /// </summary>
        public virtual string pkId
        {
            get
            {
                return m_Wrapped.pkId;
            }
        }

        public virtual string Id
        {
            get
            {
                return m_Wrapped.Id;
            }
        }

        public virtual SET Set
        {
            get
            {
                return m_Wrapped.Set;
            }
        }

        public virtual Semantic Source
        {
            get
            {
                return m_Wrapped.Source;
            }
            set
            {
                m_Wrapped.Source = value;
            }
        }

        public virtual string Type
        {
            get
            {
                return m_Wrapped.Type;
            }
            set
            {
                m_Wrapped.Type = value;
            }
        }
        public virtual short Lod
        {
            get
            {
                return m_Wrapped.Lod;
            }
            set
            {
                // The building's pkId is refreshed from its properties right after the LOD
                // changes, so the surface keys derived from it are stale until they are rebuilt
                // below.
                m_Wrapped.Lod = value;
                m_Wrapped.UpdatePkIdWithProperties();
                // Alle SurfaceIDs müssen jetzt angepasst werden
                List<GeomSurface> oldsurfaces = new List<GeomSurface>();
                // The surfaces are copied out first because a dictionary cannot be modified while
                // its Values are being enumerated; the cast to GeomSurface throws
                // InvalidCastException for any other IUnpreparedSurface stored here.
                foreach (GeomSurface geomSurface in Surfaces.Values)
                {
                    oldsurfaces.Add(geomSurface);
                }
                Surfaces.Clear();
                foreach (var geomSurface in oldsurfaces)
                {
                    // Init gets the child id that the building computes for the surface's
                    // unchanged Id, and the surface's Id and Type are passed back in unchanged.
                    geomSurface.Init(geomSurface.Building, geomSurface.Building.GetChildId(geomSurface.Id), geomSurface.Id, geomSurface.Type);
                    // The surface is re-added under its pkId as it stands after Init, so the
                    // dictionary keys follow the new building pkId.
                    Surfaces.Add(geomSurface.pkId, geomSurface);
                }
            }
        }

        /// <summary>
        /// Written only by PrepareForDBInsert_private, either as a computed point or as null.
        /// </summary>
        private IGeometry ReferencePoint
        {
            get
            {
                return m_Wrapped.ReferencePoint;
            }
            set
            {
                m_Wrapped.ReferencePoint = value;
            }
        }

        private IGeometry BoundingBox
        {
            get
            {
                return m_Wrapped.BoundingBox;
            }
            set
            {
                m_Wrapped.BoundingBox = value;
            }
        }

        /// <summary>
        /// Keys are surface pkIds; every removal in this class looks a surface up by
        /// geomSurface.pkId.
        /// </summary>
        public virtual IDictionary<string, IUnpreparedSurface> Surfaces { get; private set; }
        #endregion

        public abstract IUnpreparedSurface NewUnpreparedSurfaceImpl(string surfaceID, string surfaceType);
        /// <summary>
        /// Gives callers the building itself, including members that this class does not forward.
        /// </summary>
        public IAbstractBuilding GetWrapped()
        {
            return m_Wrapped;
        }

        public abstract IAbstractGeomGroup Clone(string newId);
        /// <summary>
        /// Locals bridge the out parameters to the ref parameters of the private method, and true
        /// is passed so the bounding box and reference point are written. If the consistency check
        /// fails, min and max come back null, because they are only assigned after the check
        /// passes.
        /// </summary>
        public virtual bool PrepareForDBInsert(IGroupPreparatory preparatory, out IVertex min, out IVertex max)
        {
            IVertex bmin = null;
            IVertex bmax = null;
            var ok = PrepareForDBInsert_private(preparatory, true, ref bmin, ref bmax);
            min = bmin;
            max = bmax;
            return ok;
        }
        public virtual bool PrepareForSKPInsert(IProblemReceiver problemReceiver, ISurfacePreparatory preparatory)
        {
            bool ok = PrepareForSKPInsert_private(problemReceiver, preparatory);
            return ok;
        }

        private bool PrepareForSKPInsert_private(IProblemReceiver problemReceiver, ISurfacePreparatory surfacePreparatory)
        {
            // Gebäudedaten überprüfen. Alle benötigten Eigenschaften sollten vorhanden sein.

            int dummy = 0; // Hier interessiert uns nicht, wieviele Surfaces tatsächlich Werte haben.
            // The count is discarded here, but ConsistentCheck may already have removed surfaces,
            // and it returns NO_SURFACE when no surface has exterior vertices.
            ConsistentStatus consistent = ConsistentCheck(problemReceiver, ref dummy);
            if (consistent != ConsistentStatus.VALID)
            {
                return false;
            }

            List<GeomSurface> deleteSurfaceList = null;

            // Each surface gets its own problem context, and it is closed in both branches. Failed
            // surfaces are collected and removed only after the loop, since the dictionary cannot
            // change during enumeration.
            foreach (GeomSurface surface in Surfaces.Values)
            {
                problemReceiver.OnStartProblemContext("NewSurface", new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("SurfaceID", surface.Id),
                    new KeyValuePair<string, string>("SurfaceType", surface.Type)
                });
                if (!surface.PrepareForSKPInsert(problemReceiver, surfacePreparatory))
                {
                    problemReceiver.OnEndProblemContext();
                    // Dropping Surface. Cannot be triangulated.
                    if (deleteSurfaceList == null)
                    {
                        deleteSurfaceList = new List<GeomSurface>();
                    }
                    deleteSurfaceList.Add(surface);
                }
                else
                {
                    problemReceiver.OnEndProblemContext();
                }
            }
            // Jetzt die Surfaces löschen, die nicht trianguliert werden konnten
            if (deleteSurfaceList != null)
            {
                foreach (GeomSurface geomSurface in deleteSurfaceList)
                {
                    Surfaces.Remove(geomSurface.pkId);
                }
            }
            // A group whose surfaces were all dropped counts as failed.
            if (Surfaces.Count == 0)
            {
                return false;
            }
            return true;
        }
        private bool PrepareForDBInsert_private(IGroupPreparatory preparatory, bool bWriteGeoReference, ref IVertex gmin, ref IVertex gmax)
        {
            // Gebäudedaten überprüfen. Alle benötigten Eigenschaften sollten vorhanden sein.
            preparatory.ProblemReceiver.OnStartProblemContext("BuildingConsistentCheck");
            int nonZeroSurfaceCount = 0;
            // The consistency check runs inside its own problem context, so its warnings are
            // grouped separately from the per-surface contexts below.
            ConsistentStatus consistent = ConsistentCheck(preparatory.ProblemReceiver, ref nonZeroSurfaceCount);
            preparatory.ProblemReceiver.OnEndProblemContext();

            if (consistent != ConsistentStatus.VALID)
            {
                return false;
            }

            // min- und max-Vertex initialisieren
            gmin = GeoVector3.CreateMax();
            gmax = GeoVector3.CreateMin();

            // Die Surfaces vorbereiten
            List<GeomSurface> deleteSurfaceList = null;

            foreach (GeomSurface surface in Surfaces.Values)
            {
                // The preparatory is told which surface is current before that surface prepares
                // itself.
                preparatory.CurTriangulatedSurface = surface;
                preparatory.ProblemReceiver.OnStartProblemContext("NewSurface", new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("SurfaceID", surface.Id),
                    new KeyValuePair<string, string>("SurfaceType", surface.Type)
                });
                IVertex smin;
                IVertex smax;
                if (!surface.PrepareForDBInsert(preparatory, false, out smin, out smax))
                {
                    preparatory.ProblemReceiver.OnEndProblemContext();
                    // Dropping Surface. Cannot be triangulated.
                    if (deleteSurfaceList == null)
                    {
                        deleteSurfaceList = new List<GeomSurface>();
                    }
                    deleteSurfaceList.Add(surface);
                }
                else
                {
                    // Gebäude-MinMax-Werte jetzt aus den Surfacewerten berechnen.
                    MelnoNo.Shared.Tools.UpdateBoundinBoxSize(gmin, gmax, smin);
                    MelnoNo.Shared.Tools.UpdateBoundinBoxSize(gmin, gmax, smax);
                    preparatory.ProblemReceiver.OnEndProblemContext();
                }
            }
            // Jetzt die Surfaces löschen, die nicht trianguliert werden konnten
            if (deleteSurfaceList != null)
            {
                foreach (GeomSurface geomSurface in deleteSurfaceList)
                {
                    Surfaces.Remove(geomSurface.pkId);
                }
            }
            // Surfaces removed here have not touched gmin or gmax, so the box reflects only the
            // surfaces that are kept.
            if (Surfaces.Count == 0)
            {
                return false;
            }

            IVertex reference = null;
            if (bWriteGeoReference)
            {
                BoundingBox = Tools.Geomtry.GetPolygon3D(gmin, gmax);
                // The reference point is the XY centre of the box at its lowest Z. For the example
                // above it is (3, 0.5, 1).
                reference = new GeoVector3((gmax.X + gmin.X) / 2, (gmax.Y + gmin.Y) / 2, gmin.Z);
                ReferencePoint = Tools.Geomtry.GetPoint3D(reference);
                ReferencePoint.SRID = -1; // nur für das Speichern. Der Wert wird in der Datenbank anders erzeugt sein.
            }
            else
            {
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
                BoundingBox = null;
                ReferencePoint = null;
            }

            // A warning is raised when the lowest Z is exactly zero.
            if (gmin.Z == 0) preparatory.ProblemReceiver.OnWarning(ProblemType.General, MAPWarningType.geometrie_min_coordinate_null, new KeyValuePair<string, string>("BuildingID", Id));
            // Ids beginning with NOBID_ produce a no_building_id warning, but the building is
            // still accepted.
            if (Id.StartsWith("NOBID_"))
                preparatory.ProblemReceiver.OnWarning(ProblemType.General, MAPWarningType.no_building_id, new KeyValuePair<string, string>("BuildingID", Id));


            // SRID Test
            if (!Tools.Geomtry.CheckCoordinateConsistency(reference, m_Wrapped.Set.SRID))
            {
                // The warning shows the set's SRID and the reference coordinates truncated toward
                // zero by the int cast; for example, 3512345.8 becomes 3512345.
                var x = (int)reference.X;
                var y = (int)reference.Y;
                var z = (int)reference.Z;
                preparatory.ProblemReceiver.OnWarning(ProblemType.General, MAPWarningType.geometrie_srid_dont_match, new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("Gebäude SRID", m_Wrapped.Set.SRID.ToString()),
                    new KeyValuePair<string, string>("Rechtswert", x.ToString()),
                    new KeyValuePair<string, string>("Hochwert", y.ToString()),
                    new KeyValuePair<string, string>("Z-Wert", z.ToString())
                });
            }

            // The SRID mismatch and the other warnings do not change the result; once at least one
            // surface survives, the method returns true.
            return true;
        }


        /// <summary>
        /// Throws MellaZoException when Id, Type or Surfaces is null. Otherwise it checks every
        /// surface and counts those with at least one exterior vertex. Example: a
        /// texture-mismatched surface with 4 vertices, an invalid surface and a surface with 0
        /// vertices give a count of 1 and VALID. The invalid surface is removed, the empty one
        /// stays, and the mismatched one loses its textures.
        /// </summary>
        private ConsistentStatus ConsistentCheck(IProblemReceiver problemReceiver, ref int nonZeroSurfaceCount)
        {
            if (Id == null)
            {
                throw new MellaZoException("Building.Id is null");
            }
            if (Type == null)
            {
                throw new MellaZoException("Building.Type is null");
            }
            if (Surfaces == null)
            {
                throw new MellaZoException("Building.Surfaces is null");
            }

            ICollection<GeomSurface> deleteSurfaceList = null;
            foreach (GeomSurface surface in Surfaces.Values)
            {
                problemReceiver.OnStartProblemContext("SurfaceConsistentCheck", new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("SurfaceID", surface.Id),
                    new KeyValuePair<string, string>("SurfaceType", surface.Type)
                });
                var res = surface.ConsistentCheck(problemReceiver);
                if (res != GeomSurface.ConsistentStatus.VALID)
                {
                    if (res == GeomSurface.ConsistentStatus.TEXTURECOORD_MISMATCH)
                    {
                        // On a texture mismatch the surface is kept, but its texture path and the
                        // texture coordinates of the exterior and every interior ring are cleared.
                        surface.TexturePath = null;
                        surface.Exterior.TextureCoords = null;
                        if (surface.Interiors != null)
                            foreach (Ring inner in surface.Interiors)
                            {
                                inner.TextureCoords = null;
                            }
                    }
                    else
                    {
                        // The context is closed here because the continue below skips the closing
                        // call at the end of the loop body.
                        problemReceiver.OnEndProblemContext();
                        // Für die folgende DB-Persistierung (bei scene_male z.B.)
                        if (deleteSurfaceList == null)
                        {
                            deleteSurfaceList = new List<GeomSurface>();
                        }
                        deleteSurfaceList.Add(surface);
                        continue;
                    }
                }
                // This is counted after any texture fix. Surfaces with an empty exterior stay in
                // the dictionary but do not count as having values.
                nonZeroSurfaceCount += surface.Exterior.Vertices.Count > 0 ? 1 : 0;
                problemReceiver.OnEndProblemContext();
            }
            if (deleteSurfaceList != null)
            {
                foreach (GeomSurface geomSurface in deleteSurfaceList)
                {
                    Surfaces.Remove(geomSurface.pkId);
                }
            }
            // A group with no counted surfaces is reported as a dropped building and rejected by
            // both preparation paths.
            if (nonZeroSurfaceCount == 0)
            {
                problemReceiver.OnWarning(ProblemType.BuildingDropped, MAPWarningType.building_empty,
                    new KeyValuePair<string, string>("BuildingID", Id));
                return ConsistentStatus.NO_SURFACE;
            }
            return ConsistentStatus.VALID;
        }

        /// <summary>
        /// Computes a box from exterior vertices only, so interior rings are ignored; with no
        /// surfaces, min and max keep their CreateMax and CreateMin start values.
        /// </summary>
        private void GetBoundingBox(out IVertex min, out IVertex max)
        {
            min = GeoVector3.CreateMax();
            max = GeoVector3.CreateMin();
            foreach (GeomSurface surface in Surfaces.Values)
            {
                foreach (IVertex vertex in surface.Exterior.Vertices)
                {
                    MelnoNo.Shared.Tools.UpdateBoundinBoxSize(min, max, vertex.X, vertex.Y, vertex.Z);
                }
            }
        }
    }
}
