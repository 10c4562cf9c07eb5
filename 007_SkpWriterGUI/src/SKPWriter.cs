/*
 * Receives imported city-model geometry, terrain and building attributes through the importer's
 * callback interfaces and turns them into a SketchUp model through a native adapter DLL. The
 * constructor creates the native file. The first OnNewGroup computes a global minimum X/Y/Z offset
 * that every vertex written afterwards is shifted by. Each surface is first sent as one planar
 * face with holes, texture, colour and attribute dictionaries. When the native side rejects that
 * face, the surface is tessellated and each triangle is written as its own face. Attribute values
 * arrive earlier through the metadata callbacks into a semantic buffer and are attached when their
 * group is written. OnEndModel saves the file, while OnCancelRequest and Dispose call clean().
 */
using MELLAZO.LorvaTo.Import;
using MelnoNo.Shared;
using System.Runtime.InteropServices;
using System;
using MELLAZO.LorvaTo.Interfaces.Import;
using System.Collections.Generic;
using MELLAZO.LorvaTo.Domain.Administration;
using MELLAZO.LorvaTo.Interfaces;
using MELLAZO.LorvaTo.Import.GeometryClasses;
using MELLAZO.Triangulation;

using IVertex = MelnoNo.Shared.Common_Interfaces.IVertex;
using IVertexTextureCoordinate = MelnoNo.Shared.Common_Interfaces.IVertexTextureCoordinate;
using MELLAZO.LorvaTo.Domain.Data;
using MelnoNo.Shared.Semantic;


namespace SkpWriterGUI
{
	public class SKPWriter : I3DDataReceiver, IDisposable, IImplicitGeometryPool, IImplicitPrototypGetter, ISurfacePreparatory, IMetaDataReceiver
	{
		#region Class attributes
		/// <summary>
		/// Set by OnAddTIN once a relief has been written; OnTerrainTexture applies a terrain
		/// texture only while this is true.
		/// </summary>
		private bool _reliefFeature = false;
		private readonly bool _load_texture;
		private readonly bool _load_diffusecolor;
		private readonly bool _load_reliefFeature;

		private readonly int fileVersion;
		/// <summary>
		/// minX, minY and minZ hold decimal.MaxValue until the first OnNewGroup computes them. The
		/// value acts as a "not computed yet" marker, and every later vertex is written relative to
		/// these minimums.
		/// </summary>
		private decimal minX;
		private decimal minY;
		private decimal minZ;
		private readonly String skpFilename;
		private string _workingDirectoryPath;

		#region bounding box of the triangulated irregular network
		/// <summary>
		/// Filled by OnAddTIN only from triangles that became faces, in source coordinates before
		/// the offset; OnTerrainTexture subtracts minX/minY when passing them on.
		/// </summary>
		private decimal tin_x_min;			// Tin X Min
		private decimal tin_x_max;			// Tin X Max
		private decimal tin_y_min;			// Tin Y Min
		private decimal tin_y_max;			// Tin Y Max
		#endregion
		#region variablen that inizialice the inner ring
		/// <summary>
		/// Per group: the Newell normal and exterior ring of every surface, used by ringCompare to
		/// drop interior rings that duplicate an exterior of the same group; cleared after each
		/// group.
		/// </summary>
		private IList<KeyValuePair<IVertex, Ring>> _exterior;
		/// <summary>
		/// Per-axis tolerance (0.005) used by ringCompare both for comparing normals and for
		/// matching vertices.
		/// </summary>
		private readonly decimal cmp_abweichung;
		#endregion
		private MELLAZO.Triangulation.Triangulator _triangulator = null;
		/// <summary>
		/// Surface currently being tessellated, read by OnTriangulatorAddTextureCoodinates while
		/// EndPolygon runs; null otherwise.
		/// </summary>
		private GeomSurface _curTriangulatedSurface;

		/// <summary>
		/// Prototype geometries keyed by identifier, filled by AddImplicitGeometryPrototype and
		/// read when instances are turned into explicit groups.
		/// </summary>
		private readonly Dictionary<String, IAbstractGeomGroup> m_dicImplicitGeometries;
		
		private IProblemReceiver m_ProblemReceiver;

		/// <summary>
		/// GLU winding-rule value passed to EndPolygon, so only regions with a positive winding
		/// number are filled.
		/// </summary>
		private const int GLU_TESS_WINDING_POSITIVE = 100132;

		#endregion
		#region fields
		private SKPWriterGUI skpgui = null;
		private SemanticBuffer _semanticbuffer = null;
		private LogFile _logFile;
		#endregion
		#region simpleSKpAdapter function imports
		/// <summary>
		/// Native adapter entry points; char arrays are marshalled as ANSI. Callers here always
		/// follow the pattern clear_points, addNewPoint per vertex, then createNewFace or
		/// addInnerLoop, so the points buffered since the last clear_points make up the face or
		/// loop.
		/// </summary>
		[DllImport("SkpAdapter.dll", CharSet = CharSet.Ansi)]
		extern static int createNewFile();

		[DllImport("SkpAdapter.dll", CharSet = CharSet.Ansi)]
		extern static void saveFile(Char[] filename, int version);

		[DllImport("SkpAdapter.dll", CharSet = CharSet.Ansi)]
		static extern void clean();

		[DllImport("SkpAdapter.dll", CharSet = CharSet.Ansi)]
		static extern void clear_points();

		[DllImport("SkpAdapter.dll", CharSet = CharSet.Ansi)]
		extern static void createNewGroup(Char[] id);

		[DllImport("SkpAdapter.dll", CharSet = CharSet.Ansi)]
		extern static int createNewFace(int layer);

		[DllImport("SkpAdapter.dll", CharSet = CharSet.Ansi)]
		extern static void addInnerLoop();

		[DllImport("SkpAdapter.dll", CharSet = CharSet.Ansi)]
		extern static void addNewPoint(double x, double y, double z);

		[DllImport("SkpAdapter.dll", CharSet = CharSet.Ansi)]
		extern static void createTinTexture(Char[] file, double x_min, double x_max, double y_min, double y_max);

		[DllImport("SkpAdapter.dll", CharSet = CharSet.Ansi)]
		extern static int createNewTexture(Char[] file, int nv, float[,] uv, Char[] id);

		[DllImport("SkpAdapter.dll", CharSet = CharSet.Ansi)]
		extern static void createDiffuseColor(char red, char green, char blue, char alpha, Char[] id);

		[DllImport("SkpAdapter.dll", CharSet = CharSet.Ansi)]
		extern static bool addDictionary(int target, Char[] category);

		[DllImport("SkpAdapter.dll", CharSet = CharSet.Ansi)]
		extern static bool addDictEntry(Char[] left_entry, Char[] right_entry);
		#endregion

		/// <summary>
		/// Scale multiplier applied after subtracting the offset in AddVertex and when feeding the
		/// triangulator; at 1 the coordinates keep their source units.
		/// </summary>
		private int factor = 1;

		#region constructor
		/// <summary>
		/// The result of createNewFile is handed back through status; OnEndModel later saves under
		/// filename with fileVersion. The triangulator's texture callback is wired here so that
		/// split vertices can get texture coordinates.
		/// </summary>
		public SKPWriter(string filename, int fileVersion, SKPWriterGUI skpgui, LogFile logFile, bool load_texture, bool load_diffusecolor, bool load_refiefFeature, ref int status)
		{
			_load_texture = load_texture;
			_load_diffusecolor = load_diffusecolor;
			_load_reliefFeature = load_refiefFeature;
			this.fileVersion = fileVersion;
			this.skpgui = skpgui;
			this._logFile = logFile;
			skpFilename = filename;
			_triangulator = new MELLAZO.Triangulation.Triangulator();
			_triangulator.AddTextureCoodinatesCallback = OnTriangulatorAddTextureCoodinates;
			m_ProblemReceiver = new MELLAZO.LorvaTo.NullProblemReceiver();
			m_dicImplicitGeometries = new Dictionary<string, IAbstractGeomGroup>();
			_exterior = new List<KeyValuePair<IVertex, Ring>>();
			cmp_abweichung = 0.005m;
			minX = minY = minZ = decimal.MaxValue;
			status = createNewFile();
		}
		#endregion

		#region MELLAZO.LorvaTo.Interfaces.Import.I3DDataReceiver Member

		public IMetaDataReceiver MetaDataReceiver
		{
			get { return this; }
		}
		/// <summary>
		/// Only the working directory is kept; it is the base folder for texture paths. Easting and
		/// CullMode always report Z and Back regardless of the arguments.
		/// </summary>
		public void OnStartNewModel(string workingDirectoryPath, MelnoNo.Shared.CoordinateSystemAxis eastingCoordinate, MelnoNo.Shared.CullMode cullMode)
		{
			_workingDirectoryPath = workingDirectoryPath;
		}

		/// <summary>
		/// Delegates with the same fixed axis and cull mode that the Easting and CullMode
		/// properties report.
		/// </summary>
		public void OnStartNewModel(string workingDirectoryPath)
		{
			this.OnStartNewModel(workingDirectoryPath, CoordinateSystemAxis.Z, CullMode.Back);
		}

		/// <summary>
		/// Writes the native model to skpFilename in the version chosen at construction.
		/// </summary>
		public void OnEndModel()
		{
			saveFile(skpFilename.ToCharArray(), fileVersion);
		}

		/// <summary>
		/// Discards the native model state, so nothing is saved for this run.
		/// </summary>
		public void OnCancelRequest()
		{
			clean();
		}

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

		public MelnoNo.Shared.Common_Interfaces.ITriangulator Triangulator
		{
			get { return null; }
		}

        public GeoReference GeoReference
        {
            get { return null; }
        }

		#region I3DDataReceiver Member

		public string WorkingDirectoryPath
		{
			get;
			set;
		}

		#endregion

		public CoordinateSystemAxis Easting
		{
			get { return MelnoNo.Shared.CoordinateSystemAxis.Z; }
		}

		public CullMode CullMode
		{
			get { return MelnoNo.Shared.CullMode.Back; }
		}

		public log4net.ILog log
		{
			get { return null; }
		}

		public GeomSurface CurTriangulatedSurface
		{
			get;
			set;
		}

		public void OnErrorOccured(string errorDescription, Exception e)
		{
		}

		public void OnWarningOccured(Warning warning)
		{
		}

        public void OnWarningOccured(MELLAZO.LorvaTo.Import.ProblemType type, MELLAZO.LorvaTo.Import.MAPWarningType subtype, List<KeyValuePair<string, string>> details)
        {
        }

        public void OnWarningOccured(MELLAZO.LorvaTo.Import.ProblemType type, MELLAZO.LorvaTo.Import.MAPWarningType subtype, KeyValuePair<string, string> detail)
        {
        }

		#endregion
        #region Functions that read the scene and adding elements to SketchUp
        public void OnAddGeoReference(GeoReference geoReference)
        {
        }

		public void OnAddChangeTerrainTextureResolution(float newResolution)
		{
		}
		/// <summary>
		/// Scans every exterior vertex of the given groups to lower minX/minY/minZ. It then stores
		/// the result as Offset_X/Y/Z in an "Attribute" dictionary, so the model can be shifted
		/// back. For example, vertices at X 1003.2 and 1001.5 give Offset_X 1001.5. If no vertex is
		/// seen, the minimums stay at decimal.MaxValue and OnNewGroup will call this again.
		/// </summary>
		private void addOffset(IEnumerable<MELLAZO.LorvaTo.Import.GeometryClasses.GeomGroup> groups)
		{
			foreach (MELLAZO.LorvaTo.Import.GeometryClasses.GeomGroup group in groups)
			{
				foreach (KeyValuePair<string, MELLAZO.LorvaTo.Import.GeometryClasses.IUnpreparedSurface> surface in group.Surfaces)
				{
					foreach (IVertex vertex in surface.Value.Exterior.Vertices)
					{
						minX = Math.Min(minX, vertex.X);
						minY = Math.Min(minY, vertex.Y);
						minZ = Math.Min(minZ, vertex.Z);
					}
				}
			}
			addDictionary(2, "Attribute".ToCharArray());
			addDictEntry("Offset_X".ToCharArray(), ((double)minX).ToString().ToCharArray());
			addDictEntry("Offset_Y".ToCharArray(), ((double)minY).ToString().ToCharArray());
			addDictEntry("Offset_Z".ToCharArray(), ((double)minZ).ToString().ToCharArray());
			addDictEntry("import".ToCharArray(), "true".ToCharArray());
			_logFile.WriteStripline();
			_logFile.WriteLine("Offset X: " + minX);
			_logFile.WriteLine("Offset Y: " + minY);
			_logFile.WriteLine("Offset Z: " + minZ);
			_logFile.WriteStripline();
		}
		/// <summary>
		/// Tries the exterior as one face first. On 0 it adds texture, colour, holes and ID entries
		/// to that face. On -1 it falls back to tessellation. Any other result only closes the
		/// surface in the log.
		/// </summary>
		private void addSurface(MELLAZO.LorvaTo.Import.GeometryClasses.GeomSurface geomSurface, String objectType)
		{
			_logFile.OnBeginnSurface(geomSurface.Id);
			clear_points();
			foreach (IVertex vertex in geomSurface.Exterior.Vertices)
			{
				this.AddVertex(vertex);
			}

			switch (this.CreateFace(objectType))
			{
				// Surface creation succeeded
				case 0:
					_logFile.OnSurfaceSuccessfullyCreated();
					this.addTexture(geomSurface);
					this.addDiffuseColor(geomSurface);
					this.addInnerLoop(geomSurface);

					// Add Dictionary::PolygonID
					addDictionary(0, "Standard attribute".ToCharArray());
					// Skipped by addDictionaryEntry when the ID is null or empty.
					this.addDictionaryEntry("PolygonID", geomSurface.Id);

					// Add Dictionary::LinearRingID
					if (geomSurface.Exterior.ID != null)
					{
						addDictionaryEntry("LinearRingID", geomSurface.Exterior.ID);
					}
					break;
				// Surface creation failed because surface is not planmar
				case -1:
					this.CreateFaceTriangulated(geomSurface, objectType);
					break;
			}
			_logFile.OnEndSurface();
		}
		/// <summary>
		/// Called by the triangulator when it creates a new vertex from existing ones. The texture
		/// coordinate is blended from four source coordinates using the given weights, e.g. weights
		/// 0.5/0.5/0/0 average the first two. The result is appended to the surface's coordinate
		/// list so the new vertex index can find it. Without it, CreateFaceTriangulated's range
		/// check turns texturing off for the surface.
		/// </summary>
		void OnTriangulatorAddTextureCoodinates(int[] index, float[] weight, int newIndex)
		{
			if (this._curTriangulatedSurface.HasTextureWithCoords())
			{
				float x = 0;
				float y = 0;
				for (int i = 0; i < 4; i++)
				{
					x += weight[i] * this._curTriangulatedSurface.Exterior.TextureCoords[index[i]].t1;
					y += weight[i] * this._curTriangulatedSurface.Exterior.TextureCoords[index[i]].t2;
				}
				this._curTriangulatedSurface.Exterior.TextureCoords.Add(new VertexTextureCoordinate(x, y));
			}
		}
		/// <summary>
		/// Tessellates the exterior and every interior ring into triangles and writes each triangle
		/// as its own face. Surfaces with three or fewer exterior vertices are left out entirely.
		/// Coordinates are offset before tessellation, so the triangulator's vertices go straight
		/// to addNewPoint.
		/// </summary>
		private void CreateFaceTriangulated(MELLAZO.LorvaTo.Import.GeometryClasses.GeomSurface geomSurface, String objectType)
		{
			if (geomSurface.Exterior.Vertices.Count <= 3)
			{
				return;
			}
			// Must be set before EndPolygon because the texture-coordinate callback reads it
			// during tessellation.
			_curTriangulatedSurface = geomSurface;
			clear_points();
			_triangulator.BeginPolygon();
			_triangulator.BeginContour();
			foreach (IVertex vertex in geomSurface.Exterior.Vertices)
			{
				_triangulator.AddVertex((double)((vertex.X - minX) * factor), (double)((vertex.Y - minY) * factor), (double)((vertex.Z - minZ) * factor));
			}
			_triangulator.EndContour();

			if (geomSurface.Interiors != null)
			{
				foreach (Ring r in geomSurface.Interiors)
				{
					if (r.Vertices != null)
					{
						_triangulator.BeginContour();
						foreach (IVertex vertex in r.Vertices)
						{
							_triangulator.AddVertex((double)((vertex.X - minX) * factor), (double)((vertex.Y - minY) * factor), (double)((vertex.Z - minZ) * factor));
						}
						_triangulator.EndContour();
					}
				}
			}
			// Rings wound against the exterior cancel its winding number, so holes stay empty
			// under the positive rule.
			_triangulator.EndPolygon(GLU_TESS_WINDING_POSITIVE);

			bool useTexture = geomSurface.HasTextureWithCoords() && _load_texture;
			if (useTexture)
			{
				foreach (int index in _triangulator.Indices)
				{
					// A single out-of-range index leaves all triangles of the surface without
					// texture.
					if (index >= geomSurface.Exterior.TextureCoords.Count) //texturkoordinaten sind kaputt
					{
						useTexture = false;
						break;
					}
				}
			}

			// Holds the three UV pairs of the triangle being assembled; it is reused and
			// overwritten for every triangle.
			float[,] texuv = new float[3, 2];
			int j = 0;
			// j counts 0,1,2 within a triangle; after the third point it is set to -1 so the loop
			// increment restarts it at 0. Each sub-face gets the suffix i / 3, where i is its last
			// index: i = 2 gives "_0" and i = 5 gives "_1".
			for (int i = 0; i < _triangulator.Indices.Length; i++, j++)
			{
				MelnoNo.Shared.Common_Interfaces.IVector3double vector = _triangulator.Vertices[_triangulator.Indices[i]];
				addNewPoint(vector.X, vector.Y, vector.Z);
				if (useTexture)
				{
					texuv[j, 0] = geomSurface.Exterior.TextureCoords[_triangulator.Indices[i]].t1;
					texuv[j, 1] = geomSurface.Exterior.TextureCoords[_triangulator.Indices[i]].t2;
				}
				if (j == 2)
				{
					j = -1;
					switch (CreateFace(objectType))
					{
						case 0:
							_logFile.CreateTriaSurfaceSucceeded();
							if (useTexture)
							{
								addTextureTriangulated(geomSurface.TexturePath, geomSurface.Id + "_" + i / 3, texuv);
							}
							addDiffuseColor(geomSurface, geomSurface.Id + "_" + i / 3);
							addDictionary(0, "Standard attribute".ToCharArray());
							addDictionaryEntry("PolygonID", geomSurface.Id + "_" + i / 3);
							if (geomSurface.Exterior.ID != null)
							{
								addDictionaryEntry("LinearRingID", geomSurface.Exterior.ID + "_" + i / 3);
							}
							break;
						case -1:
							_logFile.CreateTriaSurfaceFailed();
							break;
						default:
							_logFile.CreateTriaSurfaceFailed();
							break;
					}
					// Clears the three points whatever the face result, so the next triangle
					// starts from an empty point list.
					clear_points();
				}

			}
			_curTriangulatedSurface = null;
		}
		/// <summary>
		/// Maps the surface type to the layer number given to createNewFace: Roof 0, Wall 1, Ground
		/// 2, ReliefFeature 4, anything else 3.
		/// </summary>
		private int CreateFace(String objectType)
		{
			int type;
			switch (objectType)
			{
				case "RoofSurface":
					type = 0;
					break;
				case "WallSurface":
					type = 1;
					break;
				case "GroundSurface":
					type = 2;
					break;
				case "ReliefFeature":
					type = 4;
					break;
				default:
					type = 3;
					break;
			}
			return createNewFace(type);
		}
		/// <summary>
		/// Newell's method: the summed cross terms are halved, giving a normal whose length equals
		/// the ring's area. A counter-clockwise unit square in the XY plane yields (0, 0, 1). A
		/// ring wound the other way yields the negated vector.
		/// </summary>
		private GeoVector3 GetNormale(MELLAZO.LorvaTo.Import.GeometryClasses.Ring ring)
		{
			GeoVector3 normale = new GeoVector3(0, 0, 0);
			for (int i = 0, length = ring.Vertices.Count; i < length; i++)
			{
				normale.X += ((ring.Vertices[i].Y - ring.Vertices[(i + 1) % length].Y) * (ring.Vertices[i].Z + ring.Vertices[(i + 1) % length].Z));
				normale.Y += ((ring.Vertices[i].Z - ring.Vertices[(i + 1) % length].Z) * (ring.Vertices[i].X + ring.Vertices[(i + 1) % length].X));
				normale.Z += ((ring.Vertices[i].X - ring.Vertices[(i + 1) % length].X) * (ring.Vertices[i].Y + ring.Vertices[(i + 1) % length].Y));
			}
			normale.X *= 0.5m;
			normale.Y *= 0.5m;
			normale.Z *= 0.5m;
			return normale;
		}
		/// <summary>
		/// True when the interior ring duplicates an exterior of the current group. Its normal or
		/// the negated normal must match that exterior's normal within cmp_abweichung on every
		/// axis. More than half of its vertices must also lie within the tolerance of some exterior
		/// vertex. With four vertices, three matches (0.75) count and two (0.5) do not.
		/// </summary>
		private bool ringCompare(MELLAZO.LorvaTo.Import.GeometryClasses.Ring interior)
		{
			GeoVector3 normaleTest = this.GetNormale(interior);
			GeoVector3 normaleCpy = new GeoVector3(normaleTest * -1m);
			float abweichung;

			foreach (KeyValuePair<IVertex, Ring> pair in this._exterior)
			{
				if (((pair.Key.X - cmp_abweichung <= normaleTest.X) && (pair.Key.X + cmp_abweichung >= normaleTest.X) &&
						(pair.Key.Y - cmp_abweichung <= normaleTest.Y) && (pair.Key.Y + cmp_abweichung >= normaleTest.Y) &&
						(pair.Key.Z - cmp_abweichung <= normaleTest.Z) && (pair.Key.Z + cmp_abweichung >= normaleTest.Z))
						||
						((pair.Key.X - cmp_abweichung <= normaleCpy.X) && (pair.Key.X + cmp_abweichung >= normaleCpy.X) &&
						(pair.Key.Y - cmp_abweichung <= normaleCpy.Y) && (pair.Key.Y + cmp_abweichung >= normaleCpy.Y) &&
						(pair.Key.Z - cmp_abweichung <= normaleCpy.Z) && (pair.Key.Z + cmp_abweichung >= normaleCpy.Z)))
				{

					abweichung = 0;
					foreach (IVertex point in interior.Vertices)
					{
						foreach (IVertex ext_point in pair.Value.Vertices)
						{
							if (((ext_point.X - cmp_abweichung <= point.X) && (ext_point.X + cmp_abweichung >= point.X) &&
								(ext_point.Y - cmp_abweichung <= point.Y) && (ext_point.Y + cmp_abweichung >= point.Y) &&
								(ext_point.Z - cmp_abweichung <= point.Z) && (ext_point.Z + cmp_abweichung >= point.Z)))
							{
								abweichung++;
								break;
							}
						}
					}
					abweichung /= interior.Vertices.Count;
					if (abweichung > 0.5)
					{
						return true;
					}
				}
			}

			return false;
		}
		/// <summary>
		/// Adds each interior ring as a hole on the face just created, skipping rings that
		/// ringCompare finds to duplicate an exterior of the same group. Must run right after a
		/// successful createNewFace.
		/// </summary>
		private void addInnerLoop(MELLAZO.LorvaTo.Import.GeometryClasses.GeomSurface geomsurface)
		{
			if (geomsurface.Interiors == null)
			{
				return;
			}

			foreach (MELLAZO.LorvaTo.Import.GeometryClasses.Ring ring in geomsurface.Interiors)
			{
				if (!this.ringCompare(ring))
				{
					clear_points();
					foreach (IVertex vertex in ring.Vertices)
					{
						this.AddVertex(vertex);
					}
					addInnerLoop();
				}
			}
		}
		/// <summary>
		/// Textures only when texturing is enabled and there is exactly one coordinate per exterior
		/// vertex. The texture file must also exist in the working directory. Results 0 and 1 are
		/// accepted silently, while -1 and -2 are logged.
		/// </summary>
		private void addTexture(MELLAZO.LorvaTo.Import.GeometryClasses.GeomSurface geomSurface)
		{
			if (!geomSurface.HasTextureWithCoords() || !_load_texture)
			{
				return;
			}
			var count = geomSurface.Exterior.TextureCoords.Count;
			if (count != geomSurface.Exterior.Vertices.Count)
			{
				return;
			}

			if (!System.IO.File.Exists(_workingDirectoryPath + "\\" + geomSurface.TexturePath))
			{
				_logFile.WriteLine("Texture file: " + geomSurface.TexturePath + " not found!");
				return;
			}
			float[,] uv = new float[count, 2];
			for (int i = 0; i < count; i++)
			{
				uv[i, 0] = geomSurface.Exterior.TextureCoords[i].t1;
				uv[i, 1] = geomSurface.Exterior.TextureCoords[i].t2;
			}

			switch (createNewTexture((_workingDirectoryPath + "\\" + geomSurface.TexturePath).ToCharArray(), geomSurface.Exterior.TextureCoords.Count, uv, str_convert(geomSurface.Id).ToCharArray()))
			{
				case 0: break;  // Success
				case 1: break;
				case -1:  // Failed to add texture
					_logFile.WriteLine("Failed to add texture: " + geomSurface.TexturePath + " to surface " + geomSurface.Id);
					break;
				case -2: // Failed to create material
					_logFile.WriteLine("Failed to create material for surface: " + geomSurface.Id);
					break;
			}

		}
		/// <summary>
		/// uv.Length counts all elements, so the 3x2 triangle array has Length 6 and passes 3
		/// coordinates. The check allows at most three pairs.
		/// </summary>
		private void addTextureTriangulated(String TextureFileName, String ID, float[,] uv)
		{
			if (string.IsNullOrEmpty(TextureFileName) || !_load_texture)
			{
				return;
			}
			if (uv.Length <= 0 || uv.Length > 6)
			{
				return;
			}

			if (!System.IO.File.Exists(_workingDirectoryPath + "\\" + TextureFileName))
			{
				_logFile.WriteLine("Texture file: " + TextureFileName + " not found!");
				return;
			}
			switch (createNewTexture((_workingDirectoryPath + "\\" + TextureFileName).ToCharArray(), uv.Length / 2, uv, str_convert(ID).ToCharArray()))
			{
				case 0: break;  // Success
				case 1: break;
				case -1:  // Failed to add texture
					_logFile.WriteLine("Failed to add texture: " + TextureFileName + " to triangulated surface " + ID);
					break;
				case -2: // Failed to create material
					_logFile.WriteLine("Failed to create material for triangulated surface: " + ID);
					break;
			}
		}
		/// <summary>
		/// Colour components and alpha are cast to char one by one, and the result is named with
		/// the converted surface ID.
		/// </summary>
		private void addDiffuseColor(MELLAZO.LorvaTo.Import.GeometryClasses.GeomSurface geomSurface)
		{
			if (geomSurface.Material == null || !_load_diffusecolor)
			{
				return;
			}
			createDiffuseColor((char)geomSurface.Material.Diffuse.Red, (char)geomSurface.Material.Diffuse.Green, (char)geomSurface.Material.Diffuse.Blue, (char)geomSurface.Material.Alpha, str_convert(geomSurface.Id).ToCharArray());
		}
		/// <summary>
		/// Same as the overload above but names the colour with the given ID, used for tessellated
		/// sub-faces.
		/// </summary>
		private void addDiffuseColor(MELLAZO.LorvaTo.Import.GeometryClasses.GeomSurface geomSurface, String ID)
		{
			if (geomSurface.Material == null || !_load_diffusecolor)
			{
				return;
			}
			createDiffuseColor((char)geomSurface.Material.Diffuse.Red, (char)geomSurface.Material.Diffuse.Green, (char)geomSurface.Material.Diffuse.Blue, (char)geomSurface.Material.Alpha, str_convert(ID).ToCharArray());
		}
		/// <summary>
		/// Replaces umlauts, ß and the euro sign with ASCII markers before strings go out as ANSI
		/// char arrays. For example, "Büro" becomes "B-/u\-ro".
		/// </summary>
		private static String str_convert(string str)
		{
			str = str.Replace("Ö", "-/O\\-");
			str = str.Replace("ö", "-/o\\-");
			str = str.Replace("Ü", "-/U\\-");
			str = str.Replace("ü", "-/u\\-");
			str = str.Replace("Ä", "-/A\\-");
			str = str.Replace("ä", "-/a\\-");
			str = str.Replace("ß", "-/sz\\-");
			str = str.Replace("€", "-/euro\\-");
			return str;
		}
		/// <summary>
		/// Writes into the dictionary opened by the most recent addDictionary call; entries whose
		/// key or value is null or empty are dropped.
		/// </summary>
		private static void addDictionaryEntry(string key, string value)
		{
			if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(value))
			{
				return;
			}
			addDictEntry(str_convert(key).ToCharArray(), str_convert(value).ToCharArray());
		}
		/// <summary>
		/// Writes every buffered attribute category of the group as its own dictionary (target 1).
		/// The group's entry is then removed, so its attributes are written only once.
		/// BeginCollectMetadata must have run first, since _semanticbuffer starts out null.
		/// </summary>
		private void addGroupSemantic(String ID)
		{
			Dictionary<String, Dictionary<String, String>> dic = this._semanticbuffer.GetEntry(ID);
			if (dic == null)
			{
				return;
			}

			foreach (KeyValuePair<string, Dictionary<string, string>> k in dic)
			{
				addDictionary(1, k.Key.ToCharArray());
				foreach (KeyValuePair<string, string> kv in k.Value)
				{
					addDictionaryEntry(kv.Key, kv.Value);
				}
			}
			this._semanticbuffer.RemoveEntry(ID);
		}
		#endregion
		#region Functions that read and set data of the scene
		/// <summary>
		/// Groups that fail PrepareForSKPInsert are collected first and removed afterwards, because
		/// removing from a List during foreach throws. The caller's list is changed by this. The
		/// offset is computed only on the first call that finds vertices.
		/// </summary>
		public void OnNewGroup(List<MELLAZO.LorvaTo.Import.GeometryClasses.GeomGroup> groups)
		{
			skpgui.mod_upper_pbar(0);
			skpgui.mod_lower_pbar(0);
			List<MELLAZO.LorvaTo.Import.GeometryClasses.GeomGroup> remove = null;
			foreach (var group in groups)
			{
				if (!group.PrepareForSKPInsert(m_ProblemReceiver, this))
				{
					if (remove == null)
					{
						remove = new List<MELLAZO.LorvaTo.Import.GeometryClasses.GeomGroup>();
					}
					remove.Add(group);
				}
			}

			if (remove != null)
			{
				foreach (var group in remove)
				{
					groups.Remove(group);
				}
			}
			if (minX == decimal.MaxValue)
			{
				this.addOffset(groups);
			}

			try
			{

				// The lower bar counts groups and the upper bar counts surfaces of the current
				// group: each is set to 0, then to the total, then stepped with -1.
				skpgui.mod_lower_pbar(groups.Count);
				foreach (MELLAZO.LorvaTo.Import.GeometryClasses.GeomGroup group in groups)
				{
					skpgui.set_infolabel("Create building", 0);
					_logFile.OnBeginnBuilding(group.Id);
					if (!String.IsNullOrEmpty(group.Id))
					{
						skpgui.set_infolabel(", ID: ", 1);
						skpgui.set_infolabel(group.Id, 1);
					}
					skpgui.mod_upper_pbar(0);
					skpgui.mod_upper_pbar(group.Surfaces.Count);
					foreach (KeyValuePair<string, MELLAZO.LorvaTo.Import.GeometryClasses.IUnpreparedSurface> surface in group.Surfaces)
					{
						// All exterior normals of the group are gathered before any surface is
						// written, so every hole can be compared against every exterior of the
						// group.
						this._exterior.Add(new KeyValuePair<IVertex, Ring>(this.GetNormale(surface.Value.Exterior), surface.Value.Exterior));
					}
					// The group is opened before its attributes and surfaces are written.
					createNewGroup(str_convert(group.Id).ToCharArray());
					this.addGroupSemantic(group.Id);
					foreach (KeyValuePair<string, MELLAZO.LorvaTo.Import.GeometryClasses.IUnpreparedSurface> surface in group.Surfaces)
					{
						addSurface((GeomSurface)surface.Value, surface.Value.Type);
						skpgui.mod_upper_pbar(-1);
					}
					_exterior.Clear();
					_logFile.OnEndBuilding();

					skpgui.mod_lower_pbar(-1);
				}
				skpgui.set_infolabel("parsing", 0);
			}
			catch (System.Threading.ThreadAbortException)
			{
				clean();
				throw;
			}
			catch (Exception)
			{
				throw;
			}
		}

		public void OnNewImplicitGeometry(Dictionary<IPrototype, List<MELLAZO.LorvaTo.Import.GeometryClasses.GeomImplicitInstance>> dicImplicites)
		{
			if (System.Diagnostics.Debugger.IsAttached)
			{
				System.Diagnostics.Debugger.Break();
			}
			throw new NotImplementedException();
		}
		/// <summary>
		/// Shifts by the global minimums and scales, e.g. X 1003.25 with minX 1000 becomes 3.25.
		/// </summary>
		private void AddVertex(IVertex vertex)
		{
			addNewPoint((double)((vertex.X - minX) * factor), (double)((vertex.Y - minY) * factor), (double)((vertex.Z - minZ) * factor));
		}
		/// <summary>
		/// Grows the TIN box in X and Y only; Z is not tracked.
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
		/// Writes every TIN triangle as a ReliefFeature face inside one "ReliefFeature" group. The
		/// box starts at the first triangle's first vertex and grows only with triangles that
		/// became faces. fächen counts those faces for the log line.
		/// </summary>
		public void OnAddTIN(MELLAZO.LorvaTo.Import.GeometryClasses.GeomTinPart tin)
		{
			if (tin == null || !_load_reliefFeature)
			{
				return;
			}
			UInt32 fächen = 0;
			skpgui.set_infolabel("Adding ReliefFeature", 0);
			this.tin_x_max = tin[0].v1.X;
			this.tin_x_min = tin[0].v1.X;
			this.tin_y_max = tin[0].v1.Y;
			this.tin_y_min = tin[0].v1.Y;
			createNewGroup("ReliefFeature".ToCharArray());
			skpgui.mod_upper_pbar(0);
			skpgui.mod_upper_pbar(tin.Count);
			foreach (MelnoNo.Shared.Common_Interfaces.ITriangle triangle in tin)
			{
				clear_points();
				this.AddVertex(triangle.v1);
				this.AddVertex(triangle.v2);
				this.AddVertex(triangle.v3);
				if (CreateFace("ReliefFeature") == 0)
				{
					fächen++;
					this.EdgePoints(triangle.v1);
					this.EdgePoints(triangle.v2);
					this.EdgePoints(triangle.v3);
				}
				skpgui.mod_upper_pbar(-1);
			}
			_reliefFeature = true;
			skpgui.set_infolabel("parsing", 0);
			_logFile.WriteStripline();
			_logFile.WriteLine("ReliefFeature: " + fächen + " from " + tin.Count + " triangles successfully added.");
			_logFile.WriteStripline();
		}
        public void OnNewGroupSemantic(string groupID, MelnoNo.Shared.Common_Interfaces.ISemantic semantic)
        { 
        }

		public IPrototype AddImplicitGeometryPrototype(string identifier, string descr, MELLAZO.LorvaTo.Import.GeometryClasses.IAbstractGeomGroup prototype, double[][] defaultTransform, bool bDoTriangleOptimize)
		{
			// Dictionary.Add throws ArgumentException if the same identifier is registered twice.
			this.m_dicImplicitGeometries.Add(identifier.ToString(), prototype);
			return new MELLAZO.LorvaTo.Domain.Data.OverlayPrototype.ITempPrototype(identifier);
		}


		public MELLAZO.LorvaTo.Import.GeometryClasses.GeomGroup GetGeometryPrototypeFromLibraryObject(string path, string mimeType, string libraryObject)
		{
			return null;
		}

		/// <summary>
		/// Returns a new prototype object carrying the identifier each time; the stored geometry
		/// itself is not handed out.
		/// </summary>
		public bool TryGetImplicitGeometryPrototype(string identifier, out IPrototype prototype)
		{
			IAbstractGeomGroup group;
			if (this.m_dicImplicitGeometries.TryGetValue(identifier, out group))
			{
				prototype = new MELLAZO.LorvaTo.Domain.Data.OverlayPrototype.ITempPrototype(identifier.ToString());
				return true;
			}
			prototype = null;
			return false;
		}

		public bool ContainsGeometryPrototype(string identifier)
		{
			return this.m_dicImplicitGeometries.ContainsKey(identifier);
		}

		/// <summary>
		/// Always true, so implicit instances are requested as explicit groups through
		/// TransformFromPrototype.
		/// </summary>
		public bool TransformImplicitGeometriesToExplicit
		{
			get { return true; }
		}

		/// <summary>
		/// The dictionary indexer throws KeyNotFoundException for an unregistered prototype ID. The
		/// transformed geometry is cast to GeomGroup.
		/// </summary>
		public MELLAZO.LorvaTo.Import.GeometryClasses.GeomGroup TransformFromPrototype(IPrototype prototype, decimal[] transformationMatrix, IVertex referencePoint, string newId)
		{
			IAbstractGeomGroup implGeometry = this.m_dicImplicitGeometries[prototype.Id];
			IAbstractGeomGroup transformedGeometry = MELLAZO.LorvaTo.Import.GeometryClasses.AbstractGeomGroup.TransformFromPrototype(implGeometry, transformationMatrix, referencePoint, newId);
			return (MELLAZO.LorvaTo.Import.GeometryClasses.GeomGroup)transformedGeometry;
		}
		public void OnUpdateTexture(string surfaceID, string strTexturePath, IDictionary<string, IList<IVertexTextureCoordinate>> textureCoords)
        {
        }

        public void OnUpdateMaterial(string surfaceID, Material material)
        {
        }

        /// <summary>
        /// The native call receives the TIN box shifted by the same X/Y offset as the vertices.
        /// That way the image is placed over the relief as written.
        /// </summary>
        public void OnTerrainTexture(string strTexturePath, WorldFile worldFile, bool preferDiscWorldFile)
        {
            if (this._reliefFeature && _load_texture)
            {
				skpgui.set_infolabel("Adding terrain texture", 0);
                createTinTexture((_workingDirectoryPath + "\\" + strTexturePath).ToCharArray(), (double)(this.tin_x_min - this.minX), (double)(this.tin_x_max - this.minX), (double)(this.tin_y_min - this.minY), (double)(this.tin_y_max - this.minY));
            }
			skpgui.set_infolabel("parsing", 0);
        }

        public void OnTerrainTexture(string strTexturePath, WorldFile worldFile)
        {
            if (this._reliefFeature && _load_texture)
            {
				skpgui.set_infolabel("Adding terrain texture", 0);
                createTinTexture((_workingDirectoryPath + "\\" + strTexturePath).ToCharArray(), (double)(this.tin_x_min - this.minX), (double)(this.tin_x_max - this.minX), (double)(this.tin_y_min - this.minY), (double)(this.tin_y_max - this.minY));
            }
			skpgui.set_infolabel("parsing", 0);
        }

        /// <summary>
        /// Forwards each triple as path, world file and prefer-disc flag to the three-argument
        /// overload.
        /// </summary>
        public void OnTerrainTextures(List<MelnoNo.Shared.Common_Classes.Triple<string, WorldFile, bool>> Texture_WorldFile_PreferDisc)
        {
            foreach(var recPair in Texture_WorldFile_PreferDisc)
            {
                this.OnTerrainTexture(recPair.value1, recPair.value2, recPair.value3);
            }
        }
		#region Triangulator
		
		/// <summary>
		/// Disposes the triangulator once and nulls it, then discards the native model state.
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
		#endregion

		#region IMetaDataReceiver Member

		public bool Modus
		{
			get;
			set;
		}

		public int ImportedColumns
		{
			get;
			private set;
		}

		public int ImportedRows
		{
			get;
			private set;
		}

		public void SetNamespaces(Dictionary<string, string> dic)
		{
		}

		/// <summary>
		/// Starts a new semantic buffer, replacing any earlier one and its unwritten entries.
		/// </summary>
		public void BeginCollectMetadata()
		{
			skpgui.set_infolabel("collecting metadata", 0);
			_semanticbuffer = new SemanticBuffer(_logFile);
		}

		public void EndCollectMetadata()
		{
			this.Modus = true;
		}

		public void OnClass()
		{
		}

		public void OnName()
		{
		}

		public void OnDescription()
		{
		}

		public void FlushAll()
		{
		}

		public void setExternValueType(string name, SemanticValueType type, SemanticMetadataCategory category)
		{
		}

		public void OnFunction()
		{
		}

		public void OnUsage()
		{
		}

		public void OnYearOfConstruction()
		{
		}

		public void OnYearOfDemolition()
		{
		}

		public void OnRoofType()
		{
		}

		public void OnMeasuredHeight()
		{
		}

		public void OnStoreysAboveGround()
		{
		}

		public void OnStoreysBelowGround()
		{
		}

		public void OnAdress()
		{
		}

		public void OnStringAttribute(string attributeName)
		{
		}

		public void OnIntAttribute(string attributeName)
		{
		}

		public void OnDoubleAttribute(string attributeName)
		{
		}

		public void OnDateAttribute(string attributeName)
		{
		}

		public void OnUriAttribute(string attributeName)
		{
		}

		public void OnCreationDate()
		{
		}

		public void OnTerminationDate()
		{
		}

		public void onExternMetadata(string name, string description)
		{
		}


		public void BeginCollectBuildingAttributes()
		{
		}

		public void EndCollectBuildingAttributes()
		{
		}

		public void FlushBuildings(IEnumerable<Building> buildings)
		{
		}

		public void RemoveBuilding(string buildingID)
		{
		}


		public void BeginNewRow(MelnoNo.Shared.Common_Interfaces.IVertex refPoint)
		{
		}

		/// <summary>
		/// Opens the buffer entry that later attribute callbacks fill, until EndCurrentRow;
		/// addGroupSemantic later reads it by group ID.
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
		/// Fixed-name attributes such as class, name or storeysAboveGround are stored under the
		/// Standard category. The named generic attributes further down go under Generic.
		/// </summary>
		public void onExternValue(string name, string value)
		{
			_semanticbuffer.AddEntry(SemanticAttributeNameCategories.Standard, name, value);
		}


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
		/// Every generic attribute type arrives as a string and is stored unchanged; int, double,
		/// date and URI values are not parsed.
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
#endregion
