/*
 * Receives parsed 3D model data through importer callbacks and writes it through native
 * SkpAdapter.dll calls into a model file that is created in the constructor and saved in
 * OnEndModel. Metadata comes first: BeginCollectMetadata creates the semantic buffer, and the row
 * and attribute callbacks fill it per building. OnNewGroup then prepares each group, drops the
 * ones that fail, and fixes the coordinate offset once from the smallest vertex coordinates. Next,
 * addBuilding sends each group's surfaces to the native side in one packed call and then revisits
 * every surface to set layer, texture, colour and attributes, or to triangulate it. OnAddTIN
 * writes relief triangles and records their bounding box, which OnTerrainTexture later uses to
 * place a terrain image. Every vertex sent out has minX/minY/minZ subtracted and is multiplied by
 * _factor, and each native face is built by clearing the point buffer, pushing points and then
 * creating the face.
 */
using System;
using System.Collections.Generic;
using System.IO;
using File = System.IO.File;
using System.Web;
using log4net;
using MELLAZO.LorvaTo;
using MELLAZO.LorvaTo.Domain.Administration;
using MELLAZO.LorvaTo.Domain.Data;
using static MELLAZO.LorvaTo.Domain.Data.OverlayPrototype;
using MELLAZO.LorvaTo.Import;
using MELLAZO.LorvaTo.Import.GeometryClasses;
using MELLAZO.LorvaTo.Interfaces;
using MELLAZO.LorvaTo.Interfaces.Import;
using MELLAZO.Triangulation;
using MelnoNo.Shared;
using MelnoNo.Shared.Common_Classes;
using MelnoNo.Shared.Common_Interfaces;
using MelnoNo.Shared.MatrixMath.GeneralMatrix;
using MelnoNo.Shared.Semantic;
using SkpWriterGUI.Properties;

namespace SkpWriterGUI.Converter
{
    public class SKPWriter : I3DDataReceiver, IDisposable, IImplicitGeometryPool, IImplicitPrototypGetter, ISurfacePreparatory,IMetaDataReceiver
    {
        #region DLLCalls

        /// <summary>
        /// Native entry points of the adapter library. Strings go in as char arrays made with
        /// ToCharArray, and the int results of several calls are read as status codes by the
        /// callers below.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("SkpAdapter.dll", EntryPoint = "createNewFile")]
        private static extern int createNewFile(bool convertToInch);
        [System.Runtime.InteropServices.DllImport("SkpAdapter.dll", EntryPoint = "saveFile")]
        private static extern bool saveFile(char[] filename, int version);
        [System.Runtime.InteropServices.DllImport("SkpAdapter.dll", EntryPoint = "clean")]
        private static extern void clean();
        [System.Runtime.InteropServices.DllImport("SkpAdapter.dll", EntryPoint = "clearFacePointer")]
        private static extern void clearFacePointer();
        [System.Runtime.InteropServices.DllImport("SkpAdapter.dll", EntryPoint = "clear_points")]
        private static extern void clear_points();
        [System.Runtime.InteropServices.DllImport("SkpAdapter.dll", EntryPoint = "createNewGroup")]
        private static extern void createNewGroup(char[] id);
        [System.Runtime.InteropServices.DllImport("SkpAdapter.dll", EntryPoint = "createNewFace")]
        private static extern int createNewFace(int layer);
        [System.Runtime.InteropServices.DllImport("SkpAdapter.dll", EntryPoint = "addInnerLoop")]
        private static extern void addInnerLoop();
        [System.Runtime.InteropServices.DllImport("SkpAdapter.dll", EntryPoint = "addNewPoint")]
        private static extern void addNewPoint(double x, double y, double z);
       
        //texture support
        [System.Runtime.InteropServices.DllImport("SkpAdapter.dll", EntryPoint = "createTinTexture")]
        private static extern void createTinTexture(
            char[] file,
            double x_min,
            double x_max,
            double y_min,
            double y_max);

        /// <summary>
        /// nv is the number of rows in uv. addTexture passes one row per exterior vertex, and
        /// addTextureTriangulated passes three rows.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("SkpAdapter.dll", EntryPoint = "createNewTexture")]
        private static extern int createNewTexture(char[] file, int nv, float[,] uv, char[] id);
        /// <summary>
        /// The channels are cast to char. The id is the nine-digit RGB string that addDiffuseColor
        /// builds, so surfaces with the same RGB get the same id.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("SkpAdapter.dll", EntryPoint = "createDiffuseColor")]
        private static extern void createDiffuseColor(
            char red,
            char green,
            char blue,
            char alpha,
            char[] id);

        //building support
        [System.Runtime.InteropServices.DllImport("SkpAdapter.dll", EntryPoint = "createNewBuilding")]
        private static extern int createNewBuilding(int surfaceCount, int[] surfaceIndices, int[] surfaceInnerLoops, int[] indices, int nIndices, int nSurfPoints, double[] surfPoints,int nInLoIndices,int[] inLoIndices);
        /// <summary>
        /// addBuilding reads a result of 0 or more as the index of an existing face that matches
        /// the given ring, and carries that index forward as the starting hint for the next
        /// surface. A negative result sends the surface to CreateFaceTriangulated.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("SkpAdapter.dll", EntryPoint = "FacesExists")]
        private static extern int FacesExists(int lastFaceIndex, double[] surfPoints, int nSurfPoints);

        /// <summary>
        /// addLayer uses this for faces that createNewBuilding produced, where createNewFace was
        /// never called with a layer.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("SkpAdapter.dll", EntryPoint = "setLayer")]
        private static extern void setLayer(int layer);

        /// <summary>
        /// The call sites pass target 0 after a face for its standard attributes, 1 after
        /// createNewGroup for semantic categories, and 2 for the model-wide offset attributes.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("SkpAdapter.dll", EntryPoint = "addDictionary")]
        private static extern bool addDictionary(int target, char[] category);
        /// <summary>
        /// At every call site these entries are issued right after an addDictionary call.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("SkpAdapter.dll", EntryPoint = "addDictEntry")]
        private static extern bool addDictEntry(char[] left_entry, char[] right_entry);

        #endregion
        /// <summary>
        /// Number of inches in one metre. When conversion is on, a 10 m edge becomes 393.700787
        /// units.
        /// </summary>
        private const double _meterToInch = 39.3700787;
        /// <summary>
        /// Winding-rule code passed to the triangulator's EndPolygon. The name matches the GLU
        /// tessellator's positive-winding rule.
        /// </summary>
        private const int GLU_TESS_WINDING_POSITIVE = 100132;
        #region Ereignisbehandlung

        /// <summary>
        /// Receives short phase texts, mostly from Resources strings.
        /// </summary>
        internal EventHandler<EventArgs<string>> StatusUpdate;
        /// <summary>
        /// Receives detail texts such as the building ID and the saving messages.
        /// </summary>
        internal EventHandler<EventArgs<string>> StatusDetailsUpdate;
        /// <summary>
        /// Callers raise 0 first, then the number of buildings still left after preparation, then
        /// -1 once per finished building.
        /// </summary>
        internal EventHandler<EventArgs<int>> OverallProgressUpdate;
        /// <summary>
        /// Raised with 0, then the surface or triangle count, then -1 for each processed item.
        /// </summary>
        internal EventHandler<EventArgs<int>> ProcessProgressUpdate;

        #endregion

        #region Private field

        /// <summary>Set if relief feature is found.</summary>
        private bool _reliefFeature;

        /// <summary>If set, textures from global appeareance will be loaded</summary>
        private readonly bool _load_texture;

        /// <summary>If set, diffuse color from global appeareance will be loaded</summary>
        private readonly bool _load_diffusecolor;

        /// <summary>If set, relief features will be imported</summary>
        private readonly bool _load_reliefFeature;

        /// <summary>
        /// Passed to createNewFile. It also selects _factor and suppresses the "import" attribute
        /// when set.
        /// </summary>
        private readonly bool _convertToInch;

        /// <summary>
        /// Passed unchanged to saveFile.
        /// </summary>
        private readonly int fileVersion;

        //Offset
        private decimal minX, minY, minZ;

        /// <summary>Path where file will be saved.</summary>
        readonly string skpFilename;

        /// <summary>Workingdirectory of Importer</summary>
        private string _workingDirectoryPath;

        /// <summary>Temp border</summary>
        private decimal tin_x_min, tin_x_max, tin_y_min, tin_y_max;

        /// <summary>Temp exterior for check</summary>
        private IList<KeyValuePair<IVertex, Ring>> _exterior;

        /// <summary>Mathematical deviation.</summary>
        private readonly decimal cmp_abweichung = 0.005m;

        /// <summary>
        /// One triangulator is reused for every triangulated surface. Dispose disposes it and sets
        /// it to null.
        /// </summary>
        private Triangulator _triangulator;

        /// <summary>Temporäre Speicherung zum Löschen der Indices.</summary>
        private GeomSurface _curTriangulatedSurface;

        //berücksichtigt GeomImplicitGeometry
        private readonly Dictionary<string, IAbstractGeomGroup> m_dicImplicitGeometries;

        /// <summary>
        /// Stays 1 for metre output. The constructor sets it to _meterToInch when conversion is on,
        /// which the readonly modifier allows.
        /// </summary>
        private readonly double _factor = 1;

        /// <summary>
        /// A NullProblemReceiver passed to PrepareForSKPInsert. It is also exposed through the
        /// ProblemReceiver property.
        /// </summary>
        private IProblemReceiver m_ProblemReceiver;

        /// <summary>
        /// Null until BeginCollectMetadata runs. addGroupSemantic and the row and attribute
        /// callbacks all dereference it.
        /// </summary>
        private SemanticBuffer _semanticbuffer;
        /// <summary>
        /// Receives per-building and per-surface progress as well as texture and offset messages.
        /// </summary>
        private LogFile _logFile;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new SkpWriter.
        /// </summary>
        /// <param name="filename">Destination of the file.</param>
        /// <param name="fileVersion">Targeting version of Google Sketchup</param>
        /// <param name="load_texture">If set, textures from global appeareance will be loaded</param>
        /// <param name="load_diffusecolor">If set, diffuse color from global appeareance will be loaded</param>
        /// <param name="load_refiefFeature">If set, relief features will be imported</param>
        /// <param name="status">Used to transfer the connection state from the DLL.</param>
        public SKPWriter(String filename, int fileVersion, LogFile logFile, bool load_texture, bool load_diffusecolor, bool load_refiefFeature, bool convertToInch, ref int status)
        {
            _reliefFeature = false;
            _load_texture = load_texture;
            _load_diffusecolor = load_diffusecolor;
            _load_reliefFeature = load_refiefFeature;
            _convertToInch = convertToInch;
            this.fileVersion = fileVersion;
            _logFile = logFile;
            skpFilename = filename;
            _triangulator = new Triangulator();
            // Links the triangulator to this writer's texture-coordinate interpolation, which
            // reads _curTriangulatedSurface.
            _triangulator.AddTextureCoodinatesCallback = OnTriangulatorAddTextureCoodinates;
            m_ProblemReceiver = new NullProblemReceiver();
            m_dicImplicitGeometries = new Dictionary<string, IAbstractGeomGroup>();
            _exterior = new List<KeyValuePair<IVertex, Ring>>();

            // decimal.MaxValue marks the offset as not yet computed. OnNewGroup and OnAddTIN both
            // test for it before setting the origin.
            minX = minY = minZ = decimal.MaxValue;

            // From here on every outgoing coordinate is multiplied by 39.3700787 instead of 1.
            if (_convertToInch)
                _factor = _meterToInch;

            // The native file is created during construction, so the status tells the caller
            // whether later native calls have a document to work on.
            status = createNewFile(_convertToInch);
        }

        #endregion

        /// <summary>
        /// Returns the writer itself, so metadata callbacks reach the row and attribute methods
        /// below that fill the semantic buffer.
        /// </summary>
        public IMetaDataReceiver MetaDataReceiver
        {
            get { return this; }
        }

        #region I3DDataReceiver Members

        #region not implemented methods

        /// <summary>
        /// Only the working directory is kept. Texture files are later looked up by joining it with
        /// a backslash and the texture path.
        /// </summary>
        public void OnStartNewModel(String workingDirectoryPath, CoordinateSystemAxis eastingCoordinate, CullMode cullMode)
        {
            _workingDirectoryPath = workingDirectoryPath;
        }
        /// <summary>
        /// Forwards with the same axis and cull mode that the Easting and CullMode properties
        /// report.
        /// </summary>
        public void OnStartNewModel(string workingDirectoryPath)
        {
            OnStartNewModel(workingDirectoryPath, CoordinateSystemAxis.X, CullMode.Back);
        }

        /// <summary>
        /// Raises the completion status, saves to skpFilename in fileVersion, releases native state
        /// with clean, and then reports the file as saved.
        /// </summary>
        public void OnEndModel()
        {

            if (StatusUpdate != null)
                StatusUpdate.Invoke(this, new EventArgs<String>(Resources.strStatusCompleteConversion));

            if (StatusDetailsUpdate != null)
                StatusDetailsUpdate.Invoke(this, new EventArgs<string>(Resources.strStatusSavingFile));
                
            // A false result from saveFile raises an exception, so clean and the "saved" status
            // only run after a successful save.
            if (!saveFile(skpFilename.ToCharArray(), fileVersion))
                throw new Exception("File couldn't be saved because it's already open!");
            clean();

            if (StatusDetailsUpdate != null)
                StatusDetailsUpdate.Invoke(this, new EventArgs<string>(Resources.strStatusFileSaved));

        }

        /// <summary>
        /// Releases native state without saving anything.
        /// </summary>
        public void OnCancelRequest()
        {
            clean();
        }

        /// <summary>
        /// This property and the neighbouring ones return null or fixed values, because the writer
        /// hands no owner, texture provider, triangulator, georeference or logger to the importer.
        /// </summary>
        public ModelOwner ModelOwner
        {
            get { return null; }
        }

        public ITextureProvider TextureProvider
        {
            get { return null; }
        }

        public IProblemReceiver ProblemReceiver
        {
            get { return m_ProblemReceiver; }
        }

        public ITriangulator Triangulator
        {
            get { return null; }
        }

        public GeoReference GeoReference
        {
            get { return null; }
        }


        /// <summary>
        /// An auto-property separate from _workingDirectoryPath. Only the field, set by
        /// OnStartNewModel, is used to resolve texture paths.
        /// </summary>
        public string WorkingDirectoryPath
        {
            get; set; }

        /// <summary>
        /// Fixed to X and Back, the same values the one-argument OnStartNewModel forwards.
        /// </summary>
        public CoordinateSystemAxis Easting
        {
            get { return CoordinateSystemAxis.X; }
        }

        public CullMode CullMode
        {
            get { return CullMode.Back; }
        }

        public ILog log
        {
            get { return null; }
        }

        /// <summary>
        /// The system temporary folder from Path.GetTempPath.
        /// </summary>
        public string TempPath
        {
            get
            {
                return Path.GetTempPath();
            }
        }

        /// <summary>
        /// An auto-property separate from the _curTriangulatedSurface field that the triangulation
        /// callback reads.
        /// </summary>
        public GeomSurface CurTriangulatedSurface
        {
            get;
            set;
        }       

        /// <summary>
        /// Errors and warnings from the importer are accepted and dropped.
        /// </summary>
        public void OnErrorOccured(string errorDescription, Exception e) { }

        public void OnWarningOccured(Warning warning) { }

        public void OnWarningOccured(ProblemType type, MAPWarningType subtype, List<KeyValuePair<string, string>> details) { }

        public void OnWarningOccured(ProblemType type, MAPWarningType subtype, KeyValuePair<string, string> detail) { }

        /// <summary>
        /// Georeference and terrain-resolution notices have no effect on the output.
        /// </summary>
        public void OnAddGeoReference(GeoReference geoReference) { }

        public void OnAddChangeTerrainTextureResolution(float newResolution) { }

        #endregion

        #region Methods

        /// <summary>
        /// Scans the exterior vertices of every surface in all groups for the smallest X, Y and Z,
        /// which become the model origin. For example, vertices (100,200,5) and (90,250,7) give
        /// (90,200,5). Interior rings are not part of the scan. The result is written as a target-2
        /// attribute dictionary and to the log. If there are no vertices, the minima stay at
        /// decimal.MaxValue and are written as such, and a later OnNewGroup will run this method
        /// again because its MaxValue test still passes.
        /// </summary>
        private void addOffset(IEnumerable<GeomGroup> groups)
        {
            foreach (GeomGroup group in groups)
            {
                foreach (KeyValuePair<String, IUnpreparedSurface> kvp in group.Surfaces)
                {
                    foreach (IVertex vertex in kvp.Value.Exterior.Vertices)
                    {
                        // Starting from decimal.MaxValue, the first vertex always replaces the
                        // initial value.
                        minX = (minX < vertex.X) ? minX : vertex.X;
                        minY = (minY < vertex.Y) ? minY : vertex.Y;
                        minZ = (minZ < vertex.Z) ? minZ : vertex.Z;
                    }
                }
            }

            // Records the origin in the file so that the subtracted offset can be known when the
            // file is read back.
            addDictionary(2, "Attribute".ToCharArray());
            // The double is formatted with ToString(), so the current culture decides the decimal
            // separator.
            addDictEntry("Offset_X".ToCharArray(), ((double) minX).ToString().ToCharArray());
            addDictEntry("Offset_Y".ToCharArray(), ((double) minY).ToString().ToCharArray());
            addDictEntry("Offset_Z".ToCharArray(), ((double) minZ).ToString().ToCharArray());

            // The "import" flag is written only for metre output.
            if(!_convertToInch)
                addDictEntry("import".ToCharArray(),"true".ToCharArray());

            _logFile.WriteStripline();
            _logFile.WriteLine("Offset X: " + (double) minX);
            _logFile.WriteLine("Offset Y: " + (double) minY);
            _logFile.WriteLine("Offset Z: " + (double) minZ);
            _logFile.WriteStripline();
        }

        /// <summary>
        /// Writes a surface as one native face, from its exterior ring pushed through AddVertex. On
        /// success (0) it adds texture, colour, inner loops and ID attributes. On -1 it
        /// triangulates the surface instead. Any other result only gets the begin and end log
        /// entries.
        /// </summary>
        private void addSurface(GeomSurface geomSurface, String objectType)
        {
            _logFile.OnBeginnSurface(geomSurface.Id);
            // Starts a fresh point sequence, so that the face is built from this ring only.
            clear_points();

            foreach (IVertex vertex in geomSurface.Exterior.Vertices)
            {
                AddVertex(vertex);
            }
            // Results other than 0 and -1 match no case, and the surface is left without a face.
            switch (CreateFace(objectType))
            {
                case 0:
                    _logFile.OnSurfaceSuccessfullyCreated();
                    //texture          
                    addTexture(geomSurface);
                    //diffuse color          
                    addDiffuseColor(geomSurface);
                    //innerLoop
                    addInnerLoop(geomSurface);
                    // Target 0 attaches the IDs to the face just created. addDictionaryEntry skips
                    // empty values, so a null Id writes nothing.
                    addDictionary(0, "Standard attribute".ToCharArray());
                    addDictionaryEntry("PolygonID", geomSurface.Id);
                    if (geomSurface.Exterior.ID != null)
                        addDictionaryEntry("LinearRingID", geomSurface.Exterior.ID);
                    break;
                case -1:
                    CreateFaceTriangulated(geomSurface, objectType);
                    break;
            }
            _logFile.OnEndSurface();
        }

        /// <summary>
        /// Builds the texture coordinate for a vertex that the triangulator adds, as a weighted sum
        /// of four existing coordinates. For example, weights 0.5, 0.5, 0, 0 over (0,0) and (1,1)
        /// give (0.5,0.5). The new coordinate is appended to the end of Exterior.TextureCoords.
        /// </summary>
        void OnTriangulatorAddTextureCoodinates(Int32[] index, Single[] weight, Int32 newIndex)
        {
            // Relies on CreateFaceTriangulated setting _curTriangulatedSurface before any vertex
            // is fed in. Surfaces without texture coordinates get no entry.
            if (_curTriangulatedSurface.HasTextureWithCoords())
            {
                float t1 = 0;
                float t2 = 0;
                // Exactly four index and weight pairs are read, so both arrays need at least four
                // elements.
                for (int i = 0; i < 4; i++)
                {
                    t1 += weight[i] * _curTriangulatedSurface.Exterior.TextureCoords[index[i]].t1;
                    t2 += weight[i] * _curTriangulatedSurface.Exterior.TextureCoords[index[i]].t2;
                }
                _curTriangulatedSurface.Exterior.TextureCoords.Add(new VertexTextureCoordinate(t1, t2));
            }
        }

        /// <summary>
        /// Triangulates a surface, holes included, and writes each resulting triangle as its own
        /// face with its own colour, attributes and optional texture. IDs get the triangle number
        /// as a suffix. Surfaces with three or fewer exterior vertices return at once and produce
        /// nothing here.
        /// </summary>
        private void CreateFaceTriangulated(GeomSurface geomSurface, String objectType)
        {
            // A ring of three points or fewer is not triangulated, so such a surface ends up with
            // no face.
            if (geomSurface.Exterior.Vertices.Count <= 3)
                return;
            // Makes the surface visible to OnTriangulatorAddTextureCoodinates while the
            // triangulator runs.
            _curTriangulatedSurface = geomSurface;
            // Clears the point buffer so that the first triangle starts with no leftover points.
            clear_points();

            _triangulator.BeginPolygon();
            _triangulator.BeginContour();
            foreach (IVertex vertex in geomSurface.Exterior.Vertices)
            {
                // The offset is subtracted in decimal before the cast, and the scale factor is
                // applied only when the triangles are written.
                _triangulator.AddVertex(
                    (double)(vertex.X - minX),
                    (double)(vertex.Y - minY),
                    (double)(vertex.Z - minZ));
            }
            _triangulator.EndContour();
            // The exterior is the first contour. Each non-null interior ring becomes another
            // contour, and null rings are skipped.
            if (geomSurface.Interiors != null)
            {
                foreach (Ring ring in geomSurface.Interiors)
                {
                    if (ring.Vertices != null)
                    {
                        _triangulator.BeginContour();
                        foreach (IVertex vertex in ring.Vertices)
                        {
                            _triangulator.AddVertex(
                                (double)(vertex.X - minX),
                                (double)(vertex.Y - minY),
                                (double)(vertex.Z - minZ));
                        }
                        _triangulator.EndContour();
                    }
                }
            }
            // Runs the triangulation. After this, Indices holds three vertex indices per triangle,
            // pointing into Vertices.
            _triangulator.EndPolygon(GLU_TESS_WINDING_POSITIVE);

            // The triangulator can add vertices where edges cross, and the callback appends
            // texture coordinates for them. If any index still has no coordinate, the triangles
            // are written without texture instead of reading past the list.
            bool useTexture = geomSurface.HasTextureWithCoords();
            if (useTexture)
            {
                foreach (int index in _triangulator.Indices)
                {
                    if (index >= geomSurface.Exterior.TextureCoords.Count)
                    {
                        useTexture = false;
                        break;
                    }
                }
            }

            // Filled with three UV rows per triangle and reused for the next one. When useTexture
            // is false it is never filled or passed on.
            float[,] uv = new float[3, 2];
            // Counts the position inside the current triangle, from 0 to 2.
            int trigPointCount = 0;
            int i = 0;
            for (; i < _triangulator.Indices.Length; i++)
            {
                // The triangulator's vertices already have the offset removed, so only _factor is
                // applied here.
                var vertex =_triangulator.Vertices[_triangulator.Indices[i]];
                addNewPoint(
                    (vertex.X * _factor),
                    (vertex.Y * _factor),
                    (vertex.Z * _factor));
                if (useTexture)
                {
                    uv[trigPointCount ,0] = geomSurface.Exterior.TextureCoords[_triangulator.Indices[i]].t1;
                    uv[trigPointCount ,1] = geomSurface.Exterior.TextureCoords[_triangulator.Indices[i]].t2;
                }
                // The third point of a triangle has been pushed, so the face can be created.
                if(trigPointCount == 2)
                {
                    // Set to -1 so that the increment at the end of the loop brings it back to 0
                    // for the next triangle.
                    trigPointCount = -1;
                    // Both failure results only log. The point buffer is cleared below in every
                    // case, so one failed triangle does not spill into the next.
                    switch (CreateFace(objectType))
                    {
                        case 0:
                            _logFile.CreateTriaSurfaceSucceeded();
                            //texture
                            if (useTexture)
                                addTextureTriangulated(geomSurface.TexturePath, geomSurface.Id + "_" + i/3, uv);
                            //diffuse color
                            addDiffuseColor(geomSurface);
                            addDictionary(0, "Standard attribute".ToCharArray());
                            addDictionaryEntry("PolygonID", geomSurface.Id + "_" + i/3);
                            if (geomSurface.Exterior.ID != null)
                                addDictionaryEntry("LinearRingID", geomSurface.Exterior.ID + "_" + i/3);
                            break;
                        case -1:
                            _logFile.CreateTriaSurfaceFailed();
                            break;
                        default:
                            _logFile.CreateTriaSurfaceFailed();
                            break;

                    }
                    // Clears the points and the face handle after each triangle, before the next
                    // three points are pushed.
                    clear_points();
                    clearFacePointer();
                }
                trigPointCount ++;
            }
            // Cleared after the last triangle, so that the field refers to a surface only during
            // its own triangulation.
            _curTriangulatedSurface = null;
        }

        /// <summary>
        /// Maps an object type to a layer number and sets it for a face that already exists. The
        /// mapping must stay the same as in CreateFace: RoofSurface 0, WallSurface 1, GroundSurface
        /// 2, ReliefFeature 4, and any other value, including null, 3.
        /// </summary>
        private void addLayer(String objectType)
        {
            
            int layer;
            switch (objectType)
            {
                case "RoofSurface":
                    layer=0;
                    break;
                case "WallSurface":
                    layer=1;
                    break;
                case "GroundSurface":
                    layer = 2;
                    break;
                case "ReliefFeature":
                    layer = 4;
                    break;
                default:
                    layer = 3;
                    break;
            }
            setLayer(layer);
        }

        /// <summary>
        /// Uses the same type-to-layer table as addLayer, then creates a face from the points
        /// pushed since the last clear_points. The native status is returned unchanged.
        /// </summary>
        private int CreateFace(String objectType)
        {
            int layer;
            switch (objectType)
            {
                case "RoofSurface":
                    layer=0;
                    break;
                case "WallSurface":
                    layer=1;
                    break;
                case "GroundSurface":
                    layer = 2;
                    break;
                case "ReliefFeature":
                    layer = 4;
                    break;
                default:
                    layer = 3;
                    break;
            }
              
            return createNewFace(layer);
        }

        /// <summary>
        /// Computes the area vector of a ring with Newell's method, summing over every edge from
        /// vertex i to vertex (i+1) mod length, then halving. The unit square
        /// (0,0,0),(1,0,0),(1,1,0),(0,1,0) gives Z sums 0+0+2+0 = 2, so the result is (0,0,1). The
        /// length equals the ring's area, and the direction follows its winding. An empty ring
        /// gives the zero vector.
        /// </summary>
        private GeoVector3 GetNormale(Ring ring)
        {
            GeoVector3 normale = new GeoVector3(0, 0, 0);

            // The modulo closes the ring, so the last vertex pairs with the first.
            for (int i = 0, length = ring.Vertices.Count; i < length; ++i)
            {
                normale.X +=
                    ((ring.Vertices[i].Y - ring.Vertices[(i + 1) % length].Y) *
                     (ring.Vertices[i].Z + ring.Vertices[(i + 1) % length].Z));
                normale.Y +=
                    ((ring.Vertices[i].Z - ring.Vertices[(i + 1) % length].Z) *
                     (ring.Vertices[i].X + ring.Vertices[(i + 1) % length].X));
                normale.Z +=
                    ((ring.Vertices[i].X - ring.Vertices[(i + 1) % length].X) *
                     (ring.Vertices[i].Y + ring.Vertices[(i + 1) % length].Y));
            }

            // Halving turns the sum, which is twice the enclosed area, into the area itself.
            normale.X *= 0.5m;
            normale.Y *= 0.5m;
            normale.Z *= 0.5m;

            return normale;
        }

        /// <summary>
        /// Returns true when an interior ring matches a stored ring. A stored ring counts only if
        /// its key equals the interior's area vector, or that vector reversed, within 0.005 per
        /// component. More than half of the interior's vertices must then lie within 0.005 of a
        /// vertex of that ring. With four vertices, three matches (0.75) return true and two
        /// matches (0.5) do not. addInnerLoop skips interiors that match.
        /// </summary>
        private bool ringCompare(Ring interior)
        {
            GeoVector3 normale = GetNormale(interior);
            GeoVector3 normale_rev = new GeoVector3(normale*-1);

            foreach (KeyValuePair<IVertex, Ring> kvp in _exterior)
            {
                // A stored ring whose key fits neither orientation of the normal is skipped, so
                // the winding of the rings does not matter.
                if (!((((kvp.Key.X - cmp_abweichung <= normale.X) && (kvp.Key.X + cmp_abweichung >= normale.X) &&
                         (kvp.Key.Y - cmp_abweichung <= normale.Y) && (kvp.Key.Y + cmp_abweichung >= normale.Y) &&
                         (kvp.Key.Z - cmp_abweichung <= normale.Z) && (kvp.Key.Z + cmp_abweichung >= normale.Z)) ||
                        ((kvp.Key.X - cmp_abweichung <= normale_rev.X) && (kvp.Key.X + cmp_abweichung >= normale_rev.X) &&
                         (kvp.Key.Y - cmp_abweichung <= normale_rev.Y) && (kvp.Key.Y + cmp_abweichung >= normale_rev.Y) &&
                         (kvp.Key.Z - cmp_abweichung <= normale_rev.Z) && (kvp.Key.Z + cmp_abweichung >= normale_rev.Z)))))
                    continue;
                // float, so that the division below gives a fraction. An interior with no vertices
                // gives 0/0 = NaN, which fails the > 0.5 test.
                var diff = 0f;
                foreach (var keyvertex in interior.Vertices)
                {
                    foreach (var valuevertex in kvp.Value.Vertices)
                    {
                        if (((valuevertex.X - cmp_abweichung <= keyvertex.X) &&
                             (valuevertex.X + cmp_abweichung >= keyvertex.X) &&
                             (valuevertex.Y - cmp_abweichung <= keyvertex.Y) &&
                             (valuevertex.Y + cmp_abweichung >= keyvertex.Y) &&
                             (valuevertex.Z - cmp_abweichung <= keyvertex.Z) &&
                             (valuevertex.Z + cmp_abweichung >= keyvertex.Z)))
                        {
                            diff++;
                            // Stops at the first matching vertex, so that each interior vertex
                            // counts at most once.
                            break;
                        }
                    }
                }
                diff /= interior.Vertices.Count;
                if (diff > 0.5)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds each interior ring as an inner loop of the face just created, unless ringCompare
        /// matches it against a stored ring. A null Interiors collection adds nothing.
        /// </summary>
        private void addInnerLoop(GeomSurface geomsurface)
        {

            if (geomsurface.Interiors == null)
                return;

            foreach (Ring interior in geomsurface.Interiors)
            {
                if (!ringCompare(interior))
                {
                    // The point buffer still holds the previous ring, so it is cleared before each
                    // interior is pushed.
                    clear_points();

                    foreach (IVertex vertex in interior.Vertices)
                    {
                        AddVertex(vertex);
                     }
                    addInnerLoop();
                }
            }
        }

        /// <summary>
        /// Applies the surface texture to the face. This needs texture coordinates, texture loading
        /// turned on, exactly one coordinate per exterior vertex, and the image file present under
        /// the working directory. The coordinates are copied into an n×2 float array. Native status
        /// 0 and -1 are silent, -2 logs a material failure, -3 logs a missing texture, and other
        /// values are ignored.
        /// </summary>
        private void addTexture(GeomSurface geomSurface)
        {
            if (!geomSurface.HasTextureWithCoords() || !_load_texture)
                return;
            int pointCount;
            if ((pointCount =geomSurface.Exterior.TextureCoords.Count) != geomSurface.Exterior.Vertices.Count)
                return;
            // The existence check uses the same path string that is passed to createNewTexture
            // below.
            if(!File.Exists(_workingDirectoryPath + "\\" + geomSurface.TexturePath))
            {
                _logFile.WriteLine(Resources.strTexture + ": "+ geomSurface.TexturePath + " " + Resources.strNotFound);
                return;
            }
            var uv = new float[pointCount, 2];

            for (int i = 0; i < pointCount; i++)
            {
                uv[i, 0] = geomSurface.Exterior.TextureCoords[i].t1;
                uv[i, 1] = geomSurface.Exterior.TextureCoords[i].t2;
            }
            // The surface ID is HTML-encoded before use; a null or empty ID becomes "".
            int status = createNewTexture(
                (_workingDirectoryPath + "\\" + geomSurface.TexturePath).ToCharArray(),
                geomSurface.Exterior.TextureCoords.Count,
                uv,
                stringEncode(geomSurface.Id).ToCharArray());
            switch (status)
            {
                 case -1:
                case 0:
                    break;
                case -2:
                    _logFile.WriteLine(Resources.strFailedCreateMaterial + ": " + geomSurface.Id);
                    break;
                 case -3:
                    _logFile.WriteLine(Resources.strTexture + ": " + geomSurface.TexturePath + " " + Resources.strNotFound);
                     break;
            }
        }

        /// <summary>
        /// Each point will be filter before inserted. Prevents that two indentical points added to the same polygon.
        /// </summary>
        private int AddSurfacePoint(double[] surfacePoints, ref int nSurfPoints, Vector3double point)
        {
            int i = 0;
            // A linear scan, so building one group's point list takes time quadratic in its vertex
            // count.
            while (i < nSurfPoints)
            {
                if (surfacePoints[i*3] == point.X && surfacePoints[i*3+1] == point.Y && surfacePoints[i*3+2] == point.Z)
                    return i;
                i++;
            }
            surfacePoints[i*3] = point.X;
            surfacePoints[i*3+1] = point.Y;
            surfacePoints[i*3+2] = point.Z;
            nSurfPoints++;
            return i;
        }

        /// <summary>
        /// Writes one group as a native group. It first counts vertices to size the arrays, then
        /// packs every surface into them. The arrays are: sc (exterior vertex count per surface),
        /// il (interior count per surface), indices (a surface and point pair per exterior vertex),
        /// points (deduplicated xyz) and interiorIndices. All of these go to createNewBuilding in
        /// one call. On a positive status, each surface is then either found with FacesExists and
        /// decorated, or triangulated.
        /// </summary>
        private void addBuilding(GeomGroup group)
        {
            if (StatusUpdate != null)
                StatusUpdate.Invoke(this, new EventArgs<String>(Resources.strStatusCreateBuilding));
            
            //---------------------Logfile---------------------------
             _logFile.OnBeginnBuilding(group.Id);
            //-------------------------------------------------------  
            
            if (!String.IsNullOrEmpty(group.Id))
                if (StatusDetailsUpdate != null)
                    StatusDetailsUpdate.Invoke(this, new EventArgs<string>("ID: " + group.Id));
            if (ProcessProgressUpdate != null)
            {
                // Resets the process bar and then sets its total to the surface count. Each
                // surface in the second pass steps it by -1.
                ProcessProgressUpdate.Invoke(this, new EventArgs<int>(0));
                ProcessProgressUpdate.Invoke(this, new EventArgs<int>(group.Surfaces.Count));
            }
            
            // The group is created before its semantic dictionaries, so addGroupSemantic's
            // target-1 dictionaries follow it directly.
            createNewGroup(stringEncode(group.Id).ToCharArray());
            addGroupSemantic(group.Id);

            // In this first pass these counters only size the arrays. They are reset afterwards
            // and reused as write positions.
            int max_vertices = 0;
            int max_interiors = 0;
            int nVertices = 0;
            foreach (KeyValuePair<String, IUnpreparedSurface> kvp in group.Surfaces)
            {
                nVertices += kvp.Value.Exterior.Vertices.Count;
                //2 ints per exterior
                max_vertices += kvp.Value.Exterior.Vertices.Count;
                if (kvp.Value.Interiors != null)
                {
                    //2 ints per interior
                    foreach (Ring interior in kvp.Value.Interiors)
                    {
                        // Each interior ring needs two extra slots, one for its surface marker and
                        // one for its vertex count.
                        max_interiors += 2;
                        max_interiors += interior.Vertices.Count;
                        nVertices += interior.Vertices.Count;
                    }
                }
            }

            int[] sc = new int[group.Surfaces.Count];
            int[] il = new int[group.Surfaces.Count];
            // Two ints per exterior vertex, holding the surface index and the point index.
            int[] indices = new int[2 * max_vertices];
            // Sized for the worst case of no shared points. AddSurfacePoint fills it only up to
            // the number of distinct points.
            double[] points = new double[3 * nVertices];
            int[] interiorIndices = new int[max_interiors];
            // Reset so that max_vertices counts index pairs, nVertices counts distinct points and
            // max_interiors counts used slots.
            max_vertices = 0;
            nVertices = 0;
            max_interiors = 0;
            int surfaceIndex = 0;
            foreach (KeyValuePair<String, IUnpreparedSurface> kvp in group.Surfaces)
            {
                // Counts this surface's exterior vertices, and becomes its entry in sc.
                int surVertPos = 0;
                foreach (IVertex vertex in kvp.Value.Exterior.Vertices)
                {
                    Vector3double point = new Vector3double(
                        ((double) (vertex.X - minX))*_factor,
                        ((double) (vertex.Y - minY))*_factor,
                        ((double) (vertex.Z - minZ))*_factor);
                    // Pairs each exterior vertex with its surface, so that the flat index list can
                    // be split per surface.
                    indices[max_vertices*2] = surfaceIndex;
                    indices[max_vertices*2 + 1] = AddSurfacePoint(points, ref nVertices, point);
                    max_vertices++;
                    surVertPos++;
                }
                if (kvp.Value.Interiors != null)
                {
                    foreach (Ring interior in kvp.Value.Interiors)
                    {
                        // The surface marker is -(surfaceIndex+1), so surface 0 gives -1 and a
                        // marker never equals 0 or any point index. For a surface 0 with a
                        // four-point hole, the layout is -1, 4, followed by four point indices.
                        interiorIndices[max_interiors++] = -1 * surfaceIndex - 1;
                        interiorIndices[max_interiors++] = interior.Vertices.Count;
                        foreach (IVertex vertex in interior.Vertices)
                        {
                            Vector3double point = new Vector3double(
                                ((double) (vertex.X - minX))*_factor,
                                ((double) (vertex.Y - minY))*_factor,
                                ((double) (vertex.Z - minZ))*_factor);
                            interiorIndices[max_interiors++] =AddSurfacePoint(points, ref nVertices, point);
                        }
                    }
                    // The number of interior rings recorded for this surface, counting rings that
                    // have no vertices.
                    il[surfaceIndex] = kvp.Value.Interiors.Count;
                }
                else
                    il[surfaceIndex] = 0;
                sc[surfaceIndex] = surVertPos;
                surfaceIndex++;
            }

            // surfaceIndex is now the surface count, max_vertices the number of index pairs,
            // nVertices the number of distinct points, and max_interiors the used length of
            // interiorIndices.
            int status = createNewBuilding(surfaceIndex, sc, il, indices, max_vertices, nVertices, points,max_interiors,interiorIndices);

            if (status > 0)
            {
                var index = 0; 
                // The search hint for FacesExists. It advances to the last found face, so each
                // lookup starts where the previous one matched.
                int lastFaceIndex = 0;
                //if SketchUp takes control or surfaces are already invalid, use triangulated method.
                foreach (KeyValuePair<String, IUnpreparedSurface> kvp in group.Surfaces)
                {
                    _logFile.OnBeginnSurface(kvp.Value.Id);
                    // The ring is rebuilt here in its original order, without deduplication, to
                    // look up the face that the building call created.
                    int count=kvp.Value.Exterior.Vertices.Count;
                    double[] vertices = new double[3 * count];
                    int pos = 0;
                    foreach (IVertex vertex in kvp.Value.Exterior.Vertices)
                    {
                        vertices[pos * 3] = (double)(vertex.X - minX) * _factor;
                        vertices[pos * 3 + 1] = (double)(vertex.Y - minY) * _factor;
                        vertices[pos * 3 + 2] = (double)(vertex.Z - minZ) * _factor;
                        pos++;
                    }   
                    // pos equals count here, since one triple was written per exterior vertex.
                    int faceIndex = FacesExists(lastFaceIndex, vertices, pos);
                    
                    if (faceIndex >= 0)
                    {
                        // The next surface's lookup starts from this face.
                        lastFaceIndex = faceIndex;
                        _logFile.OnSurfaceSuccessfullyCreated();
                        //layer
                        addLayer(kvp.Value.Type);
                        clear_points();

                        // addTexture pushes no positions itself, so the exterior points are
                        // re-sent before it runs. The explicit cast needs every surface of the
                        // group to be a GeomSurface.
                        if (((GeomSurface) kvp.Value).HasTextureWithCoords() && _load_texture)
                        {
                            for (int i = 0; i < pos; i++)
                                addNewPoint(vertices[i*3], vertices[i*3 + 1], vertices[i*3 + 2]);
                            //texture
                            addTexture(kvp.Value as GeomSurface);
                        }
                        //diffuse color
                        addDiffuseColor(kvp.Value as GeomSurface);
                        addDictionary(0, "Standard attribute".ToCharArray());
                        addDictionaryEntry("PolygonID", kvp.Value.Id);
                        if (kvp.Value.Exterior.ID != null)
                            addDictionaryEntry("LinearRingID", kvp.Value.Exterior.ID);
                    }
                    else
                    {
                        // Surfaces that cannot be found as faces are written as separate
                        // triangles, which also get their own layer through CreateFace.
                        CreateFaceTriangulated(kvp.Value as GeomSurface, kvp.Value.Type);
                    }
                    index++;
                    // Clears the face handle after each surface, before the next lookup.
                    clearFacePointer();
                    _logFile.OnEndSurface();
                    // Steps the process progress once per surface, whether it was found or
                    // triangulated.
                    if (ProcessProgressUpdate != null)
                        ProcessProgressUpdate.Invoke(this, new EventArgs<int>(-1));
                }
            }

            _logFile.OnEndBuilding();

            // Steps overall progress once per building, including buildings whose
            // createNewBuilding status was not positive.
            if (OverallProgressUpdate != null)
                OverallProgressUpdate.Invoke(this, new EventArgs<int>(-1));
        }

        /// <summary>
        /// Applies a texture to a single triangle face. uv.Length counts every element, so a 3×2
        /// array has 6 and gives nv = 6/2 = 3 rows. Empty arrays and arrays with more than six
        /// elements are rejected. Status codes are handled the same way as in addTexture.
        /// </summary>
        private void addTextureTriangulated(String TextureFileName, string ID, float[,] uv)
        {
            if (String.IsNullOrEmpty(TextureFileName) || !_load_texture)
                return;
            if (uv.Length <= 0 || uv.Length > 6)
                return;
            if(!File.Exists(_workingDirectoryPath + "\\" + TextureFileName))
            {
                _logFile.WriteLine(Resources.strTexture + ": " + TextureFileName + " " + Resources.strNotFound);
                return;
            }
            var status = createNewTexture(
                (_workingDirectoryPath + "\\" + TextureFileName).ToCharArray(),
                uv.Length/2,
                uv,
                stringEncode(ID).ToCharArray());
            switch (status)
            {
                case -1:
                case 0:
                    break;
                case -2:
                    _logFile.WriteLine(Resources.strFailedCreateMaterial + ": " + ID);
                    break;
                case -3:
                    _logFile.WriteLine(Resources.strTexture + ": " + TextureFileName + " " + Resources.strNotFound);
                    break;
            }
        }

        /// <summary>
        /// Sends the surface's diffuse RGB and alpha as the face colour when a material exists and
        /// colour loading is on. The id joins three zero-padded channels, so red 255, green 10 and
        /// blue 0 give "255010000". Alpha is not part of the id.
        /// </summary>
        private void addDiffuseColor(GeomSurface geomSurface)
        {
            if (geomSurface.Material == null || !_load_diffusecolor)
                return;
            string id = geomSurface.Material.Diffuse.Red.ToString("D3") +
                        geomSurface.Material.Diffuse.Green.ToString("D3") +
                        geomSurface.Material.Diffuse.Blue.ToString("D3");
            createDiffuseColor((char)geomSurface.Material.Diffuse.Red,
                               (char)geomSurface.Material.Diffuse.Green,
                               (char)geomSurface.Material.Diffuse.Blue,
                               (char)geomSurface.Material.Alpha,
                               id.ToCharArray());
        }

        /// <summary>
        /// A null or empty string becomes "". Anything else is HTML-encoded, so "A&amp;B" becomes
        /// "A&amp;amp;B".
        /// </summary>
        private static string stringEncode(string str)
        {
            if(String.IsNullOrEmpty(str))
                return "";
            return HttpUtility.HtmlEncode(str);
        }

        /// <summary>
        /// Skips pairs whose key or value is null or empty. Both sides are HTML-encoded before the
        /// native call.
        /// </summary>
        private static void addDictionaryEntry(string key, string value)
        {
            if(String.IsNullOrEmpty(key) || String.IsNullOrEmpty(value))
                return;
            addDictEntry(stringEncode(key).ToCharArray(),stringEncode(value).ToCharArray());
        }

        /// <summary>
        /// Writes the buffered semantic attributes of the building with this ID. Each category
        /// becomes one target-1 dictionary, holding its encoded key and value pairs. The buffer
        /// entry is then removed, so a second group with the same ID gets no attributes.
        /// </summary>
        private void addGroupSemantic(string ID)
        {

            Dictionary<string, Dictionary<string, string>> entries;

            // Groups without buffered metadata get no semantic dictionaries.
            if ((entries = _semanticbuffer.GetEntry(ID)) == null)
                return;

            foreach (KeyValuePair<string, Dictionary<string,string>> dict in entries)
            {
                // The category name is passed without encoding, unlike the entries written through
                // addDictionaryEntry.
                addDictionary(1,dict.Key.ToCharArray());
                foreach (KeyValuePair<string, string> kvp in dict.Value)
                {
                    addDictionaryEntry(kvp.Key,kvp.Value);
                }
            }
            _semanticbuffer.RemoveEntry(ID);
        }

        #endregion

        #region method implementation

        /// <summary>
        /// Handles one batch of groups. It resets progress, lets each group prepare itself, and
        /// removes the groups that fail from the caller's list. If no offset exists yet, it
        /// computes one from the rest. It then writes every remaining group with addBuilding. A
        /// thread abort during writing releases native state and is rethrown.
        /// </summary>
        public void OnNewGroup(List<GeomGroup> groups)
        {
            if (ProcessProgressUpdate != null)
                ProcessProgressUpdate.Invoke(this, new EventArgs<int>(0));

            if (OverallProgressUpdate != null)
                OverallProgressUpdate.Invoke(this, new EventArgs<int>(0));

            List<GeomGroup> preparationErrorsGeomGroups = null;
            foreach (GeomGroup group in groups)
            {
                // The writer passes itself as the surface preparatory along with the null problem
                // receiver.
                if (!group.PrepareForSKPInsert(m_ProblemReceiver, this))
                {
                    if (preparationErrorsGeomGroups == null)
                        preparationErrorsGeomGroups = new List<GeomGroup>();
                    preparationErrorsGeomGroups.Add(group);
                }
            }
            //Prüfen, ob in der Liste groupWithSpecialProblems gemeldet wurden
            if (preparationErrorsGeomGroups != null)
            {
                // Removal happens after the loop above, because removing from a list while
                // enumerating it with foreach throws an InvalidOperationException.
                foreach (GeomGroup preparationErrorsGeomGroup in preparationErrorsGeomGroups)
                {
                    groups.Remove(preparationErrorsGeomGroup);
                }
            }
            // Only the first batch after construction, or after an empty one, sets the origin.
            // Later batches reuse it, so all buildings share one offset.
            if (minX == decimal.MaxValue)
            {
                addOffset(groups);
            }
            try
            {
                if (OverallProgressUpdate != null)
                    OverallProgressUpdate.Invoke(this, new EventArgs<int>(groups.Count));

                foreach (GeomGroup group in groups)
                {
                    addBuilding(group);
                }

                if (StatusUpdate != null)
                    StatusUpdate.Invoke(this, new EventArgs<String>(Resources.strStatusParsing));
            }
            catch (System.Threading.ThreadAbortException)
            {
                // Releases native state before the abort continues up the stack.
                clean();
                throw;
            }
        }

        public void OnNewImplicitGeometry(Dictionary<IPrototype, List<GeomImplicitInstance>> dicImplicites)
        {
            if (System.Diagnostics.Debugger.IsAttached)
                System.Diagnostics.Debugger.Break();
            throw new NotImplementedException();
        }

        /// <summary>
        /// Pushes one vertex. The offset is subtracted in decimal, and the result is cast and
        /// scaled. With X 1000.5, minX 1000 and inch output, this gives 0.5 × 39.3700787 ≈ 19.685.
        /// </summary>
        private void AddVertex(IVertex vertex)
        {
            addNewPoint(
                (double)(vertex.X - minX) * _factor,
                (double)(vertex.Y - minY) * _factor,
                (double)(vertex.Z - minZ) * _factor);
        }

        /// <summary>
        /// Widens the terrain bounding box in X and Y. OnTerrainTexture later uses the box to place
        /// the terrain image, and Z is not tracked.
        /// </summary>
        private void EdgePoints(IVertex vertex)
        {
            if (vertex.X < tin_x_min)
                tin_x_min = vertex.X;
            if (vertex.X > tin_x_max)
                tin_x_max = vertex.X;
            if (vertex.Y < tin_y_min)
                tin_y_min = vertex.Y;
            if (vertex.Y > tin_y_max)
                tin_y_max = vertex.Y;
        }

        /// <summary>
        /// Writes each relief triangle as its own face on layer 4, in a group with a fixed name. If
        /// no offset exists yet, the first vertex of the first triangle becomes the origin and is
        /// written like addOffset does. Only triangles whose face creation returns 0 widen the
        /// bounding box and count as created. _reliefFeature is then set, which enables
        /// OnTerrainTexture.
        /// </summary>
        public void OnAddTIN(GeomTinPart tin)
        {
            if (tin == null ||!_load_reliefFeature)
                return;
            uint counter = 0;

            if (StatusUpdate != null)
                StatusUpdate.Invoke(this, new EventArgs<String>(Resources.strStatusCreateReliefFeature));

            // This test needs all three minima to be unset, whereas OnNewGroup looks at minX
            // alone.
            if (minX == decimal.MaxValue && minY == decimal.MaxValue && minZ == decimal.MaxValue)
            {
                minX = tin[0].v1.X;
                minY = tin[0].v1.Y;
                minZ = tin[0].v1.Z;

                addDictionary(2, "Attribute".ToCharArray());
                addDictEntry("Offset_X".ToCharArray(), ((double) minX).ToString().ToCharArray());
                addDictEntry("Offset_Y".ToCharArray(), ((double) minY).ToString().ToCharArray());
                addDictEntry("Offset_Z".ToCharArray(), ((double) minZ).ToString().ToCharArray());
                if (!_convertToInch)
                    addDictEntry("import".ToCharArray(), "true".ToCharArray());

                _logFile.WriteStripline();
                _logFile.WriteLine("Offset X: " + (double) minX);
                _logFile.WriteLine("Offset Y: " + (double) minY);
                _logFile.WriteLine("Offset Z: " + (double) minZ);
                _logFile.WriteStripline();
            }
            // The bounds are seeded from the first vertex, so EdgePoints only needs to widen them.
            tin_x_max = tin[0].v1.X;
            tin_x_min = tin[0].v1.X;
            tin_y_max = tin[0].v1.Y;
            tin_y_min = tin[0].v1.Y;
            createNewGroup("ReliefFeature".ToCharArray());

            if (ProcessProgressUpdate != null)
            {
                ProcessProgressUpdate.Invoke(this, new EventArgs<int>(0));
                ProcessProgressUpdate.Invoke(this, new EventArgs<int>(tin.Count));
            }
            foreach (ITriangle triangle in tin)
            {
                // Each triangle starts a new point sequence of exactly three points.
                clear_points();

                AddVertex(triangle.v1);
                AddVertex(triangle.v2);
                AddVertex(triangle.v3);

                // Uses the ReliefFeature layer, 4, as in CreateFace.
                if (CreateFace("ReliefFeature") == 0)
                {
                    counter++;
                    EdgePoints(triangle.v1);
                    EdgePoints(triangle.v2);
                    EdgePoints(triangle.v3);
                }
                if (ProcessProgressUpdate != null)
                    ProcessProgressUpdate.Invoke(this, new EventArgs<int>(-1));
            }

            // Set even when no triangle succeeded, so a later terrain texture is still applied to
            // the seeded bounds.
            _reliefFeature = true;

            if (StatusUpdate != null)
                StatusUpdate.Invoke(this, new EventArgs<String>(Resources.strStatusParsing));

            _logFile.WriteStripline();
            // Logs created triangles against the total, for example 98 of 100.
            _logFile.WriteLine(Resources.strReliefFeature + ": " + counter + " " + Resources.strFrom + " " + tin.Count + " " + Resources.strTrianglesSuccCreated);
            _logFile.WriteStripline();
        }

        public void OnNewGroupSemantic(String groupID, ISemantic semantic) { 
        }
        
        #endregion
        #endregion

        #region IImplicitGeometryPool Members

        /// <summary>
        /// Registers a prototype group under its identifier and returns a lightweight prototype
        /// that carries the identifier. Dictionary.Add throws an ArgumentException if the
        /// identifier is already registered.
        /// </summary>
        public IPrototype AddImplicitGeometryPrototype(String identifier, String descr, IAbstractGeomGroup prototype, Double[][] defaultTransform, bool bDoTriangleOptimize)
        {
            m_dicImplicitGeometries.Add(identifier.ToString(), prototype);
            return new ITempPrototype(identifier);
        }

        public GeomGroup GetGeometryPrototypeFromLibraryObject(String path, String mimeType, String libraryObject)
        {
            return null;
        }

        #endregion

        #region IImplicitPrototypGetter Members

        /// <summary>
        /// Returns a new ITempPrototype on every successful lookup rather than a stored instance.
        /// </summary>
        public bool TryGetImplicitGeometryPrototype(String identifier, out IPrototype prototype)
        {
            IAbstractGeomGroup value;
            if (m_dicImplicitGeometries.TryGetValue(identifier, out value))
            {
                prototype = new ITempPrototype(identifier.ToString());
                return true;
            }
            prototype = null;
            return false;
        }

        public bool ContainsGeometryPrototype(String identifier)
        {
            return m_dicImplicitGeometries.ContainsKey(identifier);
        }

        public bool TransformImplicitGeometriesToExplicit
        {
            get { return true; }
        }

        /// <summary>
        /// Looks up the registered group by prototype.Id and delegates to
        /// AbstractGeomGroup.TransformFromPrototype. An unregistered Id throws a
        /// KeyNotFoundException from the dictionary indexer.
        /// </summary>
        public GeomGroup TransformFromPrototype(IPrototype prototype,
                                                decimal[]
                                                    transformationMatrix,
                                                IVertex referencePoint,
                                                String newId, Int32 lod,
                                                BuildingSetCommon set)
        {
            IAbstractGeomGroup group = m_dicImplicitGeometries[prototype.Id];
            var geomGroup= AbstractGeomGroup.TransformFromPrototype(group,
                                                                            transformationMatrix, referencePoint,
                                                                            newId, lod, set);
			return geomGroup;
        }

        /// <summary>
        /// The explicit copy keeps the set and LOD of the registered prototype group.
        /// </summary>
        public GeomGroup TransformFromPrototype(IPrototype prototype, decimal[] transformationMatrix, IVertex referencePoint, String newId)
        {
            // The stored prototype must be a GeomGroup for this cast to succeed and for its Lod
            // and Set to be read.
            GeomGroup group = (GeomGroup)m_dicImplicitGeometries[prototype.Id];
            return TransformFromPrototype(prototype, transformationMatrix, referencePoint, newId, group.Lod, group.Set);
        }

        public GeomGroup TransformFromPrototype(IPrototype prototype, GeneralMatrix transformationMatrix, IVertex referencePoint,
                                                String newId, Int32 lod, BuildingSetCommon set)
        {
            return null;
        }

        public void OnUpdateTexture(String surfaceID, String strTexturePath, IDictionary<String, IList<IVertexTextureCoordinate>> textureCoords) { }

        public void OnUpdateMaterial(string surfaceID, MELLAZO.LorvaTo.Domain.Data.Material material) { }

        #endregion

        #region I3DDataReceiver Members

        /// <summary>
        /// Applies the terrain image only after OnAddTIN has written relief and only when texture
        /// loading is on. The image is placed on the relief bounding box, offset and scaled. For
        /// example, tin_x_min 500 with minX 480 in metres gives 20.
        /// </summary>
        public void OnTerrainTexture(string strTexturePath, WorldFile worldFile, bool preferDiscWorldFile)
        {
            if (_reliefFeature && _load_texture)
            {
                if (StatusUpdate != null)
                    StatusUpdate.Invoke(this, new EventArgs<String>(Resources.strStatusAddTerrainTexture));

                createTinTexture(
                        (_workingDirectoryPath + "\\" +
                         strTexturePath).ToCharArray(),
                        (double)(tin_x_min - minX) * _factor,
                        (double)(tin_x_max - minX) * _factor,
                        (double)(tin_y_min - minY) * _factor,
                        (double)(tin_y_max - minY) * _factor);
            }

            // The parsing status is raised whether or not a texture was applied.
            if (StatusUpdate != null)
                StatusUpdate.Invoke(this, new EventArgs<String>(Resources.strStatusParsing));
        }

        public void OnTerrainTexture(String strTexturePath, WorldFile worldFile)
        {
            OnTerrainTexture(strTexturePath, worldFile, false);
        }

        /// <summary>
        /// Forwards each image path, world file and disc-preference triple to OnTerrainTexture in
        /// list order.
        /// </summary>
        public void OnTerrainTextures(
            List<Triple<string, WorldFile, bool>> Texture_WorldFile_PreferDisc)
        {
            foreach (var triple in Texture_WorldFile_PreferDisc)
            {
                OnTerrainTexture(triple.value1, triple.value2, triple.value3);
            }
        }

        #endregion

        /// <summary>
        /// The triangulator is disposed once and then set to null, so a repeated Dispose skips it.
        /// clean runs on every call.
        /// </summary>
        public void Dispose()
        {
            if (_triangulator != null)
            {
                _triangulator.Dispose();
                _triangulator = null;
            }
            clean();
        }
        #region NotImplementedI3DDataReceiver members
        /// <summary>
        /// Set to true by EndCollectMetadata.
        /// </summary>
        public bool Modus { get; set; }

        public int ImportedColumns { get; private set; }

        public int ImportedRows { get; private set; }

        public void SetNamespaces(Dictionary<string, string> dic) { }

        /// <summary>
        /// Creates a new semantic buffer on every call, which discards anything buffered before.
        /// </summary>
        public void BeginCollectMetadata()
        {
            if (StatusUpdate != null)
                StatusUpdate.Invoke(this, new EventArgs<String>(Resources.strStatusCollectingMetadata));
            _semanticbuffer = new SemanticBuffer(_logFile);
        }

        /// <summary>
        /// Marks the end of metadata collection by setting Modus, then switches the status back to
        /// parsing.
        /// </summary>
        public void EndCollectMetadata()
        {
            Modus = true;
            if (StatusUpdate != null)
                StatusUpdate.Invoke(this, new EventArgs<String>(Resources.strStatusParsing));
        }

        public void OnClass() { }

        public void OnName() { }

        public void OnDescription() { }

        public void FlushAll()    {  }

        public void setExternValueType(string name, SemanticValueType type, SemanticMetadataCategory category) { }

        public void OnFunction() { }

        public void OnUsage() { }

        public void OnYearOfConstruction() { }

        public void OnYearOfDemolition() { }

        public void OnRoofType() { }

        public void OnMeasuredHeight() { }

        public void OnStoreysAboveGround() { }

        public void OnStoreysBelowGround() { }

        public void OnAdress() { }

        public void OnStringAttribute(string attributeName) { }

        public void OnIntAttribute(string attributeName) { }

        public void OnDoubleAttribute(string attributeName) { }

        public void OnDateAttribute(string attributeName) { }

        public void OnUriAttribute(string attributeName) { }

        public void OnCreationDate() { }

        public void OnTerminationDate() { }

        public void onExternMetadata(string name, string description) { }

        public void BeginCollectBuildingAttributes() { }

        public void EndCollectBuildingAttributes() { }

        public void FlushBuildings(IEnumerable<Building> buildings) { }

        public void RemoveBuilding(string buildingID) { }

        public void BeginNewRow(IVertex refPoint) { }


        #endregion 

        #region NotImplementedIMetaDataReceiver members

        /// <summary>
        /// Opens the buffer entry for one building. Later attribute calls are added to it until
        /// EndCurrentRow.
        /// </summary>
        public void BeginNewRow(string strBuildingId)
        {
            _semanticbuffer.BeginNewBuilding(strBuildingId);
        }

        public void EndCurrentRow()
        {
            _semanticbuffer.EndCurrentBuilding();
        }

        /// <summary>
        /// Standard-category values from external metadata, keyed by their given name.
        /// </summary>
        public void onExternValue(string name, string value)
        {
            _semanticbuffer.AddEntry(SemanticAttributeNameCategories.Standard, name, value);
        }

        /// <summary>
        /// Named building properties go into the Standard category under fixed keys such as "class"
        /// and "name". addGroupSemantic writes them out per category.
        /// </summary>
        public void OnClass(string strClass)
        {
            _semanticbuffer.AddEntry(SemanticAttributeNameCategories.Standard, "class", strClass);
        }

        public void OnName(string strName)
        {
            _semanticbuffer.AddEntry(SemanticAttributeNameCategories.Standard, "name", strName);
        }

        public void OnDescription(string strDescription)
        {
            _semanticbuffer.AddEntry(SemanticAttributeNameCategories.Standard, "description", strDescription);
        }

        public void OnFunction(string strFunction)
        {
            _semanticbuffer.AddEntry(SemanticAttributeNameCategories.Standard, "function", strFunction);
        }

        public void OnUsage(string strUsage)
        {
            _semanticbuffer.AddEntry(SemanticAttributeNameCategories.Standard, "usage", strUsage);
        }

        public void OnYearOfConstruction(string strYearOfConstruction)
        {
            _semanticbuffer.AddEntry(SemanticAttributeNameCategories.Standard, "yearOfConstruction", strYearOfConstruction);
        }

        public void OnYearOfDemolition(string strYearOfDemolition)
        {
            _semanticbuffer.AddEntry(SemanticAttributeNameCategories.Standard, "yearOfDemolition", strYearOfDemolition);
        }

        public void OnRoofType(string strRoof)
        {
            _semanticbuffer.AddEntry(SemanticAttributeNameCategories.Standard, "roofType", strRoof);
        }

        public void OnMeasuredHeight(string strHeight)
        {
            _semanticbuffer.AddEntry(SemanticAttributeNameCategories.Standard, "measuredHeight", strHeight);
        }

        public void OnStoreysAboveGround(string strStoreysAboveGround)
        {
            _semanticbuffer.AddEntry(SemanticAttributeNameCategories.Standard, "storeysAboveGround", strStoreysAboveGround);
        }

        public void OnStoreysBelowGround(string strStoreysBelowGround)
        {
            _semanticbuffer.AddEntry(SemanticAttributeNameCategories.Standard, "storeysBelowGround", strStoreysBelowGround);
        }

        public void OnAdress(string xml)
        {
        }

        /// <summary>
        /// Generic attributes keep their own names. All typed attributes arrive and are stored as
        /// strings.
        /// </summary>
        public void OnStringAttribute(string attributeName, string stringAttribute)
        {
            _semanticbuffer.AddEntry(SemanticAttributeNameCategories.Generic, attributeName, stringAttribute);
        }

        public void OnIntAttribute(string attributeName, string intAttribute)
        {
            _semanticbuffer.AddEntry(SemanticAttributeNameCategories.Generic, attributeName, intAttribute);
        }

        public void OnDoubleAttribute(string attributeName, string doubleAttribute)
        {
            _semanticbuffer.AddEntry(SemanticAttributeNameCategories.Generic, attributeName, doubleAttribute);
        }

        public void OnDateAttribute(string attributeName, string dateAttribute)
        {
            _semanticbuffer.AddEntry(SemanticAttributeNameCategories.Generic, attributeName, dateAttribute);
        }

        public void OnUriAttribute(string attributeName, string uriAttribute)
        {
            _semanticbuffer.AddEntry(SemanticAttributeNameCategories.Generic, attributeName, uriAttribute);
        }

        public void OnCreationDate(string strCreationDaten)
        {
            _semanticbuffer.AddEntry(SemanticAttributeNameCategories.Standard, "creationDate", strCreationDaten);
        }

        public void OnTerminationDate(string strTerminationDaten)
        {
            _semanticbuffer.AddEntry(SemanticAttributeNameCategories.Standard, "terminationDate", strTerminationDaten);
        }

        #endregion
    }
}
