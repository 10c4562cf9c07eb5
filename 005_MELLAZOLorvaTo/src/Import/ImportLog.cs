/*
 * Turns import warning kinds into English and German text, a severity and a display group, and
 * collects import results for each kind together with the input file they came from. The static
 * helpers map each MAPWarningType through switch statements. An unmapped kind pauses an attached
 * debugger in Text and Severity and gets an empty string, Unknown, Other or a numbered
 * placeholder. ImportLog stores each file name once in a list indexed through a dictionary, so a
 * LogDetail keeps only an index. Its getters turn the filled dictionaries into parallel arrays of
 * headings and lines for display and turn those indices back into file names.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MELLAZO.LorvaTo.Import
{
    /// <summary>
    /// Text is an extension method and is called as type.Text(); Severity, MAPWarningTypeGroup and
    /// GermanShortDescription are plain static calls.
    /// </summary>
    public static class MAPWarningType_to
    {
        /// <summary>
        /// Returns the English message for a kind; each case returns at once, so the order of cases
        /// does not matter.
        /// </summary>
        public static string Text(this MAPWarningType type)
        {
            switch (type)
            {
                case MAPWarningType._3ds_32bit_indices_not_supported: return "3DS mesh dropped: 32 Bit indices not supported";
                case MAPWarningType.no_building_id: return "No Building ID";
                case MAPWarningType.geometrie_min_coordinate_null: return "Objects height above sea level is 0";
                case MAPWarningType.geometry_coordinate_wrong: return "Coordinate does not match defined coordinatesystem";
                case MAPWarningType.tingeometry_coordinate_wrong: return "Coordinate from TIN does not match defined coordinatesystem";
                case MAPWarningType.semantic_invalid_date: return "Invalid value in element dateAttribute (could not parse date)";
                case MAPWarningType.semantic_invalid_double: return "Invalid value in element doubleAttribute (not a number)";
                case MAPWarningType.semantic_invalid_int: return "Invalid value in element intAttribute (not a number)";
                case MAPWarningType.semantic_invalid_metadatarefpoint: return "Row dropped: could not parse X,Y,Z for reference point";
                case MAPWarningType.double_semantic_attribute: return "Ignoring double semantic attribute (same value)";
                case MAPWarningType.double_semantic_attribute2: return "Ignoring double semantic attribute (different values)";
                case MAPWarningType.building_dropped_semantic_dropped: return "Building was dropped and all Attributes where deleted";
                case MAPWarningType.wms_error: return "WMSRRequest did not return a valid image";
                case MAPWarningType.general_data_importer: return "General import warning";
                case MAPWarningType.mulitple_spatial_referencing_system: return "Found multiple Coordinate System (different srsName attributes in file)";
                case MAPWarningType.no_spatial_referencing_system: return "Coordinate System is missing (no srsName attribute)";
                case MAPWarningType.appearance_theme3: return "No appearanceTheme was given, but model uses appearanceThemes";
                case MAPWarningType.appearance_theme2: return "An appearanceTheme was given, but model does not use themes";
                case MAPWarningType.appearance_theme1: return "An appearanceTheme was given, but it was not found in model";
                case MAPWarningType.dev_EXCEPTION_IN_WORLDFILE: return "Error while loading WorldFile";
                case MAPWarningType.no_worldfile: return "Could not find WorldFile";
                case MAPWarningType.dev_Zip_semantic: return "Warning while building ZippyGML";
                case MAPWarningType.surface_double_id: return "Surface ID already exists in this Building. New Surface Dropped.";
                case MAPWarningType.building_dropped_took_new: return "Building with same ID and LOD already exists in this BuildingSet. Old Building (including it's semantic) was replaced with new Building.";
                case MAPWarningType.implicit_dropped_took_new: return "Implicit geometry with same ID and LOD already exists in this InventorySet. Old Implicit geometry was replaced with new Implicit geometry.";
                case MAPWarningType.building_dropped_kept_original: return "Building with same ID and LOD already exists in this BuildingSet. New Building dropped";
                case MAPWarningType.implicit_dropped_kept_original: return "Implicit geometry with same ID and LOD already exists in this InventorySet. New Implicit geometry dropped";
                case MAPWarningType.semantic_dropped_too_big: return "MelnoNo representation was dropped, because it's too big for database insert";
                case MAPWarningType.semantic_dropped_lod_exists: return "MelnoNo representation was dropped for existing LOD dropped and was replaced with newer representation";
                case MAPWarningType.same_texture_but_different_filename: return "Found same file with (at least one) different name(s)";
                case MAPWarningType.dev_NO_ID: return "Surface.Id is null [NO_ID]";
                case MAPWarningType.dev_NO_TYPE: return "Surface.Type is null [NO_TYPE]";
                case MAPWarningType.dev_NO_EXTERIOR1: return "Surface.Exterior is null [NO_EXTERIOR]";
                case MAPWarningType.dev_NO_EXTERIOR2: return "Exterior-Ring has less than 3 Vertices [NO_EXTERIOR]";
                case MAPWarningType.dev_NORMAL_MISMATCH1: return "Surface has more or less Normals than Exterior Vertice-Ring [NORMAL_MISSMATCH]";
                case MAPWarningType.dev_NO_INTERIOR1: return "Interior-Ring is empty [INVALID_INTERIORS]";
                case MAPWarningType.dev_NO_INTERIOR2: return "Interior-Ring has less than 3 Vertices [INVALID_INTERIORS]";
                case MAPWarningType.dev_NORMAL_MISMATCH2: return "Normals for Interiors are missing [NORMAL_MISSMATCH]";
                case MAPWarningType.CorruptData_NORMAL_MISMATCH3: return "Surface has more or less Normals than Interior Vertice-Ring [NORMAL_MISSMATCH]";
                case MAPWarningType.CorruptData_TEXTURECOORD_MISMATCH1: return "Texturecoordinates for Exterior are missing [TEXTURECOORD_MISMATCH]";
                case MAPWarningType.CorruptData_TEXTURECOORD_MISMATCH2: return "Textured Surface has more or less Texturecoordinates than Exterior Vertice-Ring [TEXTURECOORD_MISMATCH]";
                case MAPWarningType.CorruptData_TEXTURECOORD_I_MISMATCH1: return "Texturecoordinates for Interiors are missing [TEXTURECOORD_MISMATCH]";
                case MAPWarningType.CorruptData_TEXTURECOORD_I_MISMATCH2: return "Textured Surface has more or less Texturecoordinates than Interior Vertice-Ring [TEXTURECOORD_MISMATCH]";
                case MAPWarningType.CorruptData_TEXTURECOORDS_NOTEXTURE: return "Surface has Texturcoordinates but not Texture [TEXTURECOORDS_NOTEXTURE]";
                case MAPWarningType.dev_IB_AND_INTERIOR: return "Surface has Indexbuffer and Interiors [INVALID_INTERIORS]";
                case MAPWarningType.CorruptData_IB_NO_INDICES: return "Indexbuffer is set, but there are no Indices [INVALID_INDICE]";
                case MAPWarningType.CorruptData_IB_INVALID_INDEX: return "Index is out of VB-Range [INVALID_INDICE]";
                case MAPWarningType.useless_geometrie1: return "UnusedVertice: Indexbuffer does not reference all vertices";
                case MAPWarningType.texturefile_not_found: return "Texture file does not exist";
                case MAPWarningType.texturedirectory_not_found: return "Directory does not exist. Texture file not found.";
                case MAPWarningType.texture_loading_failed: return "Could not load image";
                case MAPWarningType.dev_EXCEPTION_IN_TEXTUREPROVIDER: return "An unhandelt exception occured while trying to load am image";
                case MAPWarningType.ring_not_closed1: return "Exterior Ring is not closed";
                case MAPWarningType.double_vertices1: return "DoubleVertices: Exterior Ring has double Vertices";
                case MAPWarningType.texturecoord_mismatch: return "Double vertice have different texturecoordinates. First coordinate-pair was taken.";
                case MAPWarningType.degenerated_ring1: return "SurfaceDropped: After clean-up, ExteriorRing has less than 3 Vertices (Degenerated Ring)";
                case MAPWarningType.ring_not_closed2: return "RingNotClosed: Interior Ring is not closed";
                case MAPWarningType.double_vertices2: return "DoubleVertices: Interior Ring has double Vertices";
                case MAPWarningType.interior_degenerated: return "DegeneratedRing: After clean-up, InteriorRing has less than 3 Vertices. Interior removed";
                case MAPWarningType.interior_degenerated_all: return "SurfaceDropped: After clean-up, all InteriorRing where removed (Degenerated Ring)";
                case MAPWarningType.triangulation_failed: return "Triangulation failed. Possible Surface degenerated to line.";
                case MAPWarningType.building_empty: return "Surfaces.Count is 0 for this GeomGroup and all SubGroups [NO_SURFACE]";
                case MAPWarningType.building_dropped_no_geometry: return "Building was not imported: No Geometry";
                case MAPWarningType.CorruptData_3DS: return "Corrupt 3DS";
                default:
                    // Execution pauses here only when a debugger is attached; otherwise the caller
                    // gets an empty string for a kind without a message.
                    if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                    return "";
            }
        }

        /// <summary>
        /// Rates a kind as Info, Major, Minor, Fatal, BugReport, Other or Unrelevant. Cases fall
        /// through in groups, so a kind joins a level by adding one case label. Every kind that
        /// Text names has a level here.
        /// </summary>
        public static WarningSeverityLevel Severity(MAPWarningType type)
        {
            switch (type)
            {
                case MAPWarningType.double_vertices1:
                case MAPWarningType.double_vertices2:
                case MAPWarningType.same_texture_but_different_filename:
                case MAPWarningType.building_empty:
                case MAPWarningType.building_dropped_kept_original:
                case MAPWarningType.building_dropped_took_new:
                case MAPWarningType.geometrie_min_coordinate_null:
                case MAPWarningType.no_building_id:
                case MAPWarningType.double_semantic_attribute:
                case MAPWarningType.building_dropped_semantic_dropped:
                case MAPWarningType.geometry_coordinate_wrong:
                case MAPWarningType.tingeometry_coordinate_wrong:
                case MAPWarningType.implicit_dropped_kept_original:
                case MAPWarningType.implicit_dropped_took_new:
                    return WarningSeverityLevel.Info;
                case MAPWarningType.texturefile_not_found:
                case MAPWarningType.texturedirectory_not_found:
                case MAPWarningType.appearance_theme1:
                case MAPWarningType.appearance_theme2:
                case MAPWarningType.appearance_theme3:
                case MAPWarningType.wms_error:
                case MAPWarningType.surface_double_id:
                case MAPWarningType.building_dropped_no_geometry:
                case MAPWarningType.semantic_dropped_too_big:
                case MAPWarningType.no_worldfile:
                case MAPWarningType.mulitple_spatial_referencing_system:
                case MAPWarningType.semantic_dropped_lod_exists:
                case MAPWarningType._3ds_32bit_indices_not_supported:
                case MAPWarningType.double_semantic_attribute2:
                case MAPWarningType.CorruptData_3DS:
                    return WarningSeverityLevel.Major;
                // Ring, degeneration, triangulation, unused vertex and unparsable attribute kinds
                // are rated Minor.
                case MAPWarningType.ring_not_closed1:
                case MAPWarningType.ring_not_closed2:
                case MAPWarningType.texturecoord_mismatch:
                case MAPWarningType.degenerated_ring1:
                case MAPWarningType.interior_degenerated:
                case MAPWarningType.interior_degenerated_all:
                case MAPWarningType.triangulation_failed:
                case MAPWarningType.useless_geometrie1:
                case MAPWarningType.semantic_invalid_int:
                case MAPWarningType.semantic_invalid_double:
                case MAPWarningType.semantic_invalid_date:
                case MAPWarningType.semantic_invalid_metadatarefpoint:
                    return WarningSeverityLevel.Minor;
                // Fatal covers failed image loading and eight CorruptData_ kinds; CorruptData_3DS
                // is the one CorruptData_ kind rated Major.
                case MAPWarningType.texture_loading_failed:
                case MAPWarningType.CorruptData_IB_NO_INDICES:
                case MAPWarningType.CorruptData_IB_INVALID_INDEX:
                case MAPWarningType.CorruptData_TEXTURECOORD_I_MISMATCH2:
                case MAPWarningType.CorruptData_TEXTURECOORD_MISMATCH2:
                case MAPWarningType.CorruptData_NORMAL_MISMATCH3:
                case MAPWarningType.CorruptData_TEXTURECOORDS_NOTEXTURE:
                case MAPWarningType.CorruptData_TEXTURECOORD_MISMATCH1:
                case MAPWarningType.CorruptData_TEXTURECOORD_I_MISMATCH1:
                    return WarningSeverityLevel.Fatal;
                // All twelve dev_ kinds that Text lists are rated BugReport.
                case MAPWarningType.dev_NO_ID:
                case MAPWarningType.dev_NO_TYPE:
                case MAPWarningType.dev_NO_EXTERIOR1:
                case MAPWarningType.dev_NO_EXTERIOR2:
                case MAPWarningType.dev_NORMAL_MISMATCH1:
                case MAPWarningType.dev_NORMAL_MISMATCH2:
                case MAPWarningType.dev_NO_INTERIOR1:
                case MAPWarningType.dev_NO_INTERIOR2:
                case MAPWarningType.dev_IB_AND_INTERIOR:
                case MAPWarningType.dev_EXCEPTION_IN_TEXTUREPROVIDER:
                case MAPWarningType.dev_Zip_semantic:
                case MAPWarningType.dev_EXCEPTION_IN_WORLDFILE:
                    return WarningSeverityLevel.BugReport;
                // general_data_importer is the only kind rated Other, and
                // no_spatial_referencing_system the only one rated Unrelevant.
                case MAPWarningType.general_data_importer:
                    return WarningSeverityLevel.Other;
                case MAPWarningType.no_spatial_referencing_system:
                    return WarningSeverityLevel.Unrelevant;
            }

            // Only a kind that no case names gets here, since every case returns; it pauses an
            // attached debugger and then answers Unknown.
            if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
            return WarningSeverityLevel.Unknown;
        }

        /// <summary>
        /// Sorts a kind into Geometry, Texture or Other. Unlike Text and Severity, a kind not
        /// listed becomes Other silently, with no debugger break.
        /// </summary>
        public static MAPWarningTypeGroupType MAPWarningTypeGroup(MAPWarningType type)
        {
            switch (type)
            {
                case MAPWarningType.double_vertices1:
                case MAPWarningType.double_vertices2:
                case MAPWarningType.ring_not_closed1:
                case MAPWarningType.ring_not_closed2:
                case MAPWarningType.degenerated_ring1:
                case MAPWarningType.interior_degenerated:
                case MAPWarningType.interior_degenerated_all:
                case MAPWarningType.triangulation_failed:
                case MAPWarningType.useless_geometrie1:
                case MAPWarningType._3ds_32bit_indices_not_supported:
                    // _3ds_32bit_indices_not_supported counts as Geometry even though Severity
                    // rates it Major while most kinds in this group are Minor.
                    return MAPWarningTypeGroupType.Geometry;
                case MAPWarningType.same_texture_but_different_filename:
                case MAPWarningType.texturecoord_mismatch:
                case MAPWarningType.texturefile_not_found:
                case MAPWarningType.texturedirectory_not_found:
                case MAPWarningType.texture_loading_failed:
                case MAPWarningType.CorruptData_TEXTURECOORD_I_MISMATCH2:
                case MAPWarningType.CorruptData_TEXTURECOORD_MISMATCH2:
                case MAPWarningType.CorruptData_TEXTURECOORDS_NOTEXTURE:
                case MAPWarningType.CorruptData_TEXTURECOORD_MISMATCH1:
                case MAPWarningType.CorruptData_TEXTURECOORD_I_MISMATCH1:
                    return MAPWarningTypeGroupType.Texture;
                // This label only falls through into default, so CorruptData_NORMAL_MISMATCH3 is
                // grouped as Other, not as Geometry or Texture.
                case MAPWarningType.CorruptData_NORMAL_MISMATCH3: 
                default:
                   return MAPWarningTypeGroupType.Other;
            }
        }

        /// <summary>
        /// Kurzbeschreibung des Fehlers
        /// </summary>
        public static string GermanShortDescription(MAPWarningType type)
        {
            // Several kinds share one label by falling through, for example both double_vertices
            // kinds give the same text, and so do both ring_not_closed kinds.
            switch (type)
            {
                case MAPWarningType.no_spatial_referencing_system: return "kein Referenzsystem (SRID)";
                case MAPWarningType.useless_geometrie1: return "Nicht benutzte Punkte";
                case MAPWarningType.double_vertices1:
                case MAPWarningType.double_vertices2: return "Doppelte Punkte";
                case MAPWarningType.same_texture_but_different_filename: return "Gleiche Textur mit unterschiedlichem Namen";
                case MAPWarningType.building_empty: return "Leeres Gebäude";
                case MAPWarningType.building_dropped_kept_original: return "Gebäude bereits vorhanden -> Original behalten";
                case MAPWarningType.building_dropped_took_new: return "Gebäude bereits vorhanden -> Vorhandenes ersetzt";
                case MAPWarningType.implicit_dropped_kept_original: return "Implizite Geometrie bereits vorhanden -> Original behalten";
                case MAPWarningType.implicit_dropped_took_new: return "Implizite Geometrie bereits vorhanden -> Vorhandenes ersetzt";
                case MAPWarningType.geometrie_min_coordinate_null: return "Gebäude auf Nullpunkt (Fußpunkt auf 0m)";
                case MAPWarningType.geometry_coordinate_wrong: return "Koordinate ist im angegebenen Koordinatensystem ungültig";
                case MAPWarningType.tingeometry_coordinate_wrong: return "Geländekoordinate ist im angegebenen Koordinatensystem ungültig";
                case MAPWarningType.no_building_id: return "Gebäude ID fehlt -> ID generiert";
                case MAPWarningType.double_semantic_attribute: return "Gebäudeattribut doppelt definiert";
                case MAPWarningType.building_dropped_semantic_dropped: return "Alte Gebäudeattribute wurden beim Überschreiben des Gebäudes durch neue ersetzt";
                case MAPWarningType.ring_not_closed1:
                case MAPWarningType.ring_not_closed2: return "LinearRing nicht geschlossen";
                case MAPWarningType.texturecoord_mismatch: return "Texturkoordinaten doppelter Punkte sind unterschiedlich";
                case MAPWarningType.degenerated_ring1:
                case MAPWarningType.interior_degenerated: return "Polygon hat weniger als 3 Punkte";
                case MAPWarningType.interior_degenerated_all: return "Alle Interior verworfen";
                case MAPWarningType.triangulation_failed: return "Polygon ist Linie";

                case MAPWarningType.general_data_importer: return "Unbestimmter Fehler bei der Verarbeitung. Wenn dies Auftritt, informieren Sie uns bitte";
                case MAPWarningType.texturefile_not_found: return "Textur nicht gefunden";
                case MAPWarningType.texturedirectory_not_found: return "Ordner mit Textur nicht gefunden";
                case MAPWarningType.texture_loading_failed: return "Datei konnte nicht als Bild geöffnet werden";

                case MAPWarningType.appearance_theme1: return "Das angegebene appearanceTheme wurde nicht gefunden";
                case MAPWarningType.appearance_theme2: return "appearanceTheme angegeben, obwohl das Modell keins verwendet";
                case MAPWarningType.appearance_theme3: return "Kein appearanceTheme angegeben, obwohl das Modell eins verwendet";

                case MAPWarningType.double_semantic_attribute2: return "Verschiedene Werte für gleiches Gebäudeattribut (erstes Vorkommnis behalten)";
                case MAPWarningType.surface_double_id: return "Doppelte Flächen ID";
                case MAPWarningType.building_dropped_no_geometry: return "Gebäude enthält keine Geometrie";
                case MAPWarningType.semantic_dropped_too_big: return "Das MelnoNo des Gebäudes wurde wegen zu großen Datenvolumen verworfen. Die Geometrie wurde importiert.";
                case MAPWarningType.semantic_dropped_lod_exists: return "Für ein Gebäude wurde ein weiteres LOD importiert. Das MelnoNo der vorhandenen Gebäude ging verloren und wurde durch das neue ersetzt.";
                case MAPWarningType.no_worldfile: return "Worldfile nicht gefunden";
                case MAPWarningType.CorruptData_TEXTURECOORDS_NOTEXTURE: return "Texturkoordinaten aber keine Texture gesetzt. Fläche bleibt untexturiert.";
                case MAPWarningType.CorruptData_TEXTURECOORD_MISMATCH1:
                case MAPWarningType.CorruptData_TEXTURECOORD_I_MISMATCH1: return "Textur aber keine Texturkoodinaten gesetzt. Fläche bleibt untexturiert";
                case MAPWarningType.CorruptData_TEXTURECOORD_I_MISMATCH2:
                case MAPWarningType.CorruptData_TEXTURECOORD_MISMATCH2: return "Falsche Anzahl an Texturkoordinaten. Fläche bleibt untexturiert.";
                default:
                    // A kind without a label gets a placeholder whose suffix depends on its
                    // numeric value, tested from the top band down: above 500 gives a bug-report
                    // suffix, 401 to 500 fatal, 301 to 400 major, 201 to 300 minor, 101 to 200
                    // inform, and 100 or less unknown. For example 250 fails the tests for 500,
                    // 400 and 300, passes the test for 200 and gives [no description #250]
                    // (minor).
                    if ((int)type > 500)
                        return  "[no description #" + (int)type + "] (bug@RENRODOR)";
                    if ((int)type > 400)
                        return "[no description #" + (int)type + "] (fatal)";
                    if ((int)type > 300)
                        return "[no description #" + (int)type + "] (major)";
                    if ((int)type > 200)
                        return "[no description #" + (int)type + "] (minor)";
                    if ((int)type > 100)
                        return "[no description #" + (int)type + "] (inform)";
                    return "[no description #" + (int)type + "] (unknown)";            
            }
        }
    }

    /// <summary>
    /// Holds the results of an import run. The counters are plain properties set from outside. The
    /// dictionaries group LogDetail lists by warning kind or by a heading string.
    /// </summary>
    [Serializable]
    public class ImportLog : IImportLog
    {
        /// <summary>
        /// One reported message for one input file, with a count of how often it occurred. Two
        /// details are equal when Detail and iInputFile match, whatever their counts, and
        /// GetHashCode also leaves the count out.
        /// </summary>
        [Serializable]
        public class LogDetail
        {
            /// <summary>
            /// Repetition count; GetText prints an Nx prefix only when it is above 1.
            /// </summary>
            public int OccuranceCount;
            public string Detail;
            /// <summary>
            /// Index into the log's file-name list from GetStringListIndex, or -1 for a detail with
            /// no file, as GetText treats it.
            /// </summary>
            public int iInputFile;

            public override bool Equals(object obj)
            {
                LogDetail det = obj as LogDetail;
                if (det != null)
                {
                    return (det.Detail == Detail && det.iInputFile==iInputFile);
                }
                // Anything that is not a LogDetail falls back to object's reference equality,
                // which is false for a different object.
                return base.Equals(obj);
            }

            public override int GetHashCode()
            {
                // Detail must be non-null here or this call throws. For a Detail hash h and file
                // index 2 the result is 29*h + 2, wrapping around in the default unchecked
                // context.
                int hc = Detail.GetHashCode();
                hc = 29 * hc + iInputFile.GetHashCode();
                return hc;
            }
        }

        #region Statistik Member
        /// <summary>
        /// Statistics counters with plain get and set; this class reads and writes none of them, so
        /// callers keep them current.
        /// </summary>
        public int iInfos { get; set; }
        public int iInfoOccurrence { get; set; }
        public int iWarnings { get; set; }
        public int iTotalWarningOccurrence { get; set; }
        public int iGeometryWarningOccurrence { get; set; }
        public int iTextureWarningOccurrence { get; set; }
        public int iOtherWarningOccurrence { get; set; }
        #endregion

        #region
        /// <summary>
        /// Keyed by heading text. GetImportedObjectsStats reports only the six headings it knows,
        /// so other keys are stored but never shown there.
        /// </summary>
        public readonly Dictionary<string, List<LogDetail>> ImportedObjectsInfo = new Dictionary<string, List<LogDetail>>();
        /// <summary>
        /// Lists of details for each warning kind in each category; each dictionary is read by its
        /// matching getter through GetText.
        /// </summary>
        public readonly Dictionary<MAPWarningType, List<LogDetail>> Infos = new Dictionary<MAPWarningType, List<LogDetail>>();
        public readonly Dictionary<MAPWarningType, List<LogDetail>> GeometryWarnings = new Dictionary<MAPWarningType, List<LogDetail>>();
        public readonly Dictionary<MAPWarningType, List<LogDetail>> TextureWarnings = new Dictionary<MAPWarningType, List<LogDetail>>();
        public readonly Dictionary<MAPWarningType, List<LogDetail>> OtherWarnings = new Dictionary<MAPWarningType, List<LogDetail>>();

        /// <summary>
        /// Interning pair: _listStrings maps an index to a file name and _dicStrings maps a name to
        /// its index. Both grow together and nothing removes entries, so indices stored in
        /// LogDetail stay valid.
        /// </summary>
        private readonly List<string> _listStrings = new List<string>();
        private readonly Dictionary<string, int> _dicStrings = new Dictionary<string, int>();

        /// <summary>
        /// Returns the stored index for a known name or appends a new one. The first new name gets
        /// 0, the next new one 1, and later calls with the first name keep returning 0. A null name
        /// makes the dictionary lookup throw.
        /// </summary>
        public int GetStringListIndex(string inputFile)
        {
            int iIndex;
            if (_dicStrings.TryGetValue(inputFile, out iIndex)) { return iIndex; }

            // The index is taken from the count before adding, so it equals the new name's
            // position in the list.
            iIndex = _listStrings.Count;
            _dicStrings.Add(inputFile, iIndex);
            _listStrings.Add(inputFile);
            return iIndex;
        }
        #endregion

        #region Methods


        /// <summary>
        /// Fills two parallel arrays, headings and lines, sized to the number of keys in
        /// ImportedObjectsInfo.
        /// </summary>
        public void GetImportedObjectsStats(out string[] description, out List<string>[] occurances)
        {
            // With no entries both arrays have length zero rather than being null. If some keys
            // are not among the six headings, the slots after the last filled one stay null.
            description = new string[ImportedObjectsInfo.Count];
            occurances = new List<string>[ImportedObjectsInfo.Count];

            if (ImportedObjectsInfo.Count > 0)
            {
                int i = 0;
                // Report order of the headings. A heading absent from the dictionary is skipped
                // without leaving a gap, so filled slots start at 0 and stay packed.
                string[] keys = {   "Importierte Gebäude", 
                                    "Importierte Gebäude (Total)", 
                                    "Importierte Geländepunkte",  
                                    "Importierte Geländepunkte (Total)", 
                                    "Importierte Geländetexturen", 
                                    "Importierte Geländetexturen (Total)" };

                foreach (string sKey in keys)
                {
                    if (ImportedObjectsInfo.ContainsKey(sKey))
                    {
                        description[i] = sKey;
                        List<string> sList = new List<string>();

                        foreach (LogDetail detail in ImportedObjectsInfo[sKey])
                        {
                            // Each line reads file: detail, using the interned name. Details here
                            // need a real file index, since -1 is outside the list's range.
                            string sInputFile = _listStrings[detail.iInputFile];
                            sList.Add(sInputFile + ": " + detail.Detail);
                        }
                        occurances[i] = sList;
                        ++i;
                    }
                }
            }
        }

        /// <summary>
        /// The four public getters differ only in the dictionary they pass to GetText.
        /// </summary>
        public void GetInfos(out string[] description, out List<string>[] occurances)
        {
            GetText(Infos, out description, out occurances);
        }

        public void GetGeometryWarnings(out string[] description, out List<string>[] occurances)
        {
            GetText(GeometryWarnings, out description, out occurances);
        }

        public void GetTextureWarnings(out string[] description, out List<string>[] occurances)
        {
            GetText(TextureWarnings, out description, out occurances);
        }

        public void GetOtherWarnings(out string[] description, out List<string>[] occurances)
        {
            GetText(OtherWarnings, out description, out occurances);
        }

        
        /// <summary>
        /// Turns one warning dictionary into parallel arrays: one German heading per kind in the
        /// dictionary's enumeration order, and one list of lines per kind with one line per
        /// LogDetail.
        /// </summary>
        private void GetText(Dictionary<MAPWarningType, List<LogDetail>> dic, out string[] description, out List<string>[] occurances)
        {
            description = new string[dic.Count];
            occurances = new List<string>[dic.Count];
            int i = 0;
            foreach (KeyValuePair<MAPWarningType, List<LogDetail>> pair in dic)
            {
                // The heading comes from GermanShortDescription, so a kind without a label shows
                // the numbered placeholder.
                description[i] = MAPWarningType_to.GermanShortDescription(pair.Key);

                List<string> list = new List<string>();
                foreach (LogDetail detail in pair.Value)
                {
                    string textOccurs;
                    // The file note depends on file index and count. A file a.gml with count 4
                    // gives (4x in a.gml), and with count 1 gives (a.gml). With no file, count 4
                    // gives (4x) and count 1 gives no note.
                    if (detail.iInputFile != -1)
                    {
                        string textMulti = (detail.OccuranceCount > 1 ? detail.OccuranceCount + "x in " : "");
                        string textFile = _listStrings[detail.iInputFile];
                        textOccurs = "(" + textMulti + textFile + ")";
                    }
                    else if (detail.OccuranceCount > 1)
                    {
                        textOccurs = "(" + detail.OccuranceCount + "x)";
                    }
                    else
                    {
                        textOccurs = "";
                    }

                    // Detail and note are joined by one space, e.g. Wall A (2x in a.gml). Without
                    // a detail the line is just the note, which may be an empty string.
                    if (!string.IsNullOrEmpty(detail.Detail))
                    {
                        list.Add(detail.Detail + (string.IsNullOrEmpty(textOccurs) ? "" : " " + textOccurs));
                    }
                    else
                    {
                        list.Add(textOccurs);
                    }
                }
                occurances[i] = list;
                ++i;
            }
        }
        #endregion
    }
}
