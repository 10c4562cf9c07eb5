using System;
using MELLAZO.LorvaTo.Domain.Administration;
using MELLAZO.LorvaTo.Domain.Data;
using MELLAZO.LorvaTo.Import;

namespace MELLAZO.LorvaTo.Domain.Import
{
    [Serializable]
    public class Import : AbstractParentObjectLong
    {
        #region protected constructors
        /// <summary>
        /// A new job starts as Pending and is stamped with the local clock. Started keeps
        /// default(DateTime) until set.
        /// </summary>
        protected Import()
        {
            Status = ImportStatus.Pending;
            Created = DateTime.Now;
            Duration = TimeSpan.Zero;
            HasWarnings = false;
        }
        #endregion

        #region public constructors
        public Import(ModelOwner owner) : this()
        {
            Owner = owner;
        }

        /// <summary>
        /// This does not chain to this(). Update overwrites every field the protected constructor
        /// sets, through UpdateStatusProperties.
        /// </summary>
        private Import(Import import)
        {
            Update(import);
        }
        #endregion

        /// <summary>
        /// Update log status properties
        /// </summary>
        /// <param name="import"></param>
        public virtual void UpdateStatusProperties(Import import)
        {
            // BytesLog is copied as a reference, so both jobs share the same array.
            Status = import.Status;
            Created = import.Created;
            Started = import.Started;
            Duration = import.Duration;
            BytesLog = import.BytesLog;
            HasWarnings = import.HasWarnings;
        }

        public virtual void Update(Import import)
        {
            // pkId is copied too. Owner, the sets and Parameters are shared references until
            // CloneForSerialisation replaces them.
            pkId = import.pkId;

            Name = import.Name;
            Owner = import.Owner;
            Importer = import.Importer;

            BuildingSet = import.BuildingSet;
            TerrainSet = import.TerrainSet;
            TerrainTextureSet = import.TerrainTextureSet;
            MetadataSet = import.MetadataSet;
            InventorySet = import.InventorySet;

            Parameters = import.Parameters;

            // The status fields are copied last, through the same method callers use for a
            // status-only refresh.
            UpdateStatusProperties(import);
        }

        #region public properties
        /// <summary>
        /// Unique name of the import job (Used as a basis for sets this import produces)
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// Model owner owning the import job and all sets produced by it
        /// </summary>
        public virtual ModelOwner Owner { get; set; }

        /// <summary>
        /// The name of the importer used (Could be one of several plug-ins)
        /// </summary>
        public virtual string Importer { get; set; }

        /// <summary>
        /// The current status of the import (only Pending, Running and Finished allowed here)
        /// </summary>
        public virtual ImportStatus Status { get; set; }

        /// <summary>
        /// The time the import job was created
        /// </summary>
        public virtual DateTime Created { get; set; }
        /// <summary>
        /// The time the import executation was started
        /// </summary>
        public virtual DateTime Started { get; set; }

        /// <summary>
        /// The time needed to finish the import
        /// </summary>
        public virtual TimeSpan Duration { get; set; }

        /// <summary>
        /// The serialized import log containing the messages and errors that occure during the import
        /// </summary>
        public virtual byte[] BytesLog { get; set; }
        /// <summary>
        /// True when the import log hat warnings, otherwise false
        /// </summary>
        public virtual bool HasWarnings { get; set; }

        /// <summary>
        /// The building set the importer produced (or null when the importer did not add any buildings) 
        /// </summary>
        public virtual BuildingSet BuildingSet { get; set; }

        /// <summary>
        /// The terrain set the importer produced (or null when the importer did not add any terrains) 
        /// </summary>
        public virtual TerrainSet TerrainSet { get; set; }

        /// <summary>
        /// The terrain texture set the importer produced (or null when the importer did not add any terrain textures) 
        /// </summary>
        public virtual TerrainTextureSet TerrainTextureSet { get; set; }

        /// <summary>
        /// The metadata set the importer produced (or null when the importer did not add any metadata) 
        /// </summary>
        public virtual MetadataSet MetadataSet { get; set; }

        /// <summary>
        /// The inventory set the importer produced (or null when the importer did not add any inventory) 
        /// </summary>
        public virtual InventorySet InventorySet { get; set; }

        /// <summary>
        /// The import parameters used (stored as an XML tree)
        /// </summary>
        public virtual ImportParams Parameters { get; set; }
        #endregion

        /// <summary>
        /// Returns a printable string
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Returns the type of import job (file import or GDF poll)
        /// </summary>
        public virtual string ImportType()
        {
            // Throws a NullReferenceException when Parameters is null.
            return Parameters.Format + " Import";
        }

        public virtual void SetLog(ImportLog log)
        {
            var stream = new System.IO.MemoryStream();
            var bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // BinaryFormatter throws a SerializationException if the log or anything it references
            // is not serializable.
            bf.Serialize(stream, log);
            // GetBuffer returns the whole internal buffer, which can be longer than the data
            // written. Only stream.Length bytes are copied so no unused tail is stored.
            BytesLog = new byte[stream.Length];
            Array.Copy(stream.GetBuffer(), BytesLog, stream.Length);
        }

        public virtual IImportLog GetLog()
        {
            // A job with no stored log yields null rather than an empty log.
            if (BytesLog == null)
                return null;

            var stream = new System.IO.MemoryStream(BytesLog);
            var bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // If the bytes hold anything other than an ImportLog, the cast throws an
            // InvalidCastException.
            return (ImportLog)bf.Deserialize(stream);
        }

        #region ICloneableForSerialisation Members
        /// <summary>
        /// Creates a detached local copy of a given import job for serialisation purpos
        /// </summary>
        /// <returns>The created import job</returns>
        public virtual Import CloneForSerialisation()
        {
            // The copy starts as a shallow copy via Update. Each reference below is then replaced
            // by its own clone.
            Import importDest = new Import(this);

            importDest.Owner = (Owner != null) ? Owner.CloneForSerialisation() : null;

            // The set clones come back typed as AbstractSet, so each is cast back to its concrete
            // type. A null set stays null.
            importDest.BuildingSet = (BuildingSet != null) ? (BuildingSet)BuildingSet.CloneForSerialisation() : null;
            importDest.TerrainSet = (TerrainSet != null) ? (TerrainSet)TerrainSet.CloneForSerialisation() : null;
            importDest.TerrainTextureSet = (TerrainTextureSet != null) ? (TerrainTextureSet)TerrainTextureSet.CloneForSerialisation() : null;
            importDest.MetadataSet = (MetadataSet != null) ? (MetadataSet)MetadataSet.CloneForSerialisation() : null;
            importDest.InventorySet = (InventorySet != null) ? (InventorySet)InventorySet.CloneForSerialisation() : null;

            // A null Parameters stays null.
            importDest.Parameters = (Parameters != null) ? Parameters.CloneForSerialisation() : null;
            return importDest;
        }
        #endregion
    }
}
