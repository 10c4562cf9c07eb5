/*
 * Models one export job owned by a ModelOwner: name, timing, status, output parameters and the
 * selections that decide which buildings, terrain, terrain textures, inventory and metadata go
 * into it. A new job starts as Pending, stamped with the current time and with an empty building
 * selection list. The query methods walk these selections to find the distinct building sets, the
 * single level-of-detail selection and the geographic regions the export covers, each region
 * paired with its SRID. Update copies every field including pkId, and CloneForSerialisation builds
 * on it to produce a copy whose owner, selections and parameters are replaced by their own
 * serialisation clones.
 */
using System;

using System.Linq;

using System.Collections.Generic;


using MelnoNo.Shared;

using MelnoNo.Shared.Common_Classes;

using GeoAPI.Geometries;

using MELLAZO.LorvaTo.Domain.Data;

using MELLAZO.LorvaTo.Domain.Selection;

using MELLAZO.LorvaTo.Import.GeometryClasses;

using NHibernate;

using NHibernate.Context;

using NHibernate.Proxy;


namespace MELLAZO.LorvaTo.Domain.Export
{
    [Serializable]
    public class Export : AbstractParentObjectLong
    {
        /// <summary>
        /// Protected, so outside code creates jobs through the owner constructor; the defaults set
        /// here are also the starting point for the copy constructor.
        /// </summary>
        protected Export()
        {
            Status = ExportStatus.Pending;
            Created = DateTime.Now;
            BuildingSelections = new List<Selection.Selection>();
        }

        public Export(MELLAZO.LorvaTo.Domain.Administration.ModelOwner owner)
            : this()
        {
            Owner = owner;
        }

        /// <summary>
        /// Runs the defaults first, then Update overwrites all of them with the source's values.
        /// </summary>
        private Export(Export export) : this()
        {
            this.Update(export);
        }

        /// <summary>
        /// Assigns references as they are, so afterwards both jobs point to the same
        /// BuildingSelections list and the same owner, selection and parameter objects; a change
        /// made through one job shows in the other.
        /// </summary>
        public virtual void Update(Export export)
        {
            this.pkId = export.pkId;
            Owner = export.Owner;
            Name = export.Name;
            Created = export.Created;
            Started = export.Started;
            Exporter = export.Exporter;
            Duration = export.Duration;
            Status = export.Status;
            BuildingSelections = export.BuildingSelections;
            TerrainSelection = export.TerrainSelection;
            TerrainTextureSelection = export.TerrainTextureSelection;
            MetadataSelection = export.MetadataSelection;
            InventorySelection = export.InventorySelection;
            Parameters = export.Parameters;
        }

        #region properties

        public virtual MELLAZO.LorvaTo.Domain.Administration.ModelOwner Owner { get; set; }

        public virtual string Name { get; set; }

        public virtual DateTime Created { get; set; }

        public virtual DateTime Started { get; set; }

        public virtual string Exporter { get; set; }

        public virtual TimeSpan Duration { get; set; }

        public virtual ExportStatus Status { get; set; }
        #endregion properties


        #region associations

        public virtual IList<Selection.Selection> BuildingSelections { get; protected set; }

        public virtual Selection.Selection TerrainSelection { get; set; }

        public virtual Selection.Selection TerrainTextureSelection { get; set; }

        public virtual Selection.MetadataSelection MetadataSelection { get; set; }

        public virtual Selection.Selection InventorySelection { get; set; }

        /// <summary>
        /// Collects the distinct building sets behind the building selections in first-seen order,
        /// skipping selections without a set. The session is used only for sets that are not
        /// already BuildingSetCommon instances, which are resolved through its persistence context
        /// before being added. BuildingSelections must not be null here.
        /// </summary>
        public virtual List<BuildingSetCommon> GetBuildingSets(ISession session)
        {
            List<BuildingSetCommon> sets = new List<BuildingSetCommon>();
            foreach (Selection.Selection selection in BuildingSelections)
            {
                if (selection.Set != null)
                {
                    if (selection.Set is BuildingSetCommon)
                    {
                        if (!sets.Contains(selection.Set as BuildingSetCommon))
                            sets.Add(selection.Set as BuildingSetCommon);
                    }
                    else
                    {
                        // Unproxy returns the real entity behind an NHibernate lazy-loading proxy,
                        // whose runtime type the check above does not see through.
                        BuildingSetCommon buildingSetCommon = session.GetSessionImplementation().PersistenceContext.Unproxy(selection.Set) as BuildingSetCommon;
                        if (!sets.Contains(buildingSetCommon))
                            sets.Add(buildingSetCommon);
                    }
                }
            }
            return sets;
        }

        /// <summary>
        /// Counterpart to GetLODSelection that stops at the first match and does not throw when
        /// there are several.
        /// </summary>
        public virtual bool HasLODSelection()
        {
            foreach (Selection.Selection selection in BuildingSelections)
            {
                if (selection.Type == Selection.Selection.SelectionType.LODSelection)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the only selection of type LODSelection, or null when there is none; a second
        /// one throws. The as-cast yields null if such a selection is not actually an LODSelection
        /// object.
        /// </summary>
        public virtual LODSelection GetLODSelection()
        {
            LODSelection result = null;
            foreach (Selection.Selection selection in BuildingSelections)
            {
                if (selection.Type == Selection.Selection.SelectionType.LODSelection)
                {
                    if (result != null)
                        throw new Exception("Found double LODSelection");
                    result = selection as LODSelection;
                }
            }
            return result;
        }

        /// <summary>
        /// True as soon as any selection restricts the export to a region: a building region
        /// selection, or a terrain, terrain texture or inventory selection of its region type. A
        /// null BuildingSelections is tolerated here, unlike in GetBuildingSets.
        /// </summary>
        public virtual bool HasExportRegion()
        {
            if (this.BuildingSelections != null)
                foreach (Selection.Selection selection in BuildingSelections)
                    if (selection.Type == Selection.Selection.SelectionType.BuildingRegionSelection)
                        return true;

            if (TerrainSelection != null)
                if (TerrainSelection.Type == Selection.Selection.SelectionType.TerrainRegionSelection)
                    return true;

            if (TerrainTextureSelection != null)
                if (TerrainTextureSelection.Type == Selection.Selection.SelectionType.TerrainTextureRegionSelection)
                    return true;

            if (this.InventorySelection != null)
                if (InventorySelection.Type == Selection.Selection.SelectionType.InventoryRegionSelection)
                    return true;

            return false;
        }

        /// <summary>
        /// Builds the list of (geometry, SRID) pairs that bound the export. Region selections
        /// contribute their drawn region with RegionSRID. All-of-set selections contribute their
        /// set's bounding box and SRID when that box exists. Terrain texture selections add nothing
        /// here, although HasExportRegion counts them. Duplicates are kept, so two selections over
        /// the same set add its box twice.
        /// </summary>
        public virtual List<Pair<IGeometry, int>> GetAllExportRegions()
        {
            List<Pair<IGeometry, int>> ret = new List<Pair<IGeometry, int>>();

            if (this.BuildingSelections != null)
            {
                // ID list selections are held back, because they only matter when no other
                // building selection yields a region.
                List<Selection.Selection> idLists = null;

                foreach(var s in this.BuildingSelections)
                {
                    if(s.Type == Selection.Selection.SelectionType.BuildingRegionSelection)
                    {
                        // The cast expects every selection of this type to be a RegionSelection;
                        // any other object throws InvalidCastException.
                        RegionSelection reg = (RegionSelection)s;
                        ret.Add(new Pair<GeoAPI.Geometries.IGeometry, int>(reg.Region, reg.RegionSRID));
                    }
                    else if(s.Type == Selection.Selection.SelectionType.AllBuildingsSelection)
                    {
                        if(s.Set.BoundingBox != null)
                            ret.Add(new Pair<GeoAPI.Geometries.IGeometry, int>(s.Set.BoundingBox, s.Set.SRID));
                    }
                    else if(s.Type == Selection.Selection.SelectionType.IDListSelection)
                    {
                        if(idLists == null)
                            idLists = new List<Selection.Selection>();

                        idLists.Add(s);
                    }
                }

                //Hack! there is no buildingRegionSelection or AllBuildingsSelection, only IDlist selection so the region must be the bounding box of all buildings
                if(idLists != null && ret.Count == 0)
                {
                    // Example: a single ID list selection on a set returns that set's bounding
                    // box, while an ID list plus a building region selection returns only the
                    // region. The count test runs before terrain and inventory regions are added,
                    // so it reflects building selections alone.
                    foreach( Selection.Selection s in idLists)
                    {
                        if(s.Set.BoundingBox != null)
                            ret.Add(new Pair<GeoAPI.Geometries.IGeometry, int>(s.Set.BoundingBox, s.Set.SRID));
                    }
                }
            }
            if (TerrainSelection != null)
            {
                if (TerrainSelection.Type == Selection.Selection.SelectionType.TerrainRegionSelection)
                {
                    RegionSelection reg = (RegionSelection)TerrainSelection;
                    ret.Add(new Pair<GeoAPI.Geometries.IGeometry, int>(reg.Region, reg.RegionSRID));
                }
                // An all-terrain selection must have a non-null Set, since its BoundingBox is read
                // without a check.
                if (TerrainSelection.Type == Selection.Selection.SelectionType.AllTerrainSelection && TerrainSelection.Set.BoundingBox != null)
                {
                    ret.Add(new Pair<GeoAPI.Geometries.IGeometry, int>(TerrainSelection.Set.BoundingBox, TerrainSelection.Set.SRID));
                }
            }

            if (InventorySelection != null)
            {
                if (InventorySelection.Type == Selection.Selection.SelectionType.InventoryRegionSelection)
                {
                    RegionSelection reg = (RegionSelection)InventorySelection;
                    ret.Add(new Pair<GeoAPI.Geometries.IGeometry, int>(reg.Region, reg.RegionSRID));
                }
                if (InventorySelection.Type == Selection.Selection.SelectionType.AllInventorySelection && InventorySelection.Set.BoundingBox != null)
                {
                    ret.Add(new Pair<GeoAPI.Geometries.IGeometry, int>(InventorySelection.Set.BoundingBox, InventorySelection.Set.SRID));
                }
            }

            return ret;
        }

        public virtual ExportParams Parameters { get; set; }

        #endregion associations

        #region overrides

        public override string ToString() { return Name; }
        /// <summary>
        /// Throws NullReferenceException when Parameters is null; otherwise returns the format's
        /// string form followed by " Export".
        /// </summary>
        public virtual string ExportType() { return Parameters.Format + " Export"; }

        #endregion overrides


        /// <summary>
        /// The copy first shares every reference through Update, then each reference is replaced by
        /// a fresh serialisation clone, so the result holds no owner, selection or parameter object
        /// of the original. Only the building selections are cloned with the session. A null
        /// building list stays null instead of becoming empty.
        /// </summary>
        public virtual Export CloneForSerialisation(NHibernate.ISession session)
        {
            var clone = new Export(this);
            clone.Owner = this.Owner != null ? this.Owner.CloneForSerialisation() : null;

            if (BuildingSelections != null)
            {
                clone.BuildingSelections = new List<Selection.Selection>(this.BuildingSelections.Count);
                foreach (var s in BuildingSelections)
                    clone.BuildingSelections.Add(s.CloneForSerialisation(session));
            }
            else
                clone.BuildingSelections = null;

            clone.TerrainSelection = this.TerrainSelection != null ? TerrainSelection.CloneForSerialisation() : null;
            clone.TerrainTextureSelection = this.TerrainTextureSelection != null ? TerrainTextureSelection.CloneForSerialisation() : null;
            clone.MetadataSelection = this.MetadataSelection != null ? MetadataSelection.CloneForSerialisation() : null;
            clone.InventorySelection = this.InventorySelection != null ? InventorySelection.CloneForSerialisation() : null;
            clone.Parameters = this.Parameters != null ? Parameters.CloneForSerialisation() : null;

            return clone;
        }



    }
}
