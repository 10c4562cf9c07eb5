/*
 * Gives the program's texts as compile-time constants and its images as getters that build a new
 * blank bitmap on each read. The texts are constants and nothing is looked up at run time, so they
 * are the same under every culture, and changing a wording means changing it here.
 */
using System.Drawing;

namespace SkpWriterGUI.Properties
{
    /// <summary>
    /// Texts and images of the program. The images are blank placeholders.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Each read constructs a new 16 by 16 Bitmap, so two reads of one property give two
        /// distinct objects. A caller that keeps one holds a GDI+ object and is responsible for
        /// disposing it.
        /// </summary>
        internal static Bitmap imgAbout16 { get { return new Bitmap(16, 16); } }
        internal static Bitmap imgApplicationNew16 { get { return new Bitmap(16, 16); } }
        internal static Bitmap imgExit16 { get { return new Bitmap(16, 16); } }
        internal static Bitmap imgMailForward16 { get { return new Bitmap(16, 16); } }
        /// <summary>
        /// Built the same way, at 64 by 64 pixels.
        /// </summary>
        internal static Bitmap imgLogo { get { return new Bitmap(64, 64); } }

        internal const string strBatchConversion = "Batch conversion";
        internal const string strBatchMode = "Batch mode";
        /// <summary>
        /// Begins with a space and holds no number, so it reads as a sentence only once a count is
        /// put in front. For example, 12 followed by this text gives 12 CityGML files found in the
        /// input folder. Convert them all?
        /// </summary>
        internal const string strBatchQuestion = " CityGML files found in the input folder. Convert them all?";
        internal const string strBuilding = "Building";
        internal const string strCancelQuestion = "Do you want to cancel the running conversion?";
        internal const string strConversionAborted = "Conversion aborted";
        internal const string strConversionFailed = "Conversion failed";
        internal const string strConversionSucceeded = "Conversion succeeded";
        internal const string strConversionSuccessful = "Conversion successful";
        internal const string strElapsedTime = "Elapsed time";
        internal const string strFailedCreateMaterial = "Failed to create material";
        internal const string strFailedToCreate = "Surfaces failed to create";
        /// <summary>
        /// The value is the single word of, with no spaces around it.
        /// </summary>
        internal const string strFrom = "of";
        internal const string strHasNotBeenCreated = "has not been created";
        internal const string strImportDiffuseColor = "Import diffuse colors";
        internal const string strImportReliefFeature = "Import relief features";
        internal const string strImportTextures = "Import textures";
        internal const string strInputError = "Input error";
        internal const string strInputFile = "Input file";
        /// <summary>
        /// File dialog filter syntax: description and pattern alternate, split by |, and ;
        /// separates the patterns within one entry. The dialog therefore offers two choices:
        /// CityGML (.gml or .xml) and all files.
        /// </summary>
        internal const string strInputFilter = "CityGML files (*.gml;*.xml)|*.gml;*.xml|All files (*.*)|*.*";
        internal const string strInputNotFound = "The input file was not found.";
        internal const string strInputOutputMissing = "Please choose an input and an output file.";
        internal const string strLengthUnit = "Length unit";
        /// <summary>
        /// Belongs to index 0 of Settings.lengthUnit; strLengthUnitMeters belongs to index 1.
        /// </summary>
        internal const string strLengthUnitInches = "Inches";
        internal const string strLengthUnitMeters = "Meters";
        internal const string strLogfile = "Log file of the CityGML to SketchUp conversion";
        internal const string strNotFound = "not found";
        internal const string strOutputExists = "The output file already exists. Do you want to overwrite it?";
        internal const string strOutputFile = "Output file";
        /// <summary>
        /// Has a single entry, so the dialog offers only .skp files.
        /// </summary>
        internal const string strOutputFilter = "SketchUp files (*.skp)|*.skp";
        internal const string strOutputIsNotDirectory = "In batch mode the output must be a folder (ending in a path separator).";
        internal const string strPartiallyTriangulated = "Surfaces partially triangulated";
        /// <summary>
        /// Ends in into with no trailing space, like strSuccessfullyTriangulatedInto, so whatever
        /// text follows must bring its own leading space.
        /// </summary>
        internal const string strPartiallyTriangulatedInto = "has been partially triangulated into";
        internal const string strQuestion = "Question";
        internal const string strReliefFeature = "Relief feature";
        internal const string strStatusAddTerrainTexture = "Adding terrain texture";
        internal const string strStatusCollectingMetadata = "Collecting attributes";
        internal const string strStatusCompleteConversion = "Completing conversion";
        internal const string strStatusCreateBuilding = "Creating building";
        internal const string strStatusCreateReliefFeature = "Creating relief feature";
        internal const string strStatusFileSaved = "File saved";
        internal const string strStatusParsing = "Reading CityGML file";
        internal const string strStatusProcessFinished = "Process finished";
        internal const string strStatusProcessStarted = "Process started";
        internal const string strStatusSavingFile = "Saving file";
        internal const string strSuccessfullyCreated = "Surfaces successfully created";
        internal const string strSuccessfullyTriangulated = "Surfaces successfully triangulated";
        internal const string strSuccessfullyTriangulatedInto = "has been triangulated into";
        internal const string strSurface = "Surface";
        internal const string strTexture = "Texture";
        internal const string strTotalBuildings = "Buildings total";
        internal const string strTotalSurfaces = "Surfaces total";
        internal const string strTriangles = "triangles";
        internal const string strTrianglesSuccCreated = "triangles successfully created";
        internal const string strViewLogQuestion = "Do you want to view the log file?";
        internal const string strViewSkpQuestion = "Do you want to open the SketchUp file?";
    }
}
