/*
 * Defines the parameters of an import: an abstract base and subclasses for terrain textures,
 * additional city data and buildings. The base constructor sets easting-northing order and SRID
 * -1, and Update copies the key, coordinate order, format, SRID and georeference bytes. The
 * terrain and building subclasses override Update with a type check, while the CityAdditional
 * class adds an overload instead. A georeference and the CityAdditional settings are kept as XML
 * bytes and rebuilt on request. CloneForSerialisation copies through the copy constructor and,
 * where there are source files, gives the copy a new list of cloned files.
 */
using MELLAZO.LorvaTo.Import;
using System;
using System.Xml.Serialization;
using System.IO;


namespace MELLAZO.LorvaTo.Domain.Import
{
    [Serializable]
    public abstract class ImportParams : AbstractParentObjectLong
    {
        public abstract ImportParams CloneForSerialisation();

        protected ImportParams()
        {
            this.CoordinateOrder = CoordinateOrder.EastingNorthing;
            this.SRID = -1; //default: not set
        }
        /// <summary>
        /// Update is virtual, so when this constructor serves a subclass, the subclass's override
        /// is the one that runs.
        /// </summary>
        protected ImportParams(ImportParams param) :
            this()
        {
            this.Update(param);
        }

        #region Properties
        virtual public ImportFormat Format { get; protected set; }
        #endregion

        #region Methods

        virtual public void Update(ImportParams param)
        {
            // The key is copied too, so the copy carries the same pkId as the source.
            pkId = param.pkId;
            this.CoordinateOrder = param.CoordinateOrder;
            this.Format = param.Format;
            this.SRID = param.SRID;
            // The byte array is shared, not copied. SetGeoReference on either object assigns a new
            // array and so does not affect the other.
            this.BytesGeoReference = param.BytesGeoReference;
        }

        /// <summary>
        /// CoordinateOrder
        /// </summary>
        virtual public CoordinateOrder CoordinateOrder { get; set; }

        /// <summary>
        /// GeoReference ist mapspecific
        /// wird im MAP über einen Dialog gesetzt
        /// </summary>
        virtual protected byte[] BytesGeoReference { get; set; }

        /// <summary>
        /// SRID
        /// </summary>
        virtual public int SRID { get; set; }

        //serialization methods
        virtual public void SetGeoReference(GeoReference geoReference)
        {
            // Stores the georeference in its XML form; null bytes mean none is set.
            var serializer = new XmlSerializer(typeof(GeoReference));
            MemoryStream memoryStream = new MemoryStream();

            serializer.Serialize(memoryStream, geoReference);
            BytesGeoReference = new byte[memoryStream.Length];
            memoryStream.Position = 0;
            memoryStream.Read(BytesGeoReference, 0, (int)memoryStream.Length);
        }

        virtual public GeoReference GetGeoReference()
        {
            // Returns null when nothing is set, and otherwise a new object deserialized from the
            // bytes on each call.
            GeoReference geoReference = null;
            if (BytesGeoReference != null)
            {
                var serializer = new XmlSerializer(typeof(GeoReference));

                MemoryStream memoryStream = new MemoryStream(BytesGeoReference);
                geoReference = (GeoReference) serializer.Deserialize(memoryStream);
            }
            return geoReference;
        }

        virtual public void ResetGeoReference()
        {
            // GetGeoReference and IsGeoReferenceSet treat this null as unset.
            this.BytesGeoReference = null;
        }

        virtual public bool IsGeoReferenceSet()
        {
            return (this.BytesGeoReference != null);
        }
        #endregion


    }

    [Serializable]
    public class TerrainTextureImportParams : ImportParams
    {
        public TerrainTextureImportParams()
            : base()
        {
            // Starts with an empty source list and a resolution value of 0.
            this.Format = ImportFormat.TerrainTextureFiles;
            this.SourceFiles = new System.Collections.Generic.List<Domain.Import.SourceFile>();
            this.ChangeTerrainTextureResolution = 0f;
        }
        public TerrainTextureImportParams(TerrainTextureImportParams param) :
            this()
        {
            this.Update(param);
        }

        #region Properties
        /// <summary>
        /// Normalerweise belibt die lokale Texturauflösung eines Tiles erhalten
        /// </summary>
        virtual public float ChangeTerrainTextureResolution { get; set; }
        #endregion

        #region Methods
        override public void Update(ImportParams param)
        {
            // As in the other overrides, the type check runs before anything is copied.
            if (!(param is TerrainTextureImportParams))
            {
                throw new Exception("Invalid type");
            }

            base.Update(param);

            // The list is shared by reference, so adding a file to the copy also adds it to the
            // source, until CloneForSerialisation replaces the copy's list.
            this.SourceFiles = ((TerrainTextureImportParams)param).SourceFiles;
            this.ChangeTerrainTextureResolution = ((TerrainTextureImportParams)param).ChangeTerrainTextureResolution;
        }

        virtual public System.Collections.Generic.IList<SourceFile> SourceFiles { get; protected set; }
        #endregion

        #region Overridden
        public override ImportParams CloneForSerialisation()
        {
            TerrainTextureImportParams cloned = new TerrainTextureImportParams(this);

            // A null list stays null, as Update already set it. Otherwise each file is cloned into
            // a new list sized to the source's count.
            if (this.SourceFiles != null)
            {
                cloned.SourceFiles = new System.Collections.Generic.List<SourceFile>(this.SourceFiles.Count);
                foreach (SourceFile file in this.SourceFiles)
                {
                    cloned.SourceFiles.Add(file.CloneForSerialisation());
                }
            }
            return cloned;
        }
        #endregion
    }

    [Serializable]
    public class CityAdditionalImportParams : ImportParams
    {
        #region Constructors
        public CityAdditionalImportParams()
            : base()
        {
            this.Format = ImportFormat.CityAdditional;
        }
        public CityAdditionalImportParams(CityAdditionalImportParams param) :
            this()
        {
            this.Update(param);
        }
        #endregion

        #region Internal class SerializedParam
        /// <summary>
        /// Internal Class SerializedParam.
        /// </summary>
        [Serializable]
        public class SerializedParam
        {
            /// <summary>
            /// SerializedParam is the data holder that Serialize writes to XML and GetDeserialized
            /// reads back. XmlSerializer maps its public members by name, and nullable members let
            /// a setting be absent.
            /// </summary>
            public int? ID_columnIdx;
            public System.Collections.Generic.List<PartConfig> Configs { get; set; }
            public string ID_prefix { get; set; }
            public bool? ID_autogenerate { get; set; }
        }
        #endregion

        #region Internal class PartConfig
        /// <summary>
        /// Internal Class PartConfig.
        /// </summary>
        [Serializable]
        public class PartConfig
        {
            /// <summary>
            /// PartConfig is stored inside SerializedParam.Configs. Renaming a property changes its
            /// XML element name, so bytes written before the change would not fill it on reading.
            /// </summary>
            public string name { get; set; }
            public string file { get; set; }
            public decimal? Z_Fix { get; set; }
            public int? Z_columnIdx { get; set; }
            public bool? Z_Auto { get; set; }
            public decimal? OffsetX { get; set; }
            public int? OffsetX_columnIdx { get; set; }
            public decimal? OffsetY { get; set; }
            public int? OffsetY_columnIdx { get; set; }
            public decimal? OffsetZ { get; set; }
            public int? OffsetZ_columnIdx { get; set; }
            public decimal? ScaleX { get; set; }
            public int? ScaleX_columnIdx { get; set; }
            public decimal? ScaleY { get; set; }
            public int? ScaleY_columnIdx { get; set; }
            public decimal? ScaleZ { get; set; }
            public int? ScaleZ_columnIdx { get; set; }
        }
        #endregion

        #region Properties
        virtual public string InputFile { get; set; }
        /// <summary>
        /// Holds the XML form of a SerializedParam and is set only through Serialize or Update.
        /// </summary>
        virtual public byte[] Serialized { get; protected set; }

        /// <summary>
        /// Holds the last object produced by GetDeserialized or passed to Serialize; Update does
        /// not copy it.
        /// </summary>
        virtual protected SerializedParam Param { get; set; }

        virtual public SerializedParam GetDeserialized()
        {
            // With no bytes yet, this gives an empty settings object, which is not serialized
            // until Serialize is called.
            if (Serialized == null)
            {
                Param = new SerializedParam();
            }
            else
            {
                XmlSerializer serializer = new XmlSerializer(typeof(SerializedParam));
                MemoryStream memoryStream = new MemoryStream(Serialized);
                // Every call replaces Param with a new object, so edits to an earlier returned
                // object are lost unless that object is passed to Serialize.
                this.Param = (SerializedParam) serializer.Deserialize(memoryStream);
                memoryStream.Close();
            }
            return this.Param;
        }

        virtual public void Serialize(SerializedParam p)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(SerializedParam));
            MemoryStream memoryStream = new MemoryStream();

            serializer.Serialize(memoryStream, p);

            this.Serialized = new byte[memoryStream.Length];
            // GetBuffer returns the stream's whole internal buffer, which can be longer than the
            // data. Copying only Length bytes keeps the unused trailing capacity out.
            Array.Copy(memoryStream.GetBuffer(), 0, this.Serialized, 0, memoryStream.Length);
            // The caller's object itself is kept, so later edits to p show in Param but not in
            // Serialized.
            this.Param = p;
            memoryStream.Close();
        }

        #endregion

        #region Methods
        /// <summary>
        /// This overload takes the derived type and calls the base Update, so a copy made
        /// through the copy constructor keeps the CoordinateOrder, SRID, key and
        /// georeference of the source. Update(ImportParams) is not overridden here.
        /// </summary>
        virtual public void Update(CityAdditionalImportParams param)
        {
            base.Update(param);
            this.InputFile = param.InputFile;
            // The byte array is shared and Param is not copied, so the copy's settings come from
            // these bytes through GetDeserialized.
            this.Serialized = param.Serialized;
        }
        #endregion

        #region Overridden
        /// <summary>
        /// The clone is a shallow copy made through the copy constructor.
        /// </summary>
        public override ImportParams CloneForSerialisation()
        {
            CityAdditionalImportParams cloned = new CityAdditionalImportParams(this);
            return cloned;
        }
        #endregion
    }

    [Serializable]
    public class BuildingImportParams : ImportParams
    {
        public BuildingImportParams()
            : base()
        {
            // New building imports start with an empty source list in standard import mode.
            this.Format = ImportFormat.Buildings;
            this.SourceFiles = new System.Collections.Generic.List<SourceFile>();
			this.ImportMode = BuildingImportMode.StandardBuildingsImport;
        }
        public BuildingImportParams(BuildingImportParams param) :
            this()
        {
            this.Update(param);
        }

        #region Methods
        override public void Update(ImportParams param)
        {
            // The type check comes first, so a wrong argument leaves this object unchanged.
            if (!(param is BuildingImportParams))
            {
                throw new Exception("Invalid type");
            }

            base.Update(param);

            BuildingImportParams buildingParam = (BuildingImportParams)param;

            // The source list is shared by reference, as in the terrain texture class, until
            // CloneForSerialisation gives the copy its own list.
            this.SourceFiles = buildingParam.SourceFiles;

            this.ImportMode = buildingParam.ImportMode;

			this.ImportID = buildingParam.ImportID;

        }

		/// <summary>
        /// Liste von Quelldateien im Shape Format mit Beschädigungsinformationen
        /// </summary>
		virtual public System.Collections.Generic.IList<SourceFile> SourceFiles { get; protected set; }

		/// <summary>
		/// Methode des Imports der Daten
		/// </summary>
		virtual public BuildingImportMode ImportMode { get; set; }

		/// <summary>
		/// Import-Kennung. Wird in der Maintenance gespeichert um den Import auf geänderte Dateien zu prüfen.
		/// </summary>
		virtual public string ImportID { get; set; }

		#endregion

        #region Overridden
        public override ImportParams CloneForSerialisation()
        {
            BuildingImportParams cloned = new BuildingImportParams(this);

            // Same cloning as for terrain textures: null stays null, and otherwise each file is
            // cloned into a new list.
            if (this.SourceFiles != null)
            {
                cloned.SourceFiles = new System.Collections.Generic.List<SourceFile>(this.SourceFiles.Count);
                foreach (SourceFile file in this.SourceFiles)
                {
                    cloned.SourceFiles.Add(file.CloneForSerialisation());
                }
            }
            return cloned;
        }
        #endregion
    }
}
