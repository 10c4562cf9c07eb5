/*
 * ModelOwner is a serializable domain entity. It holds an owner's name, licensed package flags,
 * limits and FTP credentials, together with the collections of sets, imports, exports, selections,
 * operators, colour schemes and messages that belong to it. The named constructor starts every
 * collection empty, while the parameterless one leaves them null. Update copies scalar state
 * through UpdateProperties and then takes over the other owner's collection and VolumeInfo
 * references, so both objects share the same lists. CloneForSerialisation builds such a copy and
 * then strips every collection and VolumeInfo, leaving a flat object with scalar properties only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MELLAZO.LorvaTo.Domain.Data;
using MELLAZO.LorvaTo.Domain.Export;
using MELLAZO.LorvaTo.Domain.Import;
using MELLAZO.LorvaTo.Domain.Selection;

namespace MELLAZO.LorvaTo.Domain.Administration
{
    [Serializable()]
    public class ModelOwner : AbstractParentObjectLong
    {
        public ModelOwner() {}
        /// <summary>
        /// Category starts at 1 and every collection is a new empty instance, so code working with
        /// a freshly named owner can add to the lists without null checks.
        /// </summary>
        public ModelOwner(string strName) : this() {
            Name = strName;
            Category = 1;
            Operators = new Dictionary<string, Operator>();
            BuildingSets = new List<BuildingSet>();
            TerrainSets = new List<TerrainSet>();
            TerrainTextureSets = new List<TerrainTextureSet>();
            Imports = new List<Import.Import>();
            Exports = new List<Export.Export>();
            StreamingModels = new List<StreamingModel>();
            Selections = new List<Selection.Selection>();
            Messages = new List<Message>();
            ColorSchemes = new List<ColorScheme>();

        }

        /// <summary>
        /// This private copy constructor is called by CloneForSerialisation. It routes through
        /// Update, so the copy first shares the source's collection instances, and those references
        /// are then cleared on the clone only.
        /// </summary>
        private ModelOwner(ModelOwner owner)
        {
            Update(owner);
        }

        

        /// <summary>
        /// Copies the key, name, FTP credentials, the nine package flags, zip size, test-phase
        /// data, user limit and category. Collections and VolumeInfo are left untouched, so this is
        /// the call for refreshing scalar state without replacing child lists.
        /// </summary>
        public virtual void UpdateProperties(ModelOwner owner)
        {
            pkId = owner.pkId;
            Name = owner.Name;

            FtpUser = owner.FtpUser;
            FtpPassword = owner.FtpPassword;

            HasViewingPackage = owner.HasViewingPackage;
            HasAccessControlPackage = owner.HasAccessControlPackage;
            HasBackupPackage = owner.HasBackupPackage;
            HasGeometryPackage = owner.HasGeometryPackage;
            HasInventoryPackage = owner.HasInventoryPackage;
            HasMultimediaPackage = owner.HasMultimediaPackage;
            HasOverlayPackage = owner.HasOverlayPackage;
            HasSemanticPackage = owner.HasSemanticPackage;
            HasVariantPackage = owner.HasVariantPackage;

            DefaultZipSize = owner.DefaultZipSize;

            IsTesting = owner.IsTesting;
            TestphaseEnd = owner.TestphaseEnd;
            MaxUserCount = owner.MaxUserCount;

            Category = owner.Category;
        }

        /// <summary>
        /// After the scalar copy, the collection properties are assigned by reference rather than
        /// copied element by element. For example, adding to this.BuildingSets afterwards also
        /// changes owner.BuildingSets.
        /// </summary>
        public virtual void Update(ModelOwner owner)
        {
            UpdateProperties(owner);

            Operators = owner.Operators;
            ColorSchemes = owner.ColorSchemes;
            Messages = owner.Messages;

            BuildingSets = owner.BuildingSets;
            TerrainSets = owner.TerrainSets;
            TerrainTextureSets = owner.TerrainTextureSets;
            Imports = owner.Imports;
            Exports = owner.Exports;
            StreamingModels = owner.StreamingModels;
            Selections = owner.Selections;

            VolumeInfo = owner.VolumeInfo;
        }

        public virtual string Name { get; set; }

        /// <summary>
        /// Computed from Name on every read rather than stored, so renaming the owner changes this
        /// value as well.
        /// </summary>
        public virtual string RootDir { get { return MelnoNo.Shared.Tools.MakeValidFilenameWithoutUmlauts(Name); } }

        public virtual bool IsTesting { get; set; }
        public virtual DateTime TestphaseEnd { get; set; }

        public virtual bool HasViewingPackage { get; set; }
        public virtual bool HasAccessControlPackage { get; set; }
        public virtual bool HasSemanticPackage { get; set; }
        public virtual bool HasOverlayPackage { get; set; }
        public virtual bool HasInventoryPackage { get; set; }
        public virtual bool HasMultimediaPackage  { get; set; }
        public virtual bool HasBackupPackage  { get; set; }
        public virtual bool HasVariantPackage  { get; set; }
        public virtual bool HasGeometryPackage { get; set; }
        public virtual int MaxUserCount { get; set; }
        public virtual int DefaultZipSize { get; set; }
        public virtual int Category { get; set; }

        public virtual string FtpUser { get; set; }
        public virtual string FtpPassword { get; set; }

        public virtual ModelOwnerVolumeInfo VolumeInfo { get; set; }

        /// <summary>
        /// Setters are protected, so outside code can change the contents of these collections but
        /// cannot swap the instances. Within this class, only the named constructor, Update and
        /// CloneForSerialisation replace them.
        /// </summary>
        public virtual IDictionary<string, Operator> Operators { get; protected set; }
        public virtual IList<ColorScheme> ColorSchemes { get; protected set; }
        public virtual IList<Message> Messages { get; protected set; }

        public virtual IList<BuildingSet> BuildingSets { get; protected set; }
        public virtual IList<TerrainSet> TerrainSets { get; protected set; }
        public virtual IList<TerrainTextureSet> TerrainTextureSets { get; protected set; }

        /// <summary>
        /// Returns null when Name was never set, as after the parameterless constructor.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
        
        public virtual IList<Import.Import> Imports { get; protected set; }
        public virtual IList<Export.Export> Exports { get; protected set; }
        public virtual IList<StreamingModel> StreamingModels { get; protected set; }
        public virtual IList<Selection.Selection> Selections { get; protected set; }

        /// <summary>
        /// The nulling happens on the clone's own properties, so this object keeps its lists intact
        /// even though the clone briefly shared them.
        /// </summary>
        public virtual ModelOwner CloneForSerialisation()
        {
            ModelOwner result = new ModelOwner(this);

            result.Operators = null;

            result.ColorSchemes = null;
            result.Messages = null;

            result.BuildingSets = null;
            result.TerrainSets = null;
            result.TerrainTextureSets = null;

            result.Imports = null;
            result.Exports = null;
            result.Selections = null;
            result.StreamingModels = null;

            result.VolumeInfo = null;

            return result;
        } 

        
    }
}
