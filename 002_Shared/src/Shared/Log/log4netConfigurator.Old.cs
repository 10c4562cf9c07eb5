using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Repository;
using Shared.Classes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml;

namespace Shared.Log
{
    /// <summary>
    ///     Configures log4net logging.
    /// </summary>
    /// <remarks>
    ///     Put a file named 'log4netConfig.xml' to the same directory as this file,
    ///     make sure it is always getting copied to the compiler outputs.
    ///     <para/>
    ///     Usage example:
    ///     <para/>
    ///     <code>
    ///         log4netConfiguratorOld.Configure("Application.log");
    ///     </code>
    /// </remarks>
    public static class log4netConfiguratorOld
    {
        /// <summary>
        /// Win32 console functions are used to attach to an existing console or to open a new one.
        /// </summary>
        [DllImport("kernel32", SetLastError = true)]
        static extern bool AttachConsole(int dwProcessId);
        [DllImport("kernel32", SetLastError = true)]
        public static extern bool FreeConsole();
        [DllImport("kernel32", SetLastError = true)]
        public static extern bool AllocConsole();

        /// <summary>
        ///     Full Physical path/filename to the current log file. Accounts for UAC virtualization if running detoured.
        /// </summary>
        public static string LogFilePhysical {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return InternetExplorer.GetUnvirtualizedPath(LogFile);
            }
        }

        /// <summary>
        ///     Full path/filename to the current log file.
        /// </summary>
        public static string LogFile {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _LogFile; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { _LogFile = value; }
        }

        /// <summary>
        ///     Returns true if the log4net logging has been configured (or is in the process of being configured).
        /// </summary>
        public static bool IsConfigured {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _outPath != null; }
        }

        private static string _LogFile;
        public const string ConfigurationFilename = "log4netConfig.xml";

        private static string _outPath;
        private static bool _bUseConsole;

        /// <summary>
        ///     Configures log4net logging to write to the given log file.
        /// </summary>
        /// <param name="strOutPath">
        ///     The full path of the output log file.
        /// </param>
        /// <param name="bUseConsole">
        ///     Whether or not to allocate console for this application.
        /// </param>
        /// <param name="strConfigurationFilename">
        ///     Specify a custom log config file to be used. Use null or a blank string to use the default configurator file.
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Configure(string strOutPath, bool bUseConsole = false, string strConfigurationFilename = null)
        {
            try
            {
                // check if attempting to configure the same log file
                if ((strOutPath != null) && (strOutPath == _outPath) && (bUseConsole == _bUseConsole))
                    return; // skip!

                string OutDir = Path.GetDirectoryName(strOutPath);
                // GetDirectoryName returns null for a null path or a root path. In that case the
                // method returns before any state changes.
                if (OutDir == null)
                    return; // skip!

                // The state is stored before the configuration is loaded, so IsConfigured is
                // already true during configuration. It stays true if a later step throws.
                _outPath = strOutPath;
                _bUseConsole = bUseConsole;

                // ensure there is an output directory for this file
                if (OutDir.Length != 0 && !Directory.Exists(OutDir))
                    Directory.CreateDirectory(OutDir);

                XmlDocument xmldoc;
                Stream FileStream = null;
                try
                {
                    string ConfigFilename = string.Empty;
                    if (!string.IsNullOrEmpty(strConfigurationFilename))
                        ConfigFilename = strConfigurationFilename;
                    else
                        ConfigFilename = Path.Combine(Path.GetDirectoryName(typeof(log4netConfiguratorOld).Assembly.Location), ConfigurationFilename);

                    // A custom file name that does not exist on disk also falls back to the
                    // embedded resource. That resource is always looked up by the default
                    // ConfigurationFilename.
                    if (File.Exists(ConfigFilename))
                    {
                        // its on disk file
                        FileStream = new FileStream(ConfigFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
                    }
                    else
                    {
                        // GetManifestResourceStream returns null rather than throwing when no such
                        // resource exists, hence the explicit check.
                        FileStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(ConfigurationFilename);
                        if (FileStream == null)
                            throw new Exception("Log4Net configuration missing");
                    }

                    xmldoc = new XmlDocument();
                    xmldoc.Load(FileStream);
                }
                finally
                {
                    if (FileStream != null)
                        FileStream.Dispose();
                }

                // adjust the output log file
                SetOutPath(xmldoc, strOutPath);

                // The edited document is saved into memory so that log4net is configured from the
                // modified XML, not from the original file.
                MemoryStream mem = new MemoryStream();
                xmldoc.Save(mem);
                // The stream is rewound after saving so that XmlConfigurator reads the document
                // from its start.
                mem.Position = 0;

                // Allows console support and restarting console support.
                AttachConsole(-1);
                if (bUseConsole)
                    AllocConsole();

                log4net.Config.XmlConfigurator.Configure(mem);
                mem.Close();
            }
            catch (Exception)
            {
                // This breaks into an attached debugger before the exception is rethrown to the
                // caller.
                if (Debugger.IsAttached)
                    Debugger.Break();
                throw;
            }
        }

        /// <summary>
        ///     Flushes buffered data to disk, if any is configured.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FlushBuffers()
        {
            // Flushing is best effort, so any failure while enumerating or flushing appenders is
            // swallowed.
            try
            {
                var Repository = LogManager.GetRepository();
                var Appender = Repository.GetAppenders();
                foreach (IAppender CurAppender in Appender)
                {
                    // Only buffering appenders hold unwritten events. All other appenders are
                    // skipped.
                    var BufferedAppender = CurAppender as BufferingAppenderSkeleton;
                    if (BufferedAppender != null)
                        BufferedAppender.Flush();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        ///     Disables (or suspends) log4net logging that has been setup to be on, and allows the current log file to be moved or deleted.
        ///     <para/>
        ///     Examine the result to see if you need to delete or move the current log file, or even reconfigure it to continue logging.
        ///     <para/>
        ///     If this function returns true, you can safely move or delete the current log file.
        /// </summary>
        /// <returns>
        ///     Returns true if the log file was not empty (meaning you probably want to move it somewhere safe),
        ///     otherwise returns false (on empty file or fail). 
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Shutdown()
        {
            int FilesCount = 0;
            try
            {
                // Logging is shut down first so that the file handles are released. Zero-length
                // files can only be deleted once they are no longer open.
                log4net.LogManager.Shutdown(); // shutdown log4net and any open file handles will be closed

                // The goal is to determine if the main log has been used.
                // If it was not used, then there wont be any messages in it and we can delete it.

                if (Path.GetDirectoryName(_outPath) != null)
                {
                    // set searching for files that resemble log filename (the main log might be missed)
                    var LookingFor = new List<string>(Directory.GetFiles(Path.GetDirectoryName(_outPath), Path.GetFileNameWithoutExtension(_outPath) + ".*" + Path.GetExtension(_outPath) + "*"));
                    // The first pattern also catches rolled names with text after the extension,
                    // for example "App.1.log.bak". The second pattern matches names that end
                    // exactly in the extension.
                    foreach (string Extra in Directory.GetFiles(Path.GetDirectoryName(_outPath), Path.GetFileNameWithoutExtension(_outPath) + ".*" + Path.GetExtension(_outPath)))
                        if (!LookingFor.Contains(Extra))
                            LookingFor.Add(Extra);

                    // The count starts at the number of matched files and drops by one for each
                    // empty file that is deleted. Files that are non-empty or could not be deleted
                    // remain in the count.
                    FilesCount = LookingFor.Count;

                    foreach (string File in LookingFor)
                    {
                        FileInfo fInfo = new FileInfo(File);

                        // if the log file has no contents, then delete it
                        if (fInfo.Length == 0)
                        {
                            try
                            {
                                System.IO.File.Delete(File);
                                FilesCount--;
                            }
                            catch (Exception)
                            {
                                // delete wont happen in case
                                //   - file is in use and cant be deleted
                            }

                        }
                    }
                }


            }
            catch (Exception)
            {
            }
            // The path is cleared even when the search fails. This makes IsConfigured false, so
            // the next Configure call is not skipped as a repeat.
            _outPath = null; // unset   
            // The result is true when at least one matched file was left on disk. It is false when
            // nothing matched or every match was empty and deleted.
            return (FilesCount != 0);
        }

        /// <summary>
        ///     Modifies the log4net configuration when it is laoded from resource. The remaining log4net configuration is loaded from resources only.
        /// </summary>
        /// <param name="xmldoc">
        ///     The log4net configuration to modify before configuration of log4net takes place.
        /// </param>
        /// <param name="outPath">
        ///     The output path, may include a filename (but needn't include it).
        ///     Uses a default log filename provide with the resource if filename is not given.
        ///     Uses given filename if one is provided.
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SetOutPath(XmlDocument xmldoc, string outPath)
        {
            LogFile = outPath;

            string Ext = Path.GetExtension(outPath);
            if (!string.IsNullOrEmpty(Ext))
                outPath = outPath.Replace(Ext, "");

            foreach (XmlNode Node in FindAppender(xmldoc))
                if (IsRollingFileAppender(Node))
                    foreach (XmlNode item in Node.ChildNodes)
                        switch (item.LocalName)
                        {
                            case "file":
                                // Each rolling file appender's file value becomes the
                                // output path without its extension. For example,
                                // "C:\Logs\App.log" is written as "C:\Logs\App".
                                item.Attributes["value"].Value = outPath;
                                break;
                            case "rollingStyle":
                                if (!string.IsNullOrEmpty(Ext))
                                {
                                    var Atr = item.Attributes["value"];
                                    // Every ".Date" in the rollingStyle value is replaced with the
                                    // output extension, such as ".log". When the output path has
                                    // no extension, the value is left as the resource has it.
                                    Atr.Value = Atr.Value.Replace(".Date", Ext);
                                }
                                break;
                        }
        }

        /// <summary>
        ///     Find 'appender' node in the configuration.
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static XmlNodeList FindAppender(XmlDocument node)
        {
            // Elements are matched by their literal tag name "appender" anywhere in the
            // document.
            return node.GetElementsByTagName("appender");
        }

        /// <summary>
        ///     Find if this is a rolling file appender node or not.
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool IsRollingFileAppender(XmlNode node)
        {
            var type = node.Attributes["type"];
            if (type == null)
                return false;
            // Only this exact type string counts as a rolling file appender. An assembly-qualified
            // type name does not match.
            if (type.Value == "log4net.Appender.RollingFileAppender")
                return true;
            return false;
        }
    }
}
