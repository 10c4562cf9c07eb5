/*
 * Holds the importer's user options as one shared object that is read from, and written back to,
 * an XML file in the user's roaming application data folder. The static constructor fixes that
 * file path from the entry assembly's company and product before any static member is used.
 * GetInstance deserializes the file once and caches the result; if loading throws, it falls back
 * to a new object carrying the instance constructor's defaults. Callers read and change options
 * through properties that store values without checks, then call Save to persist the current
 * state. Nested enums define the choices available for several of the options.
 */
using Microsoft.Win32;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using Yaowi.Common.Serialization;

namespace Shared.XML
{
	/// <summary>
	/// Marks the type as serializable for the runtime; the actual file round trip is done by the
	/// serializer classes used in GetInstance and Save.
	/// </summary>
	[Serializable]
	public class CityEditorImporterSettings
	{
		/// <summary>
		/// Full path of the settings file, assigned only by the static constructor and read by both
		/// GetInstance and Save, so loading and saving target the same file.
		/// </summary>
		private static readonly string SettingsPath;

		/// <summary>
		/// Cached shared object, null until GetInstance first assigns it; later calls return this
		/// object while it is non-null instead of reading the file again.
		/// </summary>
		private static CityEditorImporterSettings _instance;

		/// <summary>
		/// Backing fields like this one hold raw values; the properties below assign them with no
		/// range or consistency checks, so any value of the field's type can end up stored.
		/// </summary>
		private bool _createLogFile;

		private CityEditorImporterSettings.EModelUnits _modelUnits;

		private CityEditorImporterSettings.EExportMode _exportMode;

		private double _terrainIntersectionOffset;

		private int _terrainStepSize;

		private CityEditorImporterSettings.ETerrainIntersectionMode _terrainIntersectionMode;

		/// <summary>
		/// Integer code of the spatial reference; the constructor sets a fixed default, and nothing
		/// in this class checks that a stored code is meaningful.
		/// </summary>
		private int _srid;

		/// <summary>
		/// Map view position and zoom are plain doubles with literal defaults from the constructor;
		/// nothing here ties them to the Srid value.
		/// </summary>
		private double _mapLocationX;

		private double _mapLocationY;

		private double _mapZoom;

		private int _mapSourceIndex;

		/// <summary>
		/// Not set by the instance constructor, so a new object leaves this path null until a
		/// caller or a loaded file supplies one.
		/// </summary>
		private string _localMapTileDatabase;

		/// <summary>
		/// The two coordinate offsets are not set by the constructor either, so a new object starts
		/// with both at 0.
		/// </summary>
		private double _coordinateOffsetX;

		private double _coordinateOffsetY;

		private string _regionWkt;

		/// <summary>
		/// Default distances are 0.0003 for vertex identity and 0.001 for reusing adjacent points,
		/// so the first threshold is the tighter of the two.
		/// </summary>
		private double _vertexIdentityThreshold;

		private double _reuseAdjacentPointsThreshold;

		private CityEditorImporterSettings.ELodFilter _lodFilter;

		private bool _repairRasterRelief;

		private CityEditorImporterSettings.EVectorGroupMode _vectorGroupMode;

		private string _vectorEncoding;

		private bool _vectorRepair;

		private bool _validateGmlNamespace;

		/// <summary>
		/// Left unset by the constructor, so a new object starts with this flag false.
		/// </summary>
		private bool _importGmlAttributes;

		private CityEditorImporterSettings.ETerrainTextureType _terrainTextureType;

		private int _terrainTextureSize;

		private bool _optimizeTerrain;

		/// <summary>
		/// Like SmoothTerrainTextureTransitions and ColorizeSmallTerrainTriangles, this flag is not
		/// set by the constructor and starts false.
		/// </summary>
		private bool _smoothTerrain;

		private float _terrainReductionRatio;

		private int _terrainTextureQuality;

		private bool _suppressNoInternetWarning;

		private bool _showSplashScreen;

		private CityEditorImporterSettings.EPointType _pointType;

		private float _pointSize;

		private float _voxelSize;

		private CityEditorImporterSettings.EPointColorMode _pointColorMode;

		private float _heightColoringRepetitionInterval;

		private bool _smoothTerrainTextureTransitions;

		/// <summary>
		/// Not assigned by the constructor, so a new object holds null here rather than a theme
		/// name.
		/// </summary>
		private string _appearanceTheme;

		private bool _useGridding;

		private double _gridTileSize;

		private CityEditorImporterSettings.ERoofProcessingMode _roofProcessingMode;

		private bool _useTerrainTexturesOnlyForRoofProcessing;

		private bool _exportRoofSurfaces;

		private bool _subdivideLargeGroups;

		private bool _correctTriangulatedSurfaceOrientation;

		private bool _colorizeSmallTerrainTriangles;

		private bool _forceSurfaceTriangulation;

		private bool _removeCollinearVertices;

		private bool _singleSurfaceImport;

		private bool _fixErrors;

		private CityEditorImporterSettings.EPolygonImportMode _polygonImportMode;

		private bool _useBuildingTerrainIntersection;

		private float _buildingTerrainIntersectionOffset;

		private bool _convertPngImages;

		private bool _useImplicitComponents;

		private double _meshTileSize;

		private CityEditorImporterSettings.EMeshColorSimplification _meshColorSimplification;

		private bool _useMeshTextures;

		private CityEditorImporterSettings.EExportFormat _exportFormat;

		private bool _splitLargeTextures;

		private bool _performComplexSolidChecks;

		/// <summary>
		/// Both nested settings objects are null on a new instance; they are created only when
		/// their property getters are first read.
		/// </summary>
		private MapSettings _mapSettings;

		private WfsSettings _wfsSettings;

		/// <summary>
		/// Each accessor carries NoInlining, so the JIT emits a real call for every property
		/// access. The property otherwise just stores and returns its field. The other option
		/// properties work the same way, except MapSettings and WfsSettings, whose getters create a
		/// default object.
		/// </summary>
		public bool CreateLogFile
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._createLogFile;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._createLogFile = value;
			}
		}

		/// <summary>
		/// Returns the shared settings, loading them from SettingsPath only when no object is
		/// cached yet. Any exception from opening, parsing or casting the file is caught and
		/// replaced by a new object with constructor defaults, so a missing or damaged file quietly
		/// yields defaults. That fallback object is not written to disk until Save is called.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static CityEditorImporterSettings GetInstance()
		{
			if (CityEditorImporterSettings._instance == null)
			{
				try
				{
					// The using block disposes the deserializer as soon as the single read
					// finishes, whether or not it succeeded.
					using (XmlDeserializer xmlDeserializer = new XmlDeserializer())
					{
						// If the file holds some other type, the cast throws InvalidCastException,
						// and the catch below turns that into default settings.
						CityEditorImporterSettings._instance = (CityEditorImporterSettings)xmlDeserializer.Deserialize(CityEditorImporterSettings.SettingsPath);
					}
				}
				catch (Exception)
				{
					// The file on disk is left untouched here; it is only overwritten if a later
					// Save call succeeds.
					CityEditorImporterSettings._instance = new CityEditorImporterSettings();
				}
			}
			return CityEditorImporterSettings._instance;
		}

		/// <summary>
		/// Sets the defaults through the property setters. Fields not assigned here keep their type
		/// defaults: LocalMapTileDatabase and AppearanceTheme stay null, both coordinate offsets
		/// stay 0, and four flags stay false. MapSettings and WfsSettings are left to their lazy
		/// getters.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CityEditorImporterSettings()
		{
			this.CreateLogFile = true;
			this.ModelUnits = CityEditorImporterSettings.EModelUnits.Meter;
			this.ExportMode = CityEditorImporterSettings.EExportMode.Single;
			// PerGeometry is member 2 of its enum, so this default differs from the 0 value (None)
			// that an unassigned field would hold.
			this.TerrainIntersectionMode = CityEditorImporterSettings.ETerrainIntersectionMode.PerGeometry;
			this.TerrainIntersectionOffset = 0;
			this.TerrainStepSize = 1;
			// Stored as a float with no bound applied, so nothing here keeps later values between
			// 0 and 1.
			this.TerrainReductionRatio = 0.25f;
			this.OptimizeTerrain = false;
			this.Srid = 25832;
			this.MapSourceIndex = 0;
			this.MapLocationX = 1128871.5155035364;
			this.MapLocationY = 6689897.0161052253;
			this.MapZoom = 3761581.9226313266;
			// Starts as an empty string rather than null, so a fresh object can be read without a
			// null check on this property.
			this.RegionWkt = string.Empty;
			this.VertexIdentityThreshold = 0.0003;
			this.ReuseAdjacentPointsThreshold = 0.001;
			// The default is the LodHighest bit alone (16), with none of the numbered level bits
			// set.
			this.LodFilter = CityEditorImporterSettings.ELodFilter.LodHighest;
			this.RepairRasterRelief = true;
			this.VectorGroupMode = CityEditorImporterSettings.EVectorGroupMode.Single;
			this.VectorRepair = false;
			// Stored only as a name; nothing in this class checks that the name maps to an
			// available text encoding.
			this.VectorEncoding = "UTF-8";
			this.TerrainTextureType = CityEditorImporterSettings.ETerrainTextureType.Orthophoto;
			// Texture size 4096 and quality 90 are kept exactly as given; no clamping is done
			// here.
			this.TerrainTextureSize = 4096;
			this.TerrainTextureQuality = 90;
			this.SuppressNoInternetWarning = false;
			this.ShowSplashScreen = true;
			this.PointType = CityEditorImporterSettings.EPointType.Cross;
			// The default point size of 0.08 is twice the default voxel size of 0.04.
			this.PointSize = 0.08f;
			this.VoxelSize = 0.04f;
			this.PointColorMode = CityEditorImporterSettings.EPointColorMode.Natural;
			this.HeightColoringRepetitionInterval = 10f;
			this.UseGridding = false;
			// Gridding starts off, but its tile size still gets a default of 1000.0, so switching
			// gridding on needs no second setting.
			this.GridTileSize = 1000.0;
			this.RoofProcessingMode = CityEditorImporterSettings.ERoofProcessingMode.None;
			this.UseTerrainTexturesOnlyForRoofProcessing = false;
			this.SubdivideLargeGroups = false;
			this.ExportRoofSurfaces = false;
			this.ValidateGmlNamespace = false;
			this.CorrectTriangulatedSurfaceOrientation = false;
			this.ForceSurfaceTriangulation = false;
			this.RemoveCollinearVertices = true;
			this.SingleSurfaceImport = false;
			this.FixErrors = true;
			this.PolygonImportMode = CityEditorImporterSettings.EPolygonImportMode.Ring;
			this.UseBuildingTerrainIntersection = false;
			this.BuildingTerrainIntersectionOffset = 0f;
			this.ConvertPngImages = false;
			this.UseImplicitComponents = false;
			// Mesh tiles default to 40.0, a separate value from GridTileSize; the two sizes are
			// not linked.
			this.MeshTileSize = 40.0;
			this.MeshColorSimplification = CityEditorImporterSettings.EMeshColorSimplification.Aci;
			this.UseMeshTextures = false;
			this.ExportFormat = CityEditorImporterSettings.EExportFormat.SketchUp;
			this.SplitLargeTextures = false;
			this.PerformComplexSolidChecks = false;
		}

		/// <summary>
		/// Writes this object, not necessarily the cached one, to SettingsPath, creating the folder
		/// chain first. Every exception is caught and the method returns normally either way, so a
		/// caller cannot tell whether the file was written. A failure only becomes visible when a
		/// debugger is attached.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Save()
		{
			try
			{
				using (Yaowi.Common.Serialization.XmlSerializer xmlSerializer = new Yaowi.Common.Serialization.XmlSerializer())
				{
					// Tells the serializer to leave out members that carry XmlIgnoreAttribute.
					xmlSerializer.SerializationIgnoredAttributeType = typeof(XmlIgnoreAttribute);
					// GetDirectoryName strips the Importer.config file name, leaving the company
					// and product folder. The directory check uses that folder path.
					string directoryName = Path.GetDirectoryName(CityEditorImporterSettings.SettingsPath);
					if (!Directory.Exists(directoryName))
					{
						// CreateDirectory builds every missing level of the path, so the first
						// save on a fresh user profile does not fail for want of folders.
						Directory.CreateDirectory(directoryName);
					}
					xmlSerializer.Serialize(this, CityEditorImporterSettings.SettingsPath);
				}
			}
			catch (Exception)
			{
				// Without a debugger the failure is dropped silently. With one attached, execution
				// stops here so the exception can be inspected.
				if (Debugger.IsAttached)
				{
					Debugger.Break();
				}
			}
		}

		/// <summary>
		/// Runs once, before GetInstance or Save first reads SettingsPath. The path takes the form
		/// ApplicationData, then company, then product, then Importer.config. Company and product
		/// come from the entry assembly through the Paths helpers, so processes whose entry
		/// assemblies carry different attributes read and write different files.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static CityEditorImporterSettings()
		{
			CityEditorImporterSettings.SettingsPath = $"{Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)}\\{Shared.Assembly.Paths.GetAssemblyCompany(System.Reflection.Assembly.GetEntryAssembly())}\\{Shared.Assembly.Paths.GetAssemblyProduct(System.Reflection.Assembly.GetEntryAssembly())}\\Importer.config";
		}

		public CityEditorImporterSettings.EModelUnits ModelUnits
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._modelUnits;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._modelUnits = value;
			}
		}

		public CityEditorImporterSettings.EExportMode ExportMode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._exportMode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._exportMode = value;
			}
		}

		public double TerrainIntersectionOffset
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._terrainIntersectionOffset;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._terrainIntersectionOffset = value;
			}
		}

		public int TerrainStepSize
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._terrainStepSize;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._terrainStepSize = value;
			}
		}

		public CityEditorImporterSettings.ETerrainIntersectionMode TerrainIntersectionMode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._terrainIntersectionMode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._terrainIntersectionMode = value;
			}
		}

		public int Srid
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._srid;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._srid = value;
			}
		}

		public double MapLocationX
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._mapLocationX;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._mapLocationX = value;
			}
		}

		public double MapLocationY
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._mapLocationY;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._mapLocationY = value;
			}
		}

		public double MapZoom
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._mapZoom;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._mapZoom = value;
			}
		}

		public int MapSourceIndex
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._mapSourceIndex;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._mapSourceIndex = value;
			}
		}

		public string LocalMapTileDatabase
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._localMapTileDatabase;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._localMapTileDatabase = value;
			}
		}

		public double CoordinateOffsetX
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._coordinateOffsetX;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._coordinateOffsetX = value;
			}
		}

		public double CoordinateOffsetY
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._coordinateOffsetY;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._coordinateOffsetY = value;
			}
		}

		/// <summary>
		/// Setting null here is accepted; only the constructor guarantees the empty-string starting
		/// value.
		/// </summary>
		public string RegionWkt
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._regionWkt;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._regionWkt = value;
			}
		}

		public double VertexIdentityThreshold
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._vertexIdentityThreshold;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._vertexIdentityThreshold = value;
			}
		}

		public double ReuseAdjacentPointsThreshold
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._reuseAdjacentPointsThreshold;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._reuseAdjacentPointsThreshold = value;
			}
		}

		/// <summary>
		/// Holds a bit combination of ELodFilter, so readers should test for individual bits rather
		/// than compare for equality.
		/// </summary>
		public CityEditorImporterSettings.ELodFilter LodFilter
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._lodFilter;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._lodFilter = value;
			}
		}

		public bool RepairRasterRelief
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._repairRasterRelief;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._repairRasterRelief = value;
			}
		}

		public CityEditorImporterSettings.EVectorGroupMode VectorGroupMode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._vectorGroupMode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._vectorGroupMode = value;
			}
		}

		public string VectorEncoding
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._vectorEncoding;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._vectorEncoding = value;
			}
		}

		public bool VectorRepair
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._vectorRepair;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._vectorRepair = value;
			}
		}

		public bool ValidateGmlNamespace
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._validateGmlNamespace;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._validateGmlNamespace = value;
			}
		}

		public bool ImportGmlAttributes
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._importGmlAttributes;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._importGmlAttributes = value;
			}
		}

		public CityEditorImporterSettings.ETerrainTextureType TerrainTextureType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._terrainTextureType;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._terrainTextureType = value;
			}
		}

		public int TerrainTextureSize
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._terrainTextureSize;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._terrainTextureSize = value;
			}
		}

		public bool OptimizeTerrain
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._optimizeTerrain;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._optimizeTerrain = value;
			}
		}

		public bool SmoothTerrain
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._smoothTerrain;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._smoothTerrain = value;
			}
		}

		public float TerrainReductionRatio
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._terrainReductionRatio;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._terrainReductionRatio = value;
			}
		}

		public int TerrainTextureQuality
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._terrainTextureQuality;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._terrainTextureQuality = value;
			}
		}

		public bool SuppressNoInternetWarning
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._suppressNoInternetWarning;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._suppressNoInternetWarning = value;
			}
		}

		public bool ShowSplashScreen
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._showSplashScreen;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._showSplashScreen = value;
			}
		}

		public CityEditorImporterSettings.EPointType PointType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._pointType;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._pointType = value;
			}
		}

		public float PointSize
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._pointSize;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._pointSize = value;
			}
		}

		public float VoxelSize
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._voxelSize;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._voxelSize = value;
			}
		}

		public CityEditorImporterSettings.EPointColorMode PointColorMode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._pointColorMode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._pointColorMode = value;
			}
		}

		public float HeightColoringRepetitionInterval
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._heightColoringRepetitionInterval;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._heightColoringRepetitionInterval = value;
			}
		}

		public bool SmoothTerrainTextureTransitions
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._smoothTerrainTextureTransitions;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._smoothTerrainTextureTransitions = value;
			}
		}

		public string AppearanceTheme
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._appearanceTheme;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._appearanceTheme = value;
			}
		}

		public bool UseGridding
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._useGridding;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._useGridding = value;
			}
		}

		public double GridTileSize
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._gridTileSize;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._gridTileSize = value;
			}
		}

		public CityEditorImporterSettings.ERoofProcessingMode RoofProcessingMode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._roofProcessingMode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._roofProcessingMode = value;
			}
		}

		public bool UseTerrainTexturesOnlyForRoofProcessing
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._useTerrainTexturesOnlyForRoofProcessing;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._useTerrainTexturesOnlyForRoofProcessing = value;
			}
		}

		public bool ExportRoofSurfaces
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._exportRoofSurfaces;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._exportRoofSurfaces = value;
			}
		}

		public bool SubdivideLargeGroups
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._subdivideLargeGroups;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._subdivideLargeGroups = value;
			}
		}

		public bool CorrectTriangulatedSurfaceOrientation
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._correctTriangulatedSurfaceOrientation;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._correctTriangulatedSurfaceOrientation = value;
			}
		}

		public bool ColorizeSmallTerrainTriangles
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._colorizeSmallTerrainTriangles;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._colorizeSmallTerrainTriangles = value;
			}
		}

		public bool ForceSurfaceTriangulation
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._forceSurfaceTriangulation;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._forceSurfaceTriangulation = value;
			}
		}

		public bool RemoveCollinearVertices
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._removeCollinearVertices;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._removeCollinearVertices = value;
			}
		}

		public bool SingleSurfaceImport
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._singleSurfaceImport;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._singleSurfaceImport = value;
			}
		}

		public bool FixErrors
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._fixErrors;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._fixErrors = value;
			}
		}

		public CityEditorImporterSettings.EPolygonImportMode PolygonImportMode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._polygonImportMode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._polygonImportMode = value;
			}
		}

		/// <summary>
		/// Creates a default MapSettings on first read, so this getter never returns null. If a
		/// caller sets null, the next read replaces it with a new default object.
		/// </summary>
		public MapSettings MapSettings
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (this._mapSettings == null)
				{
					this._mapSettings = new MapSettings();
				}
				return this._mapSettings;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._mapSettings = value;
			}
		}

		/// <summary>
		/// Uses the same lazy creation as MapSettings: a null field is replaced by a new
		/// WfsSettings on the next read.
		/// </summary>
		public WfsSettings WfsSettings
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (this._wfsSettings == null)
				{
					this._wfsSettings = new WfsSettings();
				}
				return this._wfsSettings;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._wfsSettings = value;
			}
		}

		public bool UseBuildingTerrainIntersection
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._useBuildingTerrainIntersection;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._useBuildingTerrainIntersection = value;
			}
		}

		public float BuildingTerrainIntersectionOffset
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._buildingTerrainIntersectionOffset;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._buildingTerrainIntersectionOffset = value;
			}
		}

		public bool ConvertPngImages
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._convertPngImages;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._convertPngImages = value;
			}
		}

		public bool UseImplicitComponents
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._useImplicitComponents;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._useImplicitComponents = value;
			}
		}

		public double MeshTileSize
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._meshTileSize;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._meshTileSize = value;
			}
		}

		public CityEditorImporterSettings.EMeshColorSimplification MeshColorSimplification
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._meshColorSimplification;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._meshColorSimplification = value;
			}
		}

		public bool UseMeshTextures
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._useMeshTextures;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._useMeshTextures = value;
			}
		}

		public CityEditorImporterSettings.EExportFormat ExportFormat
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._exportFormat;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._exportFormat = value;
			}
		}

		public bool SplitLargeTextures
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._splitLargeTextures;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._splitLargeTextures = value;
			}
		}

		public bool PerformComplexSolidChecks
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._performComplexSolidChecks;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._performComplexSolidChecks = value;
			}
		}

		/// <summary>
		/// Members are numbered from 0 in declared order, and the constructor default is the first
		/// member. Inserting or reordering members changes the meaning of any value kept as a
		/// number.
		/// </summary>
		public enum EExportFormat
		{
			SketchUp,
			ThreeDeeEss,
			Wavefront,
			OpenInventor,
			OsgAscii,
			OsgBinary,
			Ac3d,
			Fbx,
			ThreeDManufacturingFormat,
			STereoLithography
		}

		/// <summary>
		/// Single (0) is the constructor default; Batch is 1.
		/// </summary>
		public enum EExportMode
		{
			Single,
			Batch
		}

		/// <summary>
		/// Each level has its own bit, so levels combine with bitwise OR; for example, Lod1 | Lod3
		/// is 1 + 4 = 5. Equality checks fail on such combined values, so a single level must be
		/// tested with a mask or HasFlag. LodNone is 0, and HasFlag(LodNone) is true for every
		/// value.
		/// </summary>
		[Flags]
		public enum ELodFilter
		{
			LodNone = 0,
			Lod1 = 1,
			Lod2 = 2,
			Lod3 = 4,
			Lod4 = 8,
			LodHighest = 16
		}

		/// <summary>
		/// The constructor default is Aci, value 1, not the zero member None.
		/// </summary>
		public enum EMeshColorSimplification
		{
			None,
			Aci,
			FourK
		}

		/// <summary>
		/// Numeric order here does not follow unit size (Feet is 1, Millimeter is 2), so comparing
		/// values does not rank units. Meter, value 4, is the default.
		/// </summary>
		public enum EModelUnits
		{
			Inch,
			Feet,
			Millimeter,
			Centimeter,
			Meter
		}

		public enum EOffsetMode
		{
			Auto,
			Manual,
			None
		}

		/// <summary>
		/// Natural (0) is the constructor default, so a new object uses it until a caller or a
		/// loaded file selects ByHeight.
		/// </summary>
		public enum EPointColorMode
		{
			Natural,
			ByHeight
		}

		/// <summary>
		/// Cross (0) is the constructor default for point rendering.
		/// </summary>
		public enum EPointType
		{
			Cross,
			Cube
		}

		/// <summary>
		/// Ring (0) is the constructor default for polygon import.
		/// </summary>
		public enum EPolygonImportMode
		{
			Ring,
			Face
		}

		/// <summary>
		/// None (0) is both the constructor default and the value of a zeroed field, so the two
		/// cannot disagree for roof processing.
		/// </summary>
		public enum ERoofProcessingMode
		{
			None,
			Colorize,
			Texturize
		}

		/// <summary>
		/// The constructor picks PerGeometry (2), whereas a zeroed field would mean None.
		/// </summary>
		public enum ETerrainIntersectionMode
		{
			None,
			PerVertex,
			PerGeometry
		}

		/// <summary>
		/// Orthophoto (0) is the constructor default for terrain textures.
		/// </summary>
		public enum ETerrainTextureType
		{
			Orthophoto,
			Map
		}

		/// <summary>
		/// Single (0) is the constructor default for vector grouping.
		/// </summary>
		public enum EVectorGroupMode
		{
			Single,
			Multiple
		}
	}
}
