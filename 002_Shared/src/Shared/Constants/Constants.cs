namespace MelnoNo.Shared
{
    public class Constants
    {
        /// <summary>
        /// Folder of the user's settings files (in the application data), ending in a separator;
        /// created when missing, so a settings file can be written there at once.
        /// </summary>
        public static string UserSettingsPath
        {
            get
            {
                string strPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "MelnoNo") + System.IO.Path.DirectorySeparatorChar;
                System.IO.Directory.CreateDirectory(strPath);
                return strPath;
            }
        }

        /// <summary>
        /// The whole group is optional, so this pattern also matches an empty string where no list
        /// is present.
        /// </summary>
        public const string NamedLinkListRegex = @"(<.*?><.*?>)?";
        /// <summary>
        /// This is the same pair of lazy angle-bracket groups without the optional wrapper, so a
        /// match always consumes at least "&lt;&gt;&lt;&gt;".
        /// </summary>
        public const string FindNamedLinkListRegex = @"<.*?><.*?>";
    }
}
