/*
 * Holds export settings for the PDF and CCF formats as subclasses of ExportParams. Each default
 * constructor fixes the Format and each copy constructor runs Update. Update checks the runtime
 * type, calls base.Update and then copies the subclass's own properties, and CloneForSerialisation
 * builds its copy through that same path. The CCF class also keeps a combinable set of output file
 * kinds, in which ONLY_SEMANTIC may not be mixed with any other kind. It stores a
 * CompactCityFeature as XML bytes that are turned back into an object on request.
 */
using System;

using MelnoNo.Shared;
using MelnoNo.Shared.XML;
using Shared.XML;

using MELLAZO.LorvaTo.Import;

using System.Xml.Serialization;
using System.IO;

namespace MELLAZO.LorvaTo.Domain.Export
{
    #region Class PDFExportParams
    [Serializable]
    public class PDFExportParams : ExportParams
    {
        public PDFExportParams()
            : base()
        {
            this.Format = ExportFormat.PDF;
        }
        /// <summary>
        /// Accepts any ExportParams, but Update throws unless the argument is a PDFExportParams.
        /// </summary>
        public PDFExportParams(ExportParams param) :
            this()
        {
            this.Update(param);
        }

        #region Properties
        virtual public bool UseTextures { get; set; }
        virtual public bool UseMaterials { get; set; }

        virtual public string StartLocation { get; set; }
        #endregion

        #region Methods
        override public void Update(ExportParams param)
        {
            // The check comes before base.Update, so an argument of the wrong type leaves this
            // object unchanged.
            if (!(param is PDFExportParams))
            {
                throw new Exception("Invalid type");
            }
            base.Update(param);

            this.UseTextures = ((PDFExportParams)param).UseTextures;
            this.UseMaterials = ((PDFExportParams)param).UseMaterials;
            this.StartLocation = ((PDFExportParams)param).StartLocation;
        }
        #endregion

        #region Overridden
        public override ExportParams CloneForSerialisation()
        {
            PDFExportParams cloned = new PDFExportParams((ExportParams)this);
            return cloned;
        }
        #endregion

    }
    #endregion

    [Serializable]
    public class CCFExportParams : ExportParams
    {
        #region Constructors
        /// <summary>
        /// Defaults are DXT1 surfaces, textures and materials on, textures up to 128 and atlases of
        /// 512, and a surface resolution of 0.
        /// </summary>
        public CCFExportParams()
            : base()
        {
            this.Format = ExportFormat.CCF;

            this.SurfaceFormat = PixelFormat.COMPRESSED_DDS_DXT1;

            this.UseTextures = true;
            this.UseMaterials = true;

            this.MaxTextureSize = 128;
            this.AtlasSize = 512;
            this.SurfaceResolution = 0.0f;
        }
        public CCFExportParams(CCFExportParams exportParam) :
            this()
        {
            this.Update(exportParam);
        }
        #endregion

        #region Methods
        override public void Update(ExportParams param)
        {
            if (!(param is CCFExportParams))
            {
                throw new Exception("Invalid type");
            }
            base.Update(param);

            // Reference properties such as LicenseText, ColorizerScheme and the XMLFeatures array
            // are assigned, not copied, so both objects share them until CloneForSerialisation
            // replaces the scheme.
            this.LicenseText = ((CCFExportParams)param).LicenseText;
            this.UseTextures = ((CCFExportParams)param).UseTextures;

            this.AtlasSize = ((CCFExportParams)param).AtlasSize;
            this.MaxTextureSize = ((CCFExportParams)param).MaxTextureSize;
            this.SurfaceFormat = ((CCFExportParams)param).SurfaceFormat;

            this.UseMaterials = ((CCFExportParams)param).UseMaterials;
            this.UseSemantic = ((CCFExportParams)param).UseSemantic;
            this.UseBinarySemantic = ((CCFExportParams)param).UseBinarySemantic;
            this.StartLocation = ((CCFExportParams)param).StartLocation;
            this.StartLocationInGeo = ((CCFExportParams)param).StartLocationInGeo;

            // The output kinds are copied as one value, so whatever combination
            // AddCCFFileOutputType allowed in the source carries over unchanged.
            this.CCFFileOutputType = ((CCFExportParams)param).CCFFileOutputType;

            this.ColorizerScheme = ((CCFExportParams)param).ColorizerScheme;
            this.SurfaceResolution = ((CCFExportParams)param).SurfaceResolution;

            this.XMLFeatures = ((CCFExportParams)param).XMLFeatures;
        }
        #endregion

        #region Properties
        virtual public string LicenseText { get; set; }

        virtual public bool UseTextures { get; set; }
        virtual public int AtlasSize { get; set; }
        virtual public int MaxTextureSize { get; set; }

        virtual public float SurfaceResolution { get; set; }

        virtual public PixelFormat SurfaceFormat { get; set; }

        virtual public bool UseMaterials { get; set; }
        virtual public bool UseSemantic { get; set; }
        virtual public bool UseBinarySemantic { get; set; }
        virtual public string StartLocation { get; set; }
        virtual public bool StartLocationInGeo { get; set; }
        /// <summary>
        /// Protected, so outside code changes the kinds only through AddCCFFileOutputType and
        /// ResetCCFFileOutputType.
        /// </summary>
        virtual protected CCFFileOutputTypes CCFFileOutputType { get; set; }
        #endregion

        #region CCFOutputProperties
        /// <summary>
        /// Each kind is its own bit, so kinds combine by OR; for example CCF with ZCF_ZIP is 1 | 8
        /// = 9.
        /// </summary>
        [Flags]
        public enum CCFFileOutputTypes
        {
            None = 0,
            CCF = 1,
            ZCF = 2,
            CCF_ZIP = 4,
            ZCF_ZIP = 8,
            ONLY_SEMANTIC = 16
        }

        /// <summary>
        /// Soll die CCF Datei erzeugt werden?
        /// </summary>
        virtual public void AddCCFFileOutputType(CCFFileOutputTypes type)
        {
            // Throws when adding any other kind while ONLY_SEMANTIC is set, or when adding
            // ONLY_SEMANTIC while anything at all is set, itself included. Starting from None,
            // adding CCF and then ZCF_ZIP gives 9. Adding ONLY_SEMANTIC to that 9 throws, and
            // adding None changes nothing.
            if (type != CCFFileOutputTypes.ONLY_SEMANTIC && this.IsCCFFileOutputTypeSet(CCFFileOutputTypes.ONLY_SEMANTIC) ||
                type == CCFFileOutputTypes.ONLY_SEMANTIC && this.CCFFileOutputType != CCFFileOutputTypes.None)
            {
                throw new Exception("Wenn CCFFileOutputTypes.ONLY_SEMANTIC gesetzt ist darf kein anderer OutputType gesetzt sein");
            }

            this.CCFFileOutputType |= type;
        }

        /// <summary>
        /// Setze ausgabeformat zurück
        /// </summary>
        virtual public void ResetCCFFileOutputType()
        {
            this.CCFFileOutputType = CCFFileOutputTypes.None;
        }

        /// <summary>
        /// Prüfe ob ausgabeformat gesetzt ist
        /// </summary>
        virtual public bool IsCCFFileOutputTypeSet(CCFFileOutputTypes type)
        {
            // True only if every bit of the argument is set. With a stored 9, asking for CCF gives
            // 9 & 1 = 1 and true, while asking for ZCF gives 9 & 2 = 0 and false. Asking for None
            // is always true.
            return ((this.CCFFileOutputType & type) == type);
        }

        virtual public bool IsCCFFileOutputTypeOnlySemantic()
        {
            // Exact match, so this is true only when the stored value is ONLY_SEMANTIC alone.
            return (this.CCFFileOutputType == CCFFileOutputTypes.ONLY_SEMANTIC);
        }
        #endregion
        #region CompactCityFeature properties

        virtual public ColorScheme ColorizerScheme { get; set; }

        /// <summary>
        /// Setze eine (bereits vorhandene) CCF Datei um daraus ApplicationRecords und ModelFeatureRecords einzulesen
        /// </summary>
        virtual public void SetCompactCityFeature(CompactCityFeature ccf)
        {
            // Serializes the feature to XML in memory and copies all of the stream's bytes, from
            // position 0, into XMLFeatures. Later changes to ccf are not reflected unless this is
            // called again.
            XmlSerializer serializer = new XmlSerializer(typeof(CompactCityFeature));
            MemoryStream memoryStream = new MemoryStream();

            serializer.Serialize(memoryStream, ccf);

            XMLFeatures = new byte[memoryStream.Length];
            memoryStream.Position = 0;
            memoryStream.Read(XMLFeatures, 0, (int)memoryStream.Length);
        }

        virtual protected byte[] XMLFeatures { get; set; }
        
        virtual public CompactCityFeature GetCompactCityFeature()
        {
            // Stored bytes yield a fresh object on every call, so edits to a returned feature are
            // kept only by passing it back to SetCompactCityFeature.
            if (XMLFeatures != null)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(CompactCityFeature));

                MemoryStream memoryStream = new MemoryStream(XMLFeatures);
                return (CompactCityFeature)serializer.Deserialize(memoryStream);
            }

            // With nothing stored, a default feature is built but not saved. It has an empty
            // ModelFeatureRecord and one application record for MAP granted read and write.
            CompactCityFeature ccf = new CompactCityFeature();

            ccf.ModelFeatureRecord = new ModelFeatureRecord();

            ApplicationFeatureRecord appRecord = new ApplicationFeatureRecord();
            appRecord.Id = CompactCityFeature.ApplicationId.MAP.ToString();
            appRecord.Grant.Add(CompactCityFeature.ModelPermission.CAN_READ_AND_WRITE.ToString());
            ccf.ApplicationRecords.Add(appRecord);

            return ccf;
        }
        #endregion

        #region Overridden
        public override ExportParams CloneForSerialisation()
        {
            CCFExportParams cloned = new CCFExportParams(this);
            // The copy constructor left the scheme shared with this object. Here it is replaced by
            // the scheme's own serialisation clone, and null stays null.
            cloned.ColorizerScheme = this.ColorizerScheme != null ? this.ColorizerScheme.CloneForSerialisation() : null;

            return cloned;
        }
        #endregion
    }
}
