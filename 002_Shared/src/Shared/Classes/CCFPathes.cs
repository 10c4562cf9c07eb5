/*
 * Derives every path of a model's semantic data from the one stored model directory: the semantics
 * folder, fixed files inside it and per-type, per-hash zip archives. Setters store nothing
 * themselves but walk up directories until they reset the model directory, so all paths stay
 * consistent.
 */
using System.IO;
using Shared.Interfaces;

namespace Shared.Classes
{
    public struct CCFPathes
    {
        string modelPath;

        public string ModelPath { get { return modelPath; } set { modelPath = value; } }

        public string SemanticPath
        {
            get { return Path.Combine(ModelPath, "semantics"); }
            // Setting "C:\m\semantics" makes ModelPath "C:\m".
            set { ModelPath = Path.GetDirectoryName(value); }
        }
        public string SemanticBenchmark
        {
            
            get { return Path.Combine(SemanticPath, "semantic.benchmark"); }
        }
        public string IDListPath
        {
            get { return Path.Combine(SemanticPath, "idlist.nsen"); }
            // The file's folder goes to the SemanticPath setter, which in turn sets ModelPath to
            // that folder's parent.
            set { SemanticPath = Path.GetDirectoryName(value); }
        }
        public string SemanticWarningPath
        {
            get { return Path.Combine(SemanticPath, "warnings.txt"); }
            set { SemanticPath = Path.GetDirectoryName(value); }
        }

        public string GlobalSemanticPath
        {
            get { return Path.Combine(SemanticPath, GlobalSemanticFile); }
        }

        public string TempIDListPath
        {
            get { return Path.Combine(SemanticPath, "idlist.nsentemp"); }
        }

        public static string GlobalSemanticFile
        {
            get { return "global.semantic"; }
        }

        public string getSemanticPath(SemanticType type)
        {
            return Path.Combine(SemanticPath, type.ToString());
        }

        public string getSemanticFile(string hash, SemanticType type)
        {
            // Calls the static overload with this instance's semantics folder.
            return getSemanticPath(SemanticPath, hash, type);
        }


        public override string ToString()
        {
            // Takes the part after the last backslash; with no backslash LastIndexOf gives -1, so
            // the whole path is returned.
            return ModelPath.Substring(ModelPath.LastIndexOf("\\") + 1);
        }

        public static string getSemanticPath(string SemanticPath, string hash, SemanticType type)
        {
            // For hash "ab" and type X this gives semantics\X\ab.semantic.X.zip.
            return Path.Combine(Path.Combine(SemanticPath, type.ToString()), hash + ".semantic." + type.ToString() + ".zip");
        }
    }
}
