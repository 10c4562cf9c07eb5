/*
 * Defines persisted selections over a set, meaning which features of a building, terrain,
 * terrain-texture or inventory set a selection covers, together with static queries that load
 * those features through NHibernate criteria. Each query restricts results to the selection's Set
 * and may narrow them by a geometry. Building queries can also pass their results to an LOD
 * filter. Terrain queries wire the loaded chunks to a shared neighbour dictionary and to the
 * session. RegionSelection adds a region geometry and clones itself, along with a suitably reduced
 * set, for serialisation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GeoAPI.Geometries;
using MELLAZO.LorvaTo.Domain.Administration;
using MELLAZO.LorvaTo.Domain.Data;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Spatial.Criterion;
using NHibernate.Transform;

namespace MELLAZO.LorvaTo.Domain.Selection
{

    #region New_References


    /// <summary>
    /// Base for all selection kinds. Name, Owner and Set are stored and copied by Update, while
    /// Type is computed on each read instead of being stored.
    /// </summary>
    [Serializable]
    public abstract class Selection : AbstractParentObjectLong
    {
        #region Member Variables

        #endregion Member Variables


        #region Serialization

        /// <summary>
        /// Clone for serialization.
        /// </summary>
        /// <returns>A copy of this object "cleansed" appropriately for serialization.</returns>
        public abstract Selection CloneForSerialisation(ISession session);

        #endregion Serialization
        #region Const / Dest

        protected Selection()
        {
        }

        protected Selection(ModelOwner owner, AbstractSet set)
        {
            this.Set = set;
            this.Owner = owner;
        }

        protected Selection(Selection param)
        {
            Update(param);
        }

        #endregion Const / Dest

        #region Public methods

        /// <summary>
        /// Copies the identity and the references only. Owner and Set stay the same objects as in
        /// param, and Position is not copied.
        /// </summary>
        public virtual void Update(Selection param)
        {
            this.pkId = param.pkId;
            this.Name = param.Name;
            this.Owner = param.Owner;
            this.Set = param.Set;
        }

        #endregion Methods

        #region Properties

        public virtual string Name { get; set; }

        public virtual ModelOwner Owner { get; set; }

        public virtual AbstractSet Set { get; set; }

        // This property is used soley for display/informational purposes.  When a selection is requested, 
        // this property is set to indicate the selection's ordinal position in the set's selection array.
        // It should neither be used nor set by any other logic.
        public virtual int Position { get; set; }

        public enum SelectionType
        {
            Unknown,

            AllBuildingsSelection,
            AllTerrainSelection,
            AllTerrainTexturesSelection,

            IDListSelection,
            LODSelection,

            BuildingRegionSelection,
            TerrainRegionSelection,
            TerrainTextureRegionSelection,

            MetadataSelection,

            AllInventorySelection,
            InventoryRegionSelection,
        }

        /// <summary>
        /// Derived from the set's type and this object's runtime class; for example, a
        /// RegionSelection on a TerrainSet gives TerrainRegionSelection. A null Set gives Unknown.
        /// Any pairing not listed, such as an LODSelection on a terrain set or any selection on a
        /// MetadataSet, breaks out of the switch and reaches the exception.
        /// </summary>
        public virtual SelectionType Type
        {
            get
            {
                if (Set != null)
                {
                    switch (Set.Type)
                    {
                        case AbstractSet.SetType.BuildingSet:
                            if (this is SelectAllSelection)
                                return SelectionType.AllBuildingsSelection;
                            else if (this is RegionSelection)
                                return SelectionType.BuildingRegionSelection;
                            else if (this is IDListSelection)
                                return SelectionType.IDListSelection;
                            else if (this is LODSelection)
                                return SelectionType.LODSelection;
                            break;

                        case AbstractSet.SetType.TerrainSet:
                            if (this is SelectAllSelection)
                                return SelectionType.AllTerrainSelection;
                            else if (this is RegionSelection)
                                return SelectionType.TerrainRegionSelection;
                            break;

                        case AbstractSet.SetType.TerrainTextureSet:
                            if (this is SelectAllSelection)
                                return SelectionType.AllTerrainTexturesSelection;
                            else if (this is RegionSelection)
                                return SelectionType.TerrainTextureRegionSelection;
                            break;

                        case AbstractSet.SetType.MetadataSet:
                            break;

                        case AbstractSet.SetType.InventorySet:
                            if (this is SelectAllSelection)
                                return SelectionType.AllInventorySelection;
                            else if (this is RegionSelection)
                                return SelectionType.InventoryRegionSelection;
                            break;
                    }
                    throw new Exception("Missing case in Selection.Type");
                }
                return SelectionType.Unknown;
            }
        }
        #endregion Properties
        #region Static methods to act on a selection

        /// <summary>
        /// Loads the buildings of the selection's set; when geom is given, only those whose
        /// geomPropertyName geometry intersects it are kept. Surfaces are join-fetched, which
        /// yields one row per surface, so DistinctRootEntityResultTransformer folds the rows back
        /// to one Building each. The list is then handed to lodSelection.DoFilter when an LOD
        /// selection is supplied.
        /// </summary>
        public static IList<Building> GetResultsFromAllBuildingsSelection(ISession session, SelectAllSelection selection, LODSelection lodSelection, IGeometry geom, string geomPropertyName)
        {
            ICriteria criteria = session
                .CreateCriteria(typeof(Building))
                .Add(Restrictions.Eq("Set", selection.Set));
            if (geom != null)
                criteria.Add(SpatialRestrictions.Intersects(geomPropertyName, geom));

            criteria
                .SetFetchMode("Surfaces", FetchMode.Join)
                .SetResultTransformer(new DistinctRootEntityResultTransformer());

            DateTime timeStart = DateTime.Now;
            IList<Building> result = criteria.List<Building>();
            TimeSpan timeEnd = DateTime.Now - timeStart;

            if (lodSelection != null)
            {
                lodSelection.DoFilter(result);
            }

            return result;
        }

        /// <summary>
        /// Every loaded chunk ends up holding the same dictionary instance, and after the loop it
        /// holds all chunks loaded here, keyed by ID. A duplicate ID makes Add throw. Each chunk
        /// also keeps the session and the bGetChunkNeighborsFromSession value.
        /// </summary>
        public static IList<TinChunk> GetResultsFromAllTerrainSelection(ISession session, SelectAllSelection selection, IGeometry geom, bool bGetChunkNeighborsFromSession)
        {
            ICriteria criteria = session
                .CreateCriteria(typeof(TinChunk))
                .Add(Restrictions.Eq("Set", selection.Set));
            if (geom != null)
                criteria.Add(SpatialRestrictions.Intersects("BoundingBox", geom)); 
            IList<TinChunk> result = criteria.List<TinChunk>();

            Dictionary<string, ITinChunk> neighborsInitial = new Dictionary<string, ITinChunk>();
            foreach (TinChunk chunk in result)
            {
                neighborsInitial.Add(chunk.ID, chunk);
                chunk.Neighbors = neighborsInitial;
                chunk.Session = session; 
                chunk.GetNeighorsFromSession = bGetChunkNeighborsFromSession;
            }

            return result;
        }

        /// <summary>
        /// Unlike the building and terrain queries, geom is always added here as an intersection
        /// test on BoundingBox.
        /// </summary>
        public static IList<TerrainTexture> GetResultsFromAllTerrainTextureSelection(ISession session, SelectAllSelection selection, IGeometry geom)
        {
            ICriteria criteria = session
                .CreateCriteria(typeof(TerrainTexture))
                .Add(Restrictions.Eq("Set", selection.Set))
                .Add(SpatialRestrictions.Intersects("BoundingBox", geom));
            IList<TerrainTexture> result = criteria.List<TerrainTexture>();

            return result;
        }

        /// <summary>
        /// Matches inventory items by testing their ReferencePoint against geom, which is always
        /// applied.
        /// </summary>
        public static IList<ImplicitGeometry> GetResultsFromAllInventorySelection(ISession session, SelectAllSelection selection, IGeometry geom)
        {
            ICriteria criteria = session
                .CreateCriteria(typeof(ImplicitGeometry))
                .Add(Restrictions.Eq("Set", selection.Set))
                .Add(SpatialRestrictions.Intersects("ReferencePoint", geom));
            IList<ImplicitGeometry> result = criteria.List<ImplicitGeometry>();

            return result;
        }

        /// <summary>
        /// geomOverlap is the part of the region inside geom, or the whole region when geom is
        /// null. When geom is given but does not touch the region, the method returns null rather
        /// than an empty list, so callers must test for null. bPreFetchSurfaces chooses between a
        /// join fetch of Surfaces and leaving them lazy.
        /// </summary>
        public static IList<Building> GetResultsFromBuildingRegionSelection(ISession session, RegionSelection selection, LODSelection lodSelection, IGeometry geom, string geomPropertyName, bool bPreFetchSurfaces)
        {
            IGeometry geomOverlap;
            if (geom != null)
                geomOverlap = geom.Intersection(selection.Region);
            else
                geomOverlap = selection.Region;

            if (geom == null || geom.Intersects(selection.Region))
            {
                ICriteria criteria = session.CreateCriteria(typeof(Building))
                    .Add(Restrictions.Eq("Set", selection.Set));
                criteria.Add(SpatialRestrictions.Intersects(geomPropertyName, geomOverlap));

                if (bPreFetchSurfaces)
                    criteria.SetFetchMode("Surfaces", FetchMode.Join);
                else
                    criteria.SetFetchMode("Surfaces", FetchMode.Lazy);
                criteria.SetResultTransformer(new DistinctRootEntityResultTransformer());

                DateTime timeStart = DateTime.Now;
                IList<Building> result = criteria.List<Building>();
                TimeSpan timeEnd = DateTime.Now - timeStart;

                if (lodSelection != null)
                {
                    lodSelection.DoFilter(result);
                }

                return result;
            }
            else
                return null;
        }

        /// <summary>
        /// Returns the overlap geometry in every case, even when no query runs and both out lists
        /// are null. Chunks whose box lies inside the overlap go to within, and chunks whose box
        /// partly covers it go to overlaps.
        /// </summary>
        public static IGeometry GetResultsFromTerrainRegionSelection(ISession session, RegionSelection selection, IGeometry geom, out IList<TinChunk> within, out IList<TinChunk> overlaps, bool bGetChunkNeighborsFromSession)
        {
            IGeometry geomOverlap = selection.Region;
            if (geom != null)
                geomOverlap = geom.Intersection(selection.Region);

            if (geom == null || geom.Intersects(selection.Region))
            {
                ICriteria criteria = session.CreateCriteria(typeof(TinChunk))
                    .Add(Restrictions.Eq("Set", selection.Set))
                    .Add(SpatialRestrictions.Within("BoundingBox", geomOverlap));
                within = criteria.List<TinChunk>();

                // Under the standard spatial predicates, Within and Overlaps exclude each other,
                // so no chunk lands in both lists. A chunk whose box fully contains the overlap
                // area satisfies neither predicate and is not returned.
                ICriteria criteriaOverlaps = session.CreateCriteria(typeof(TinChunk))
                    .Add(Restrictions.Eq("Set", selection.Set))
                    .Add(SpatialRestrictions.Overlaps("BoundingBox", geomOverlap));
                overlaps = criteriaOverlaps.List<TinChunk>();

                // One dictionary is shared by all chunks from both lists, so each chunk can reach
                // its neighbours whether they lie inside the overlap or straddle its edge. A chunk
                // ID seen twice makes Add throw.
                Dictionary<string, ITinChunk> neighborsInitial = new Dictionary<string, ITinChunk>();
                foreach (TinChunk chunk in within)
                {
                    neighborsInitial.Add(chunk.ID, chunk);
                    chunk.Neighbors = neighborsInitial;
                    chunk.Session = session;
                    chunk.GetNeighorsFromSession = bGetChunkNeighborsFromSession;
                }
                foreach (TinChunk chunk in overlaps)
                {
                    neighborsInitial.Add(chunk.ID, chunk);
                    chunk.Neighbors = neighborsInitial;
                    chunk.Session = session;
                    chunk.GetNeighorsFromSession = bGetChunkNeighborsFromSession;
                }
            }
            else
            {
                within = null;
                overlaps = null;
            }
            return geomOverlap;
        }
        
        public static IList<TerrainTexture> GetResultsFromTerrainTextureRegionSelection(RegionSelection selection, IGeometry geom)
        {
            if (System.Diagnostics.Debugger.IsAttached)
                System.Diagnostics.Debugger.Break();
            throw new NotImplementedException();
        }

        /// <summary>
        /// Follows the same overlap and null-return rules as the building region query. Items count
        /// only when their ReferencePoint lies within the overlap, not when it merely touches it.
        /// </summary>
        public static IList<ImplicitGeometry> GetResultsFromInventoryRegionSelection(ISession session, RegionSelection selection, IGeometry geom)
        {
            IGeometry geomOverlap = selection.Region;
            if (geom != null)
                geomOverlap = geom.Intersection(selection.Region);

            if (geom == null || geom.Intersects(selection.Region))
            {
                ICriteria criteria = session.CreateCriteria(typeof(ImplicitGeometry))
                    .Add(Restrictions.Eq("Set", selection.Set))
                    .Add(SpatialRestrictions.Within("ReferencePoint", geomOverlap));
                IList<ImplicitGeometry> within = criteria.List<ImplicitGeometry>();

                return within;
            }
            else
                return null;
        }

        /// <summary>
        /// Combines the set restriction, an optional geometry intersection and an Id IN list taken
        /// from selection.GetIDList(). Fetch mode, de-duplication and LOD filtering work as in the
        /// building region query.
        /// </summary>
        public static IList<Building> GetResultsFromIDListSelection(ISession session, IDListSelection selection, LODSelection lodSelection, IGeometry geom, string geomPropertyName, bool bPreFetchSurfaces)
        {
            ICriteria criteria = session
                .CreateCriteria(typeof(Building))
                .Add(Restrictions.Eq("Set", selection.Set));

            if (geom != null)
                criteria.Add(SpatialRestrictions.Intersects(geomPropertyName, geom));

            ICollection list = selection.GetIDList();
            criteria.Add(Restrictions.In("Id", list));

            if (bPreFetchSurfaces)
                criteria.SetFetchMode("Surfaces", FetchMode.Join);
            else
                criteria.SetFetchMode("Surfaces", FetchMode.Lazy);
            criteria.SetResultTransformer(new DistinctRootEntityResultTransformer());

            DateTime timeStart = DateTime.Now;
            IList<Building> result = criteria.List<Building>();
            TimeSpan timeEnd = DateTime.Now - timeStart;

            if (lodSelection != null)
            {
                lodSelection.DoFilter(result);
            }

            return result;
        }

        #endregion

        #region Other methods

        /// <summary>
        /// Passes a null session. A RegionSelection whose set is a plain BuildingSetCommon
        /// therefore falls back to that set's own clone instead of loading the full BuildingSet.
        /// </summary>
        public virtual Selection CloneForSerialisation()
        {
            return CloneForSerialisation(null);
        }

        /// <summary>
        /// Prints the computed Type, so it throws whenever the Type getter throws.
        /// </summary>
        public override string ToString()
        {
            return Type.ToString();
        }

        #endregion Other methods
    }

    /// <summary>
    /// Selection limited to a region geometry; RegionSRID is -1 until it is assigned.
    /// </summary>
    [Serializable]
    public class RegionSelection : Selection
    {
        #region Const / Dest

        protected RegionSelection()
            : base()
        {
            this.RegionSRID = -1;
        }

        public RegionSelection(ModelOwner owner, AbstractSet set)
            : base(owner, set) 
        {
            this.RegionSRID = -1;
        }

        /// <summary>
        /// Runs the parameterless base constructor and then Update, which copies both the base
        /// fields and the region with its SRID.
        /// </summary>
        public RegionSelection(RegionSelection regionSelection)
        {
            Update(regionSelection);
        }

        #endregion Const / Dest

        #region Methods

        /// <summary>
        /// param must be a RegionSelection, otherwise the cast throws. The Type check runs only
        /// after every field has been copied, so when it fails this object has already changed.
        /// </summary>
        public override void Update(Selection param)
        {
            base.Update(param);

            this.Region = ((RegionSelection)param).Region;
            this.RegionSRID = ((RegionSelection)param).RegionSRID;
            if (param.Type != this.Type)
                throw new Exception("Invalid type");
        }

        #endregion Methods

        #region Properties

        public virtual IGeometry Region { get; set; }

        public virtual int RegionSRID { get; set; }

        #endregion Properties
        #region Serialization

        /// <summary>
        /// The clone's owner and set are replaced by serialisation copies. A real BuildingSet is
        /// cloned with bCloneOriginSelections false, which stops the
        /// BuildingSet-to-Selection-to-BuildingSet cloning from recursing. A BuildingSetCommon that
        /// is not a BuildingSet is replaced by the full BuildingSet loaded by pkId when a session
        /// exists, and otherwise cloned as a plain summary. Other set types use their own
        /// CloneForSerialisation.
        /// </summary>
        public override Selection CloneForSerialisation(ISession session)
        {
            RegionSelection selectionClone = new RegionSelection(this);

            if (selectionClone.Owner != null) selectionClone.Owner = selectionClone.Owner.CloneForSerialisation();

            if (selectionClone.Set != null)
            {
                if (selectionClone.Set.Type == AbstractSet.SetType.BuildingSet)
                {
                    if (selectionClone.Set is BuildingSet)
                        selectionClone.Set = ((BuildingSet)selectionClone.Set).CloneForSerialisation(false,session); //Do not save the selection for the sets selection.
                    else if (session != null)
                        selectionClone.Set = session.Get<BuildingSet>(selectionClone.Set.pkId).CloneForSerialisation(false, session);
                    else
                        selectionClone.Set = selectionClone.Set.CloneForSerialisation(); 
                }
                else
                    selectionClone.Set = selectionClone.Set.CloneForSerialisation();
            }

            return selectionClone;
        }

        #endregion Serialization
    }
    #endregion

}
