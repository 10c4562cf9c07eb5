/*
 * Holds the exporter's options as one serializable object that the whole program shares through a
 * lazily created instance. On its first call, GetInstance reads the object from an XML file under
 * the user's application-data folder. If that read throws, it falls back to a new object carrying
 * the constructor's defaults, and later calls return that same object. Callers change properties
 * on the shared instance and call Save to write it back to the same path. The path is built once,
 * in the static constructor, before any member of the class is used.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using Shared.Assembly;
using Yaowi.Common.Serialization;

namespace Shared.XML
{
	[Serializable]
	public class CityEditorExporterSettings
	{
		public enum EOffsetMode
		{
			Auto = 0,
			Manual = 1,
			None = 2
		}

		public enum EModelUnits
		{
			Inch = 0,
			Feet = 1,
			Millimeter = 2,
			Centimeter = 3,
			Meter = 4
		}

		/// <summary>
		/// Flag values combine bitwise, so LodHighest (0xF) equals Lod1|Lod2|Lod3|Lod4, that is
		/// 1+2+4+8 = 15, and selects all four levels at once.
		/// </summary>
		[Flags]
		public enum ELodFilter
		{
			LodNone = 0,
			Lod1 = 1,
			Lod2 = 2,
			Lod3 = 4,
			Lod4 = 8,
			LodHighest = 0xF
		}

		public enum EExportMode
		{
			Single = 0,
			Batch = 1
		}

		public enum ETerrainTextureType
		{
			Orthophoto = 0,
			Map = 1
		}

		public enum ETerrainIntersectionMode
		{
			None = 0,
			PerVertex = 1,
			PerGeometry = 2
		}

		public enum EVectorGroupMode
		{
			Single = 0,
			Multiple = 1
		}

		/// <summary>
		/// Assigned only in the static constructor; GetInstance reads from this path and Save
		/// writes to it.
		/// </summary>
		private static readonly string SettingsPath;

		/// <summary>
		/// Cached shared object; it stays null until the first GetInstance call.
		/// </summary>
		private static CityEditorExporterSettings _instance;

		private bool _showSplashScreen;

		private bool _exportMetadata;

		private bool _exportMetadataSub;

		/// <summary>
		/// The constructor sets this to 90; the property setter stores any int without checking its
		/// range.
		/// </summary>
		private int _jpegQuality;

		private int _skyboxId;

		private string _pdfTitle;

		private string _pdfSubtitle;

		private string _pdfDescription;

		private string _pdfLogoFilename;

		private Color _pdfBackgroundColor;

		private Color _pdfSceneColor;

		private bool _pdfControls;

		private string _pdfMetaTitle;

		private string _pdfMetaAuthor;

		private string _pdfMetaSubject;

		private string _pdfMetaKeywords;

		private string _legendFilename;

		private string _compassFilename;

		private bool _alwaysShowDescription;

		private bool _useMapTool;

		private bool _useMeasuringTool;

		private bool _useViewpointsTool;

		private bool _useNavigationTool;

		private bool _useAddressTool;

		private bool _useInformationTool;

		private bool _disableManualNavigation;

		/// <summary>
		/// The constructor sets this to 0.1; the setter accepts any float.
		/// </summary>
		private float _lineSize;

		private bool _useTextureOptimization;

		public bool ShowSplashScreen
		{
			get { return _showSplashScreen; }
			set { _showSplashScreen = value; }
		}

		public bool ExportMetadata
		{
			get { return _exportMetadata; }
			set { _exportMetadata = value; }
		}

		public bool ExportMetadataSub
		{
			get { return _exportMetadataSub; }
			set { _exportMetadataSub = value; }
		}

		public int JpegQuality
		{
			get { return _jpegQuality; }
			set { _jpegQuality = value; }
		}

		public int SkyboxId
		{
			get { return _skyboxId; }
			set { _skyboxId = value; }
		}

		public string PdfTitle
		{
			get { return _pdfTitle; }
			set { _pdfTitle = value; }
		}

		public string PdfSubtitle
		{
			get { return _pdfSubtitle; }
			set { _pdfSubtitle = value; }
		}

		public string PdfDescription
		{
			get { return _pdfDescription; }
			set { _pdfDescription = value; }
		}

		public string PdfLogoFilename
		{
			get { return _pdfLogoFilename; }
			set { _pdfLogoFilename = value; }
		}

		public Color PdfBackgroundColor
		{
			get { return _pdfBackgroundColor; }
			set { _pdfBackgroundColor = value; }
		}

		public Color PdfSceneColor
		{
			get { return _pdfSceneColor; }
			set { _pdfSceneColor = value; }
		}

		public bool PdfControls
		{
			get { return _pdfControls; }
			set { _pdfControls = value; }
		}

		public string PdfMetaTitle
		{
			get { return _pdfMetaTitle; }
			set { _pdfMetaTitle = value; }
		}

		public string PdfMetaAuthor
		{
			get { return _pdfMetaAuthor; }
			set { _pdfMetaAuthor = value; }
		}

		public string PdfMetaSubject
		{
			get { return _pdfMetaSubject; }
			set { _pdfMetaSubject = value; }
		}

		public string PdfMetaKeywords
		{
			get { return _pdfMetaKeywords; }
			set { _pdfMetaKeywords = value; }
		}

		public string LegendFilename
		{
			get { return _legendFilename; }
			set { _legendFilename = value; }
		}

		public string CompassFilename
		{
			get { return _compassFilename; }
			set { _compassFilename = value; }
		}

		public bool AlwaysShowDescription
		{
			get { return _alwaysShowDescription; }
			set { _alwaysShowDescription = value; }
		}

		public bool UseMapTool
		{
			get { return _useMapTool; }
			set { _useMapTool = value; }
		}

		public bool UseMeasuringTool
		{
			get { return _useMeasuringTool; }
			set { _useMeasuringTool = value; }
		}

		public bool UseViewpointsTool
		{
			get { return _useViewpointsTool; }
			set { _useViewpointsTool = value; }
		}

		public bool UseNavigationTool
		{
			get { return _useNavigationTool; }
			set { _useNavigationTool = value; }
		}

		public bool UseAddressTool
		{
			get { return _useAddressTool; }
			set { _useAddressTool = value; }
		}

		public bool UseInformationTool
		{
			get { return _useInformationTool; }
			set { _useInformationTool = value; }
		}

		public bool DisableManualNavigation
		{
			get { return _disableManualNavigation; }
			set { _disableManualNavigation = value; }
		}

		public float LineSize
		{
			get { return _lineSize; }
			set { _lineSize = value; }
		}

		public bool UseTextureOptimization
		{
			get { return _useTextureOptimization; }
			set { _useTextureOptimization = value; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static CityEditorExporterSettings GetInstance()
		{
			// Only the first call touches the disk; later calls return the cached object, even
			// when it was built from defaults.
			if (_instance == null)
			{
				try
				{
					using (XmlDeserializer xmlDeserializer = new XmlDeserializer())
					{
						// If the file holds some other type, this cast throws, and the catch below
						// turns that into the defaults path.
						_instance = (CityEditorExporterSettings)xmlDeserializer.Deserialize(SettingsPath);
						return _instance;
					}
				}
				catch (Exception)
				{
					// A missing file, malformed XML or a failed cast all end here; the exception
					// is dropped and nothing is written to disk until Save is called.
					_instance = new CityEditorExporterSettings();
					return _instance;
				}
			}
			return _instance;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CityEditorExporterSettings()
		{
			ShowSplashScreen = true;
			// These defaults only reach callers through new instances, such as the one GetInstance
			// creates when loading fails.
			JpegQuality = 90;
			// Equal red, green and blue values of 224 give a light grey with full alpha.
			PdfBackgroundColor = Color.FromArgb(224, 224, 224);
			PdfSceneColor = Color.White;
			// The chained assignment is evaluated from the innermost term outward: UseMapTool is
			// set first and the value true flows out to all six tool flags.
			UseInformationTool = (UseAddressTool = (UseNavigationTool = (UseViewpointsTool = (UseMeasuringTool = (UseMapTool = true)))));
			DisableManualNavigation = false;
			LineSize = 0.1f;
			UseTextureOptimization = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static CityEditorExporterSettings()
		{
			// Joins the application-data folder with the entry assembly's company and product
			// names, using the EncryptedStrings entries 11000 and 11006 as the pieces between and
			// after them; this runs once, before any static member is used.
			SettingsPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + EncryptedStrings.Get(11000) + Paths.GetAssemblyCompany(System.Reflection.Assembly.GetEntryAssembly()) + EncryptedStrings.Get(11000) + Paths.GetAssemblyProduct(System.Reflection.Assembly.GetEntryAssembly()) + EncryptedStrings.Get(11006);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Save()
		{
			try
			{
				using (XmlSerializer xmlSerializer = new XmlSerializer())
				{
					// Makes the serializer treat XmlIgnoreAttribute as its marker for members it
					// should skip.
					xmlSerializer.SerializationIgnoredAttributeType = typeof(System.Xml.Serialization.XmlIgnoreAttribute);
					// Creates the folder first, because writing the file would fail if its
					// directory did not exist yet, for example on the first run.
					string directoryName = Path.GetDirectoryName(SettingsPath);
					if (!Directory.Exists(directoryName))
					{
						Directory.CreateDirectory(directoryName);
					}
					xmlSerializer.Serialize(this, SettingsPath);
				}
			}
			catch (Exception)
			{
				// Every failure is swallowed, so callers get no signal that saving failed; only
				// with a debugger attached does execution stop here so the error can be inspected.
				if (Debugger.IsAttached)
				{
					Debugger.Break();
				}
			}
		}
	}
}
