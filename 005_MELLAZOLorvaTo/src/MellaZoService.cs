/*
 * Holds fixed file-system locations and user-facing message texts as constants, and makes sure the
 * base, log and tool directories exist. Absolute paths are rooted at C:\MAP_ROOT. The entries
 * without a drive are relative and end in a backslash, so a file or folder name can be appended to
 * them. Message texts come in pairs: a short title whose name ends in Tag and a longer body. Many
 * of them are format strings with {0} and {1} placeholders.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Win32;
using System.Security.Principal;
namespace MELLAZO.LorvaTo
{
    /// <summary>
    /// Feste Pfade und Meldungstexte der Plattform.
    /// </summary>
    public static class MellaZoService
    {

        /// <summary>
        /// PathLogs and PathClusterConfigs are built from this constant, while the tool paths
        /// repeat its text literally.
        /// </summary>
        public const string PathBase = "C:\\MAP_ROOT\\"; /// MELLAZO Basisverzeichnis

        /// <summary>
        /// Ort für extern aufgerufene Tools 
        /// </summary>
        public const string PathExternalTools = "C:\\MAP_ROOT\\Tools\\";

        /// DEBUG DEBUG Installer MUSS DIES BEACHTEN!
        public const string DEBUGUpload = "C:\\MAP_UPLOAD\\";

        /// <summary>
        /// Constant concatenation is evaluated at compile time and gives C:\MAP_ROOT\Log\.
        /// </summary>
        public const string PathLogs = PathBase + "Log\\"; /// Ort für alle Logdateien
        public const string PathClusterConfigs = PathBase + "ClusterConfigs\\"; /// Ort für alle temporären ClusterConfigs
        /// <summary>
        /// Resolves to C:\MAP_ROOT\ClusterConfigs\clusterconfig.xml.
        /// </summary>
        public const string PathClusterConfigXml = PathClusterConfigs + "clusterconfig.xml"; ///Name der Datei, die die anderen Cluster-Komponenten für den ApplicationHost bereitstellt

        public const string PathPGTableSpace = "database\\"; // Der beim Aufruf von postgres -D PathPGTableSpace hinterlegte tablespace für die Postgresinstallation
        public const string PathUserLogImport = "Logs\\Import\\"; /// Ort für die Importlogs
        public const string PathUserTempOutput = "Temp\\"; /// Ort für temporäre raw-Daten z.B. bei der Aufbereitung durch die .. => DBconverter

        /// <summary>
        /// Relative folder names, like the ones above, with a trailing backslash so a name can be
        /// appended.
        /// </summary>
        public const string PathSurfaceTexture = "SurfaceTextures\\";
        public const string PathTerrainTexture = "TerrainTextures\\";

        public const string PatternFTPDownload = "{0}\\ftproot\\download\\";
        public const string PatternFTPUpload = "{0}\\ftproot\\upload\\";

        /// <summary>
        /// {1} appears twice, so a profile named P with id 7 gives P (7)\ImportOverview_7.xml.
        /// </summary>
        public const string PatternUserLogOverview = "{0} ({1})\\ImportOverview_{1}.xml"; /// Basisverzeichnis der ProblemReceiver Logdateien für den Benutzer. Configs legen einen Unterordner an. Hier: ImportProfilname _ImportId
        public const string PatternUserLogDetail = "{0} ({1})\\ImportDetails_{1}.xml"; /// Basisverzeichnis der ProblemReceiver Logdateien für den Benutzer. Configs legen einen Unterordner an. Hier: ImportProfilname _ImportId


        /// <summary>
        /// Spelled out in full rather than built from PathExternalTools, so changing that constant
        /// does not move this path or PathIDTFConverter.
        /// </summary>
        public const string PathLatexExe = "C:\\MAP_ROOT\\Tools\\miktex\\miktex\\bin\\pdflatex.exe"; /// Pfad um auf latex.exe aufzurufen

        public const string PathIDTFConverter = "C:\\MAP_ROOT\\Tools\\IDTFConverter\\IDTFConverter.exe"; ///Pfad um auf den IDTFConverter aufzurufen

       

        /// <summary>
        /// MessageBox.Show Texte bei Problemen.
        /// Es werden Overview und Detaildateien erstellt, über den Status informiert diese MessageBox.
        /// </summary>
        public const string ImportSucessfulTag = "Import \"{0}\" erfolgreich abgeschlossen";
        /// <summary>
        /// Bodies that contain both {0} and {1} need two arguments. String.Format throws
        /// FormatException when a placeholder index has no argument, for example ImportFailed
        /// called with only a name.
        /// </summary>
        public const string ImportSucessful = "Der Importvorgang \"{0}\" ist abgeschlossen. Die Modelldaten stehen nun zur Aufbereitung zur Verfügung.";
        public const string ImportFailedTag = "Fehler beim Import \"{0}\"";
        public const string ImportFailed = "Beim Importvorgang \"{0}\" ({1}) ist ein Fehler aufgetreten. Um die Ursache herauszufinden, können Sie sich bei Problemen an den Plattformbetreiber wenden.";
        public const string ImportFailedFormat = "Importformat nicht unterstützt oder Format nicht erkannt. Unbekannte Dateiendung {0} bei {1}.";
        public const string ImportFailedService = "Beim Importvorgan \"{0}\" ({1}) ist ein Fehler aufgetreten. Der Service wurde vom Plattformbetreiber kurzzeitig beendet. Bitte führen Sie den Import erneut durch.";

        public const string DecompressSucessfulTag = "Archiv \"{0}\" entpackt";
        public const string DecompressSucessful = "Das Archiv \"{0}\" wurde erfolgreich ins Benutzer-Verzeichnis entpackt. ";
        public const string DecompressFailedTag = "Fehler beim Entpacken";
        public const string DecompressFailed = "Beim Entpacken von \"{0}\" ist ein Fehler aufgetreten. Bitte wenden Sie bei Problemen an den Plattformbetreiber.";
        public const string DecompressFailedZip = "Fehler im Zip-Archiv {0}";
        public const string DecompressFailedFormat = "Archiv {0} kann nicht entpackt werden. Es werden nur .zip Dateien unterstützt.";

        public const string ExportTEMP = "Todo: ExportTEMP Message bearbeiten {0}";
        public const string ExportSucessfulTag = "Export \"{0}\" erfolgreich abgeschlossen";
        public const string ExportSucessful = "Der Exportvorgang \"{0}\" ist abgeschlossen.";
        public const string ExportFailedTag = "Fehler beim Export \"{0}\"";
        public const string ExportFailed = "Beim Exportvorgang \"{0}\" ({1}) ist ein Fehler aufgetreten. Um die Ursache herauszufinden, können Sie sich bei Problemen an den Plattformbetreiber wenden.";

        public const string DeleteSelectionTag = "Gebäudeauswahl gelöscht";
        /// <summary>
        /// Following its own text, {0} takes the number of deleted buildings and {1} the number of
        /// distinct LOD representations.
        /// </summary>
        public const string DeleteSelection = "Aus der Auswahl wurden {0} Gebäude gelöscht ({1} unterschiedliche LOD Repräsentationen)";

        public const string OtherMelnoNoImport1Tag = "Info zum Import von MelnoNo Dateien";
        public const string OtherMelnoNoImport1 = "Die gewählten Dateien enthalten keine MelnoNo Dateien. Der Import wurde abgebrochen. MelnoNo Dateien müssen diese Endungen haben: \"{0}\"";

        public const string OtherBuildingImport1Tag = "Info zum Import von Dateien mit Einzelgebäuden";
        public const string OtherBuildingImport1 = "Die gewählten Dateien enthalten keine Dateien mit Einzelgebäuden. Der Import wurde abgebrochen. Es werden die Formate mit diesen Endungen unterstützt: \"{0}\"";

        public const string OtherSemanticImport1Tag = "Info zum Import von Semantikdateien";
        public const string OtherSemanticImport1 = "Die gewählten Dateien enthalten keine Dateien mit Semantik. Der Import wurde abgebrochen. Es werden die Formate mit diesen Endungen unterstützt: \"{0}\"";

        public const string OtherTerrainTextureImport1Tag = "Info zum Import von Geländetexturen";
        public const string OtherTerrainTextureImport1 = "Die gewählten Dateien enthalten keine Bilder. Der Import wurde abgebrochen. MelnoNo Dateien müssen diese Endungen haben: \"{0}\"";

        public const string OtherTerrainImport1Tag = "Info zum Import von Terrain";
        public const string OtherTerrainImport1 = "Die gewählten Geländedateien enthalten keine unterstützten Formate. Der Import wurde abgebrochen. Unterstützte Formate sind \"{0}\"";

        public const string OtherTerrainImport2Tag = "Info zum Import von mehreren Dateien";
        /// <summary>
        /// Takes the two differing formats that were found as {0} and {1}.
        /// </summary>
        public const string OtherTerrainImport2 = "Sie können nur mehrere Dateien in gleichen Format auswählen. Der Import wurde abgebrochen, da die Formate {0} und {1} gefunden wurden";

        /// <summary>
        /// This is a static field rather than a const, because Environment.NewLine is only known at
        /// run time. It is computed when the type is initialised. The text starts with two line
        /// breaks and shows its single placeholder {0} in quotes.
        /// </summary>
        public static string OtherErrorMessage = new StringBuilder(Environment.NewLine + Environment.NewLine + "Der aufgetretener Fehler ist" + Environment.NewLine + "\"{0}\"").ToString();

        /// <summary>
        /// Runs once, before the first use of a non-constant member such as OtherErrorMessage.
        /// Reading a const never triggers it, because the compiler copies constant values into the
        /// code that uses them.
        /// </summary>
        static MellaZoService()
        {
            // Directory.CreateDirectory also creates missing parent directories. An exception
            // thrown here reaches callers as a TypeInitializationException on their first use of
            // the type.
            if (!Directory.Exists(PathBase))
                Directory.CreateDirectory(PathBase);
            if (!Directory.Exists(PathLogs))
                Directory.CreateDirectory(PathLogs);
            if (!Directory.Exists(PathExternalTools))
                Directory.CreateDirectory(PathExternalTools);
        }

    }
}
