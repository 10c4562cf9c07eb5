/*
 * Imports GML files into an I3DDataReceiver, one file after another. For each file it can first
 * run a metadata pre-parse, when bParseWithPreParser and ImportBuildings are both set, to collect
 * SRS names and appearance themes and to build the semantic converter. It then runs the full
 * import parse, which calls back into this object with city-object chunks, appearance chunks and
 * XML parts. StartImport sets the shared fields: receiver, current parser, progress parser and
 * parse mode. CancelImport and GetProgress read these fields for the parse in progress. Progress
 * gives the pre-parse 10 percent and the import pass 90 percent.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MELLAZO.LorvaTo.Interfaces.Import;
using MELLAZO.GMLParser;
using MELLAZO.LorvaTo.MiscClasses;
using MELLAZO.LorvaTo.Domain.Data.Components;
using System.IO;
using MELLAZO.LorvaTo.Domain.Import;
using System.Windows.Forms;
using log4net;
using MelnoNo.Shared.Common_Interfaces;
using System.Diagnostics;
using System.Threading;
using MelnoNo.Shared;
using MelnoNo.Shared.Common_Classes;

namespace MELLAZO.GMLReading
{
    public class GMLReader : IDBDataSource, IDisposable, IGMLParserChunkReceiver, global::GMLParser.IXMLReceiver
    {
        /// <summary>
        /// Shows the configuration form modally, seeded with restore, and returns the parameters
        /// the form holds once the dialog has closed.
        /// </summary>
        public static MelnoNoImportParams GetConfiguredParams(MelnoNoImportParams restore)
        {
            GMLReaderConfigurationForm configurationForm = new GMLReaderConfigurationForm(restore);
            configurationForm.ShowDialog();
            return configurationForm.GetNewParam();
        }

        /// <summary>
        /// Import options that decide which passes run, what each parser reads, and which
        /// appearance theme is applied.
        /// </summary>
        protected readonly MelnoNoImportParams gmlImportParams;
        protected DBDataSourceParams DBDataSourceParams;
        protected I3DDataReceiver m_DataReceiver = null;
        protected XML2MelnoNoSemantic m_Xml2MelnoNoSemantic = null;
        /// <summary>
        /// File counter such as "(2/5)", set per file; GetProgressedFilenameDescr joins it with the
        /// percentage text and the file name below.
        /// </summary>
        protected string m_curDescrA;
        private string m_curDescrPercentage;
        protected string m_curDescrB;
        /// <summary>
        /// Parser currently running, or null between and after passes; CancelImport forwards the
        /// cancel to it.
        /// </summary>
        protected GMLParser.GMLParser m_CancelParser;
        protected bool m_bCanceled;
        protected IProgressParser m_curProgressParser;
        protected EasyProgressIndicator m_ProgressObj;
        /// <summary>
        /// True during the metadata pre-parse and false during the import parse; GetProgress uses
        /// it to map the stream position into the 0–10 or 10–100 percent band.
        /// </summary>
        protected bool m_ProgressParseMode;

        public bool bParseWithPreParser { get; set; }

        /// <summary>
        /// When true, geometry and appearance callbacks return at once and semantics are serialized
        /// into m_SAVEGMLSTREAM instead of going to the receiver; chunk sizes also drop to 1.
        /// </summary>
        protected readonly bool SAVE_ALL_GML_MODE = false;
        protected FileStream m_SAVEGMLSTREAM = null;

        public GMLReader(MelnoNoImportParams gmlImportParams)
            : this(gmlImportParams, false)
        {
        }

        /// <summary>
        /// The pre-parser is switched on by default; callers can turn it off through the property
        /// afterwards.
        /// </summary>
        public GMLReader(MelnoNoImportParams gmlImportParams, bool bSAVE_ALL_GML_MODE)
        {
            this.gmlImportParams = gmlImportParams;
            this.SAVE_ALL_GML_MODE = bSAVE_ALL_GML_MODE;
            this.bParseWithPreParser = true;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Runs both passes for each existing input file and reports to the receiver. The finally
        /// block always closes the model, with OnCancelRequest after a cancel and OnEndModel
        /// otherwise, and then drops the receiver. An empty list returns before OnStartNewModel,
        /// yet the finally block still calls OnEndModel. Other exceptions go to OnErrorOccured and
        /// are rethrown.
        /// </summary>
        public virtual bool StartImport(List<string> inputfiles, DBDataSourceParams param, I3DDataReceiver dataReceiver)
        {
            try
            {
                this.DBDataSourceParams = param;
                this.m_DataReceiver = dataReceiver;
                this.m_bCanceled = false;

                if (inputfiles.Count == 0)
                {
                    return true;
                }

                // The model directory comes from the first path as given, before missing files are
                // removed, so it may belong to a file that is later skipped.
                this.m_DataReceiver.OnStartNewModel(Path.GetDirectoryName(inputfiles[0]), gmlImportParams.CoordinateOrder == CoordinateOrder.LAT_LON_ELEV_EAST_NORTH_UP? CoordinateSystemAxis.LatLonElev_EastNorthUp : CoordinateSystemAxis.EastNorthUp_LatLonElev, CullMode.EXPORT);

                // Removes missing paths from the caller's list in place; the i-- makes the element
                // that shifted into slot i get checked. For [a, missing, c], removal at index 1
                // sets i back to 0, and the next step checks c at index 1.
                for (int i = 0; i < inputfiles.Count;i++ )
                    if (!File.Exists(inputfiles[i]))
                        inputfiles.RemoveAt(i--);


                long totalLength = 0;
                long[] len = new long[inputfiles.Count];
                int idx = 0;
                for (int i = 0; i < inputfiles.Count; i++)
                {
                    var flen = new FileInfo(inputfiles[i]).Length;

                    len[idx++] = flen;
                    totalLength += flen;
                }

                // Each file's share of the total byte length drives the per-step weighting; for
                // files of 100 and 300 bytes, the fractions are 0.25 and 0.75.
                float[] fractions = new float[len.Length];
                idx = 0;
                while (idx < len.Length)
                {
                    fractions[idx] = (float)(len[idx] / (double)totalLength);
                    idx++;
                }

                this.m_ProgressObj = new EasyProgressIndicator(inputfiles.Count, fractions);

                if (this.NewFileListener != null)
                    this.NewFileListener.SetTotalFileCount(inputfiles.Count);

                int curInputFileNumber = 0;
                foreach (string inputfile in inputfiles)
                {
                    curInputFileNumber++;
                    this.m_curDescrA = "(" + curInputFileNumber + "/" + inputfiles.Count + ")";
                    this.m_curDescrB = Path.GetFileName(inputfile);

                    var workingDir = Path.GetDirectoryName(inputfile);
                    this.m_DataReceiver.WorkingDirectoryPath = workingDir;

                    if (this.NewFileListener != null)
                        this.NewFileListener.OnNewFile(inputfile);

                    // Stays null when the pre-parse is skipped; the import parse then receives
                    // null for it, and m_Xml2MelnoNoSemantic keeps whatever the previous file
                    // left.
                    GMLParser.PreParserHandler gmlMetaDataPreParseHandler = null;

                    var metaReceiver = this.m_DataReceiver.MetaDataReceiver;
                    if (this.bParseWithPreParser && this.gmlImportParams.ImportBuildings)
                    {
                        // The metadata pass never reads TINs and uses the pre-parse handler as its
                        // chunk receiver, so no geometry reaches the data receiver here.
                        var streamingParserMetaData = new GMLParser.GMLParser();
                        streamingParserMetaData.ReadTIN = false;
                        streamingParserMetaData.ReadBuildings = this.gmlImportParams.ImportBuildings;
                        gmlMetaDataPreParseHandler = new GMLParser.PreParserHandler(gmlImportParams.AppearanceTheme);
                        m_ProgressParseMode = true;
                        this.m_curProgressParser = streamingParserMetaData;

                        if (metaReceiver != null)
                            metaReceiver.BeginCollectMetadata();
                        // Publishing the parser before Parse lets CancelImport stop it; a break
                        // after a cancel lands in the finally block, which calls OnCancelRequest.
                        this.m_CancelParser = streamingParserMetaData;
                        streamingParserMetaData.Parse(inputfile, gmlMetaDataPreParseHandler, null, metaReceiver, null);
                        if (metaReceiver != null)
                            metaReceiver.EndCollectMetadata();
                        this.m_CancelParser = null;
                        if (this.m_bCanceled)
                            break;

                        CheckSrsName(gmlMetaDataPreParseHandler);
                        CheckAppearances(gmlMetaDataPreParseHandler);


                        // Semantic conversion depends on the pre-parse results; the XML callbacks
                        // do nothing while this converter is null.
                        this.m_Xml2MelnoNoSemantic = new XML2MelnoNoSemantic(gmlMetaDataPreParseHandler);
                        if (this.SAVE_ALL_GML_MODE)
                            this.m_SAVEGMLSTREAM = new FileStream("E:\\GMLoutput.xml", FileMode.Create);

                        this.OnAppearanceThemeParsed(gmlMetaDataPreParseHandler.AppearanceThemesWithNoTheme);
                    }

                    // Without ImportSemantic, null is passed in place of this as the XML receiver.
                    var semtReceiver = this.gmlImportParams.ImportSemantic ? this : null;
                    var streamingParserImport = new GMLParser.GMLParser();
                    streamingParserImport.ReadBuildings = this.gmlImportParams.ImportBuildings;
                    streamingParserImport.ReadTIN = this.gmlImportParams.ImportTerrain;
                    m_ProgressParseMode = false;
                    m_curProgressParser = streamingParserImport;
                    if (metaReceiver != null)
                        metaReceiver.BeginCollectBuildingAttributes();
                    this.m_CancelParser = streamingParserImport;
                    // This object receives the geometry and appearance chunks; the pre-parse
                    // handler, possibly null, is handed in alongside it.
                    this.m_CancelParser.Parse(inputfile, this, semtReceiver, metaReceiver, gmlMetaDataPreParseHandler);
                    if (metaReceiver != null)
                        metaReceiver.EndCollectBuildingAttributes();
                    this.m_CancelParser = null;
                    streamingParserImport.Dispose();
                    if (this.m_bCanceled)
                        break;

                    // Advances the weighted progress to the next file only after a completed,
                    // uncancelled import pass.
                    m_ProgressObj.NextStep();
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception x)
            {
                // Reports the failure to the receiver before rethrowing; the finally block still
                // ends the model and clears the receiver.
                this.m_DataReceiver.OnErrorOccured(x.Message, x);
                throw;
            }
            finally
            {
                if (this.m_bCanceled)
                    this.m_DataReceiver.OnCancelRequest();
                else
                    this.m_DataReceiver.OnEndModel();
                this.m_DataReceiver = null;

            }
            return true;
        }

        /// <summary>
        /// Hook for subclasses; receives the theme list from the pre-parse and does nothing here.
        /// </summary>
        protected virtual void OnAppearanceThemeParsed(List<string> themes) { }

        /// <summary>
        /// No SRS name gives an information message that the SRS dimension was guessed, more than
        /// one gives a warning listing every name, and exactly one gives no message.
        /// </summary>
        protected void CheckSrsName(IPreParseResultProvider preParse)
        {
            if (preParse.SrsNames.Count == 0)
                m_DataReceiver.OnWarningOccured(LorvaTo.Import.ProblemType.PROBLEM_GENERAL_INFORMATION, LorvaTo.Import.MAPWarningType.MELNONO_SRSDIMENSION_GUESSED, null);
            else if (preParse.SrsNames.Count > 1)
            {
                var warnFields = new List<KeyValuePair<string, string>>();
                foreach (var sn in preParse.SrsNames)
                    warnFields.Add(new KeyValuePair<string, string>("srsName", sn));
                m_DataReceiver.OnWarningOccured(LorvaTo.Import.ProblemType.PROBLEM_GENERAL_WARNING, LorvaTo.Import.MAPWarningType.MELNONO_SRSNAME_MORETHANONE, warnFields);
            }
        }

        /// <summary>
        /// Compares the themes found in the file with the configured theme and raises at most one
        /// information message.
        /// </summary>
        protected void CheckAppearances(IPreParseResultProvider preParse)
        {
            if (preParse.AppearanceThemesWithoutNoTheme.Count > 0)
            {
                // With no theme chosen, or "NoTheme", the message lists every theme found so the
                // user can pick one.
                if (string.IsNullOrEmpty(gmlImportParams.AppearanceTheme) || (gmlImportParams.AppearanceTheme == "NoTheme"))
                {
                    var warnFields = new List<KeyValuePair<string, string>>();
                    foreach (var th in preParse.AppearanceThemesWithoutNoTheme)
                        warnFields.Add(new KeyValuePair<string, string>("theme", th));
                    m_DataReceiver.OnWarningOccured(LorvaTo.Import.ProblemType.PROBLEM_GENERAL_INFORMATION, LorvaTo.Import.MAPWarningType.MELNONO_APPEARANCETHEMES_MORETHANONE, warnFields);
                }
                else
                {
                    // The match is exact and case-sensitive; a miss reports the given theme
                    // together with every theme found.
                    bool bFound = false;
                    foreach (var th in preParse.AppearanceThemesWithoutNoTheme)
                        if (th == this.gmlImportParams.AppearanceTheme)
                        {
                            bFound = true;
                            break;
                        }
                    if (!bFound)
                    {
                        var warnFields = new List<KeyValuePair<string, string>>();
                        warnFields.Add(new KeyValuePair<string, string>("theme_given", this.gmlImportParams.AppearanceTheme));
                        foreach (var th in preParse.AppearanceThemesWithoutNoTheme)
                            warnFields.Add(new KeyValuePair<string, string>("theme_found", th));
                        m_DataReceiver.OnWarningOccured(LorvaTo.Import.ProblemType.PROBLEM_GENERAL_INFORMATION, LorvaTo.Import.MAPWarningType.MELNONO_APPEARANCETHEMES_WRONGTHEMEGIVEN, warnFields);
                    }
                }
            }
            else if (preParse.bIsModelTextured && !string.IsNullOrEmpty(gmlImportParams.AppearanceTheme) && (gmlImportParams.AppearanceTheme != "NoTheme"))
                m_DataReceiver.OnWarningOccured(LorvaTo.Import.ProblemType.PROBLEM_GENERAL_INFORMATION, LorvaTo.Import.MAPWarningType.MELNONO_APPEARANCETHEMES_NOMATCH, new KeyValuePair<string, string>("theme_given", this.gmlImportParams.AppearanceTheme));
        }

        /// <summary>
        /// The flag is set before the parser is cancelled, so StartImport breaks out of its loop
        /// after the current pass even if CancelParse throws; any exception here is swallowed.
        /// </summary>
        public void CancelImport()
        {
            this.m_bCanceled = true;
            try
            {
                if (this.m_CancelParser != null)
                    this.m_CancelParser.CancelParse();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Maps the current stream position into overall progress and returns the indicator's
        /// percentage, or 0 before an import or on any exception. With 500 of 1000 bytes read, the
        /// pre-parse gives 5% and the import gives 10 + 0.9 × 50 = 55%. A stream length of 0 shows
        /// 99%.
        /// </summary>
        public int GetProgress()
        {
            try
            {
                if (this.m_ProgressObj == null)
                    return 0;
                if (this.m_curProgressParser != null)
                {
                    long maxDivide = this.m_curProgressParser.StreamLength;
                    long curPos = this.m_curProgressParser.StreamPos;

                    float fprc = maxDivide > 0 ? (curPos * 100.0f) / maxDivide : 99.0f;
                    if (this.m_ProgressParseMode)
                        fprc = fprc * 0.1f;
                    else
                        fprc = 10.0f + 0.9f * fprc;

                    this.m_curDescrPercentage = " (" + fprc.ToString("F", System.Globalization.CultureInfo.InvariantCulture) + "%) ";

                    // Sets the indicator position on the same 10/90 split in bytes; for a length
                    // of 1000 and position 500, the import pass sets 100 + 450 = 550.
                    this.m_ProgressObj.SetPositionMax(maxDivide);
                    if (this.m_ProgressParseMode)
                        this.m_ProgressObj.SetPosition((long)(0.1 * curPos));
                    else
                        this.m_ProgressObj.SetPosition((long)(0.1 * maxDivide + 0.9 * curPos));
                }
                return this.m_ProgressObj.GetPercentage();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Produces text such as "(2/5) (55.00%) city.gml"; the percentage part is empty until
        /// GetProgress has run.
        /// </summary>
        public string GetProgressedFilenameDescr()
        {
            return this.m_curDescrA + this.m_curDescrPercentage + this.m_curDescrB;
        }

        public INewFileListener NewFileListener { get; set; }
        /// <summary>
        /// Chunk sizes tell the parser how many members to collect before each callback: 1 in save
        /// mode, 50 otherwise.
        /// </summary>
        public int CityObjectMemberChunkSize { get { return this.SAVE_ALL_GML_MODE ? 1 : 50; } }
        public int AppearanceChunkSize { get { return this.SAVE_ALL_GML_MODE ? 1 : 50; } }
        public bool FlushOnReliefFeature { get { return true; } }
        /// <summary>
        /// With the pre-parser on, only surface data carrying terrain textures is parsed, which
        /// matches OnAppearanceChunkParsed forwarding only georeferenced textures in that mode.
        /// </summary>
        public bool OnlyParseSurfaceDataMemberWithTerrainTexture { get { return this.bParseWithPreParser; } }
        /// <summary>
        /// Converts one chunk of city objects into database geometry with a fresh converter,
        /// forwards its warnings, and then sends the groups, TINs and implicit geometries, each
        /// only when non-empty. It clears the caller's chunk list after conversion. A thread abort
        /// cancels the import; other exceptions are rethrown.
        /// </summary>
        public virtual void OnCityObjectMemberChunkParsed(CityModel model, List<CityObjectMember> chunks)
        {
            if (this.SAVE_ALL_GML_MODE)
                return;

            try
            {
                var opts = new MelnoNo2DBGeom.MelnoNoImportOptions();

                opts.MakeExplicitMode = this.gmlImportParams.GetMakeExplicit();
                opts.OptimizeTrianglePatchedObjects = this.gmlImportParams.OptimizeTriangleObjects;
                if (!string.IsNullOrEmpty(gmlImportParams.AppearanceTheme))
                    opts.sTheme = gmlImportParams.AppearanceTheme;

                var cg2Db = new MelnoNo2DBGeom(this.DBDataSourceParams, this.m_DataReceiver, opts, model, 3);
                // The description hint records the source file name and today's date in the
                // current culture's short date format.
                cg2Db.ImportDescriptionHint = new StringBuilder().Append("* Defined during MelnoNo Import: ").Append(this.m_curDescrB).Append(" (").Append(DateTime.Now.ToString("d")).Append(")").ToString();
                cg2Db.AddCityObjects(chunks);
                cg2Db.PrepareInputSourceData();

                if (cg2Db.m_Warnings.Count > 0)
                {
                    foreach (MelnoNo.Shared.Warning w in cg2Db.m_Warnings)
                        this.m_DataReceiver.OnWarningOccured(w);
                }

                chunks.Clear();


                if (cg2Db.AllData != null && cg2Db.AllData.Count > 0)
                {
                    this.m_DataReceiver.OnNewGroup(cg2Db.AllData);
                }
                if (cg2Db.AllTIN != null)
                {
                    if (cg2Db.AllTIN.Count > 0)
                        this.m_DataReceiver.OnAddTIN(cg2Db.AllTIN);
                }
                if (cg2Db.AllImplicit != null)
                {
                    if (cg2Db.AllImplicit.Count > 0)
                        this.m_DataReceiver.OnNewImplicitGeometry(cg2Db.AllImplicit);
                }
            }
            catch (ThreadAbortException)
            {
                // A thread abort becomes a cancel, so StartImport reports OnCancelRequest and not
                // OnEndModel.
                CancelImport();
                chunks.Clear();
            }
            catch(Exception )
            {
				// Breaks into an attached debugger before rethrowing; with no debugger attached,
				// the exception simply propagates.
				if (Debugger.IsAttached)
                    Debugger.Break();
                throw;
            }
        }

        /// <summary>
        /// Handles one appearance member. A configured theme filters out members of any other
        /// theme. Textures and materials are forwarded only when the pre-parser is off.
        /// Georeferenced terrain textures are always collected and sent in a single call.
        /// </summary>
        public void OnAppearanceChunkParsed(AppearanceMember chunks)
        {
            if (this.SAVE_ALL_GML_MODE)
                return;

            if (!string.IsNullOrEmpty(this.gmlImportParams.AppearanceTheme))
                if (chunks.Theme != this.gmlImportParams.AppearanceTheme)
                    return;

            List<Triple<string, LorvaTo.Import.WorldFile, bool>> terrainImages = null;

            foreach (SurfaceDataMember sdm in chunks.SurfaceDataMembers)
            {
                if (sdm.HasTexture() && !this.bParseWithPreParser)
                    foreach (ParameterizedTexture.Target t in sdm.Texture.Targets)
                    {
                        // Targets given as "#id" references are reduced to the bare id the
                        // receiver expects, for example "#poly1" becomes "poly1".
                        string target = t.sTarget.StartsWith("#") ? t.sTarget.Remove(0, 1) : t.sTarget;
                        this.m_DataReceiver.OnUpdateTexture(target, sdm.Texture.ImageURI, t.TargetTextureCoordinates);
                    }
                if (sdm.HasMaterial() && !this.bParseWithPreParser)
                {
                    // Ambient is diffuse scaled by the ambient intensity, shininess is scaled by
                    // 128 (0.5 gives 64), and transparency is inverted (0.2 gives 0.8).
                    var diffuseColor = new ColorValue(sdm.Material.DiffuseColor);
                    var ambiColor = diffuseColor * sdm.Material.AmbientIntensity;
                    var specularColor = new ColorValue(sdm.Material.SpecularColor);
                    var emissiveColor = new ColorValue(sdm.Material.EmisiveColor);
                    float shininess = sdm.Material.Shininess * 128.0f;
                    float transparency = 1 - sdm.Material.Transparency;

                    // The material is looked up or created through the session and owner from the
                    // data source parameters.
                    LorvaTo.Domain.Data.Material newMaterial = LorvaTo.Domain.Data.Material.GetMaterial(DBDataSourceParams.Session, DBDataSourceParams.ModelOwner, diffuseColor, ambiColor, specularColor, emissiveColor, shininess, transparency);

                    foreach (string sTarget in sdm.Material.Targets)
                    {
                        if (sTarget.StartsWith("#"))
                            this.m_DataReceiver.OnUpdateMaterial(sTarget.Remove(0, 1), newMaterial);
                        else
                            this.m_DataReceiver.OnUpdateMaterial(sTarget, newMaterial);
                    }
                }
                if (sdm.HasGeoReferencedTexture())
                {
                    // A world file is built only when reference point and orientation are present;
                    // otherwise the entry carries null and only the image URI and preference.
                    LorvaTo.Import.WorldFile worldFile = null;
                    if (sdm.GeoReferencedTexture.HasWorldFileInformation())
                    {
                        worldFile = new LorvaTo.Import.WorldFile(sdm.GeoReferencedTexture.ReferencePoint, sdm.GeoReferencedTexture.Orientation);
                        if (gmlImportParams.RepairCPAGeoReferencedTexture)
                            worldFile.NeedsToBeRepaired = true;
                    }
                    if (terrainImages == null)
                        terrainImages = new List<Triple<string, LorvaTo.Import.WorldFile, bool>>();
                    terrainImages.Add(new Triple<string, LorvaTo.Import.WorldFile, bool>(sdm.GeoReferencedTexture.ImageURI, worldFile, sdm.GeoReferencedTexture.PreferWorldFile));
                }
            }

            if (terrainImages != null)
                this.m_DataReceiver.OnTerrainTextures(terrainImages);
        }

        /// <summary>
        /// In save mode this writes the closing tag and closes the writer, which also closes
        /// m_SAVEGMLSTREAM.
        /// </summary>
        public void OnModelReady(CityModel model)
        {
            if (this.SAVE_ALL_GML_MODE)
            {
                StreamWriter flush = new StreamWriter(this.m_SAVEGMLSTREAM);
                flush.WriteLine("</CityModel>");
                flush.Close();
            }
        }

        /// <summary>
        /// Delegates to the semantic converter, which the pre-parse must have created first.
        /// </summary>
        public string GetXMLPrePart()
        {
            return this.m_Xml2MelnoNoSemantic.GetXMLPrePart();
        }

        public string GetXMLPostPart()
        {
            return this.m_Xml2MelnoNoSemantic.GetXMLPostPart();
        }

        /// <summary>
        /// In save mode the root element is written through a writer that is flushed but not
        /// closed, so the shared stream stays open for the later parts.
        /// </summary>
        public void OnRootParsed(string rootElement)
        {
            if (this.SAVE_ALL_GML_MODE)
            {
                StreamWriter writePre = new StreamWriter(this.m_SAVEGMLSTREAM);
                writePre.Write(rootElement);
                writePre.Flush();
            }
            if (this.m_Xml2MelnoNoSemantic != null)
            {
                m_Xml2MelnoNoSemantic.OnRootParsed(rootElement);
            }
        }

        /// <summary>
        /// Spools the XML part into a temporary file through the stream container while converting
        /// it. The temporary file is closed and deleted in every case. The semantic result is
        /// either serialized to the save stream or handed to the receiver under the part's id. Pre
        /// and post parts are never written in save mode.
        /// </summary>
        public void OnXMLPartParsed(Stream xml, string id, bool bWritePreAndPostPart)
        {
            if (this.m_Xml2MelnoNoSemantic != null)
            {
                string filename = Path.GetTempFileName();
                FileStream fstream = null;
                XML2MelnoNoSemantic.StreamTextContainer textContainer;
                try
                {
                    fstream = new FileStream(filename, FileMode.Create);

                    textContainer = new XML2MelnoNoSemantic.StreamTextContainer(xml, fstream);

                    var semantic = m_Xml2MelnoNoSemantic.OnXMLPartParsed(textContainer, id, false, false, null, bWritePreAndPostPart && !this.SAVE_ALL_GML_MODE);
                    if (this.SAVE_ALL_GML_MODE)
                    {
                        this.m_SAVEGMLSTREAM.Flush();
                        List<Warning> warnings;
                        semantic.SerializeToStream(this.m_SAVEGMLSTREAM, out warnings);
                        this.m_SAVEGMLSTREAM.Flush();
                    }
                    else
                    {
                        this.m_DataReceiver.OnNewGroupSemantic(id, semantic);
                    }
                }
                finally
                {
                    if (fstream != null)
                        fstream.Close();
                    File.Delete(filename);
                }
            }
        }

        /// <summary>
        /// Same flow as the stream overload, but the text is held in memory, so no temporary file
        /// is needed.
        /// </summary>
        public void OnXMLPartParsed(string xml, string id, bool bWritePreAndPostPart)
        {
            if (this.m_Xml2MelnoNoSemantic != null)
            {
                XML2MelnoNoSemantic.SBTextContainer textContainer = new XML2MelnoNoSemantic.SBTextContainer();
                textContainer.Append(xml);

                var semantic = m_Xml2MelnoNoSemantic.OnXMLPartParsed(textContainer, id, false, false, null, bWritePreAndPostPart && !this.SAVE_ALL_GML_MODE);
                if (this.SAVE_ALL_GML_MODE)
                {
                    this.m_SAVEGMLSTREAM.Flush();
                    List<Warning> warnings;
                    semantic.SerializeToStream(this.m_SAVEGMLSTREAM, out warnings);
                    this.m_SAVEGMLSTREAM.Flush();
                }
                else
                {
                    this.m_DataReceiver.OnNewGroupSemantic(id, semantic);
                }
            }
        }

        /// <summary>
        /// Nothing is needed at the end of the document; the model is closed by StartImport.
        /// </summary>
        public void OnEndDocument()
        {

        }



    }
}
