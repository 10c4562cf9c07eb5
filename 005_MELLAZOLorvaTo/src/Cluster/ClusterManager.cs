/*
 * Loads a cluster layout from a fixed XML file. For each listed worker, it parses every file in
 * that worker's folder as an owner config. It then answers lookups from an owner name to its
 * worker, host, database and filesystem root. Loading is lazy: each property and lookup calls
 * ReadClusterConfigs while m_ClusterCfg is null, so only the first access reads the disk.
 * ReadClusterConfigs rebuilds all maps from scratch and, on any failure, sets m_ClusterCfg back to
 * null before rethrowing, so the next access tries again. The constructor flag decides whether
 * returned roots use each worker's local or remote path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

using MELLAZO.LorvaTo.Domain.Administration;

namespace MELLAZO.LorvaTo.Cluster
{
    public class ClusterManager : IOwnerPathProvider
    {
        /// <summary>
        /// Set once at construction; makes GetOwnerPath and GetMapRoot use LocalMapRootPath instead
        /// of RemoteMapRootPath.
        /// </summary>
        private readonly bool m_bOnLocalMachine;
        /// <summary>
        /// Every owner config from every worker folder, in the order the workers and then their
        /// files were read.
        /// </summary>
        private readonly List<OwnerConfig> m_listOwnerConfigs;
        /// <summary>
        /// Keyed by the lowercased worker name with the default case-sensitive comparer, so callers
        /// must look up in lower case. A worker whose folder holds no files still gets an empty
        /// list.
        /// </summary>
        private readonly Dictionary<string, List<OwnerConfig>> m_dicOwnerConfigsByWorkerName;
        /// <summary>
        /// Null until the cluster file deserializes; whether it is null is the whole initialization
        /// flag.
        /// </summary>
        private ClusterConfig m_ClusterCfg;

        /// <summary>
        /// Worker lookups ignore case because their keys are lowercased; owner names are stored
        /// exactly as they appear in the file and looked up ignoring case.
        /// </summary>
        private readonly Dictionary<string, ClusterConfigWorker> m_dicWorkerByName; // Key: name.tolower
        private readonly Dictionary<string, ClusterConfigWorker> m_dicWorkerByHost; // Key: hostname.tolower
        private readonly Dictionary<string, OwnerConfig> m_dicOwnerConfigByName; // Key: ownername, any case

        /// <summary>
        /// Triggers the lazy read and returns the internal list itself, so a caller's changes are
        /// seen by every other user of this manager.
        /// </summary>
        public List<OwnerConfig> OwnerConfigs
        {
            get 
            {
                if (!bClusterInitialized)
                {
                    ReadClusterConfigs();
                }
                return m_listOwnerConfigs; 
            }
        }

        public Dictionary<string, List<OwnerConfig>> OwnerConfigsByWorkerName
        {
            get
            {
                if (!bClusterInitialized)
                {
                    ReadClusterConfigs();
                }
                return m_dicOwnerConfigsByWorkerName;
            }
        }

        public ClusterConfig ClusterCfg
        {
            get
            {
                if (!bClusterInitialized)
                {
                    ReadClusterConfigs();
                }
                return m_ClusterCfg;
            }
        }

        /// <summary>
        /// Becomes true as soon as the cluster file is deserialized, before the workers are read,
        /// and false again if the read then fails.
        /// </summary>
        public bool bClusterInitialized
        {
            get
            {
                return !(m_ClusterCfg == null);
            }
        }

        /// <summary>
        /// Only allocates empty maps; no file is touched until the first lookup or an explicit
        /// ReadClusterConfigs.
        /// </summary>
        public ClusterManager(bool bOnLocalMachine)
        {
            m_bOnLocalMachine = bOnLocalMachine;
            m_listOwnerConfigs = new List<OwnerConfig>();
            m_dicOwnerConfigsByWorkerName = new Dictionary<string, List<OwnerConfig>>();
            m_dicWorkerByName = new Dictionary<string, ClusterConfigWorker>();
            m_dicWorkerByHost = new Dictionary<string, ClusterConfigWorker>();
            // Only the owner map compares keys ignoring case; the worker maps rely on lowercased
            // keys instead.
            m_dicOwnerConfigByName = new Dictionary<string, OwnerConfig>(StringComparer.OrdinalIgnoreCase);
        }

        #region ClusterInfo parsing

        /// <summary>
        /// Clearing all maps first lets this run again to reload without duplicate-key errors. It
        /// throws in these cases: the cluster file or a worker folder is missing, MasterHost is
        /// empty, two workers share a name or host ignoring case, an owner file names a host other
        /// than its worker's, or an owner name repeats.
        /// </summary>
        public void ReadClusterConfigs()
        {
            try
            {
                m_listOwnerConfigs.Clear();
                m_dicOwnerConfigsByWorkerName.Clear();
                m_dicWorkerByName.Clear();
                m_dicWorkerByHost.Clear();
                m_dicOwnerConfigByName.Clear();

                // global Config

                FileStream fs = new FileStream(@"C:\MAP_ROOT\ClusterConfigs\clusterconfig.xml", FileMode.Open);
                XmlSerializer xmls = new XmlSerializer(typeof(ClusterConfig));
                // m_ClusterCfg is assigned before the workers are read; if a later step throws,
                // it is reset so that bClusterInitialized is false and the next call reads again.
                m_ClusterCfg = (ClusterConfig)xmls.Deserialize(fs);
                fs.Close();
            
                // A missing or empty MasterHost aborts the whole load; the message names the
                // expected element.
                if (String.IsNullOrEmpty(m_ClusterCfg.MasterHost))
                {
                    throw new Exception(@"In C:\MAP_ROOT\ClusterConfigs\clusterconfig.xml fehlt das Element " + Environment.NewLine + "<MasterHost>ip-adresse</MasterHost>");
                }

                foreach (var oc in m_ClusterCfg.Workers)
                {
                    // Dictionary.Add throws on a repeated key, so workers named "A" and "a"
                    // collide here.
                    m_dicWorkerByName.Add(oc.Name.ToLower(), oc);
                    m_dicWorkerByHost.Add(oc.Host.ToLower(), oc);

                    // Owner files live in a subfolder named exactly like the worker. Every file in
                    // it is parsed, whatever its extension, and a missing folder makes GetFiles
                    // throw.
                    string strPath = @"C:\MAP_ROOT\ClusterConfigs\" + oc.Name;
                    string[] ownerConfigFiles = Directory.GetFiles(strPath);
                    m_dicOwnerConfigsByWorkerName.Add(oc.Name.ToLower(), new List<OwnerConfig>());
                    foreach (var f in ownerConfigFiles)
                    {
                        XmlSerializer ownerSerializer = new XmlSerializer(typeof(OwnerConfig));
                        FileStream ownerStream = new FileStream(f, FileMode.Open, FileAccess.Read);
                        OwnerConfig o = (OwnerConfig)ownerSerializer.Deserialize(ownerStream);
                        ownerStream.Close();

                        // This is an exact, case-sensitive comparison: "Srv1" in the owner file
                        // against "srv1" for the worker throws, even though host lookups elsewhere
                        // ignore case.
                        if (o.Host != oc.Host)
                        {
                            throw new Exception("Found different Hostnamen in same worker." + Environment.NewLine + f);
                        }
                        m_listOwnerConfigs.Add(o);
                        m_dicOwnerConfigsByWorkerName[oc.Name.ToLower()].Add(o);
                        // The owner name is the key as written in the file; a duplicate owner name,
                        // in any case, across workers throws.
                        m_dicOwnerConfigByName.Add(o.OwnerName, o);
                    }
                }
            }
            catch (Exception)
            {
                // The maps may hold a partial load here; the next read, which this null triggers,
                // clears them again.
                m_ClusterCfg = null;
                // Stops in an attached debugger before the exception goes on; without a debugger
                // this has no effect.
                if (Debugger.IsAttached) { Debugger.Break(); } 
                throw;
            }
        }

        /// <summary>
        /// Two lookups: the owner name gives the owner config, and that config's lowercased host
        /// gives the worker. An unknown owner, or a host no worker declares, ends in
        /// KeyNotFoundException.
        /// </summary>
        public ClusterConfigWorker GetWorkerConfig4Owner(string owner)
        {
            if (!bClusterInitialized)
            {
                ReadClusterConfigs();
            }
            OwnerConfig ownerCfg = m_dicOwnerConfigByName[owner]; // Exception when not existing
            return m_dicWorkerByHost[ownerCfg.Host.ToLower()]; // Exception when not existing
        }

        public string GetHost4Name(string name)
        {
            if (!bClusterInitialized)
            {
                ReadClusterConfigs();
            }
            return m_dicWorkerByName[name.ToLower()].Host; // Exception when not existing
        }

        public string GetName4Host(string host)
        {
            if (!bClusterInitialized)
            {
                ReadClusterConfigs();
            }
            return m_dicWorkerByHost[host.ToLower()].Name; // Exception when not existing
        }

        /// <summary>
        /// Fills all three outputs or throws. databasehost falls back to the owner's host when
        /// DatabaseHost is null or empty; e.g. Host "srv1" with no DatabaseHost gives databasehost
        /// "srv1".
        /// </summary>
        public void GetOwnerInfo(string owner, out string host, out string database, out string databasehost)
        {
            if (!bClusterInitialized)
            {
                ReadClusterConfigs();
            }

            OwnerConfig ownerCfg;
            try
            {
                ownerCfg = m_dicOwnerConfigByName[owner]; // Exception when not existing
            }
            catch (Exception)
            {
                if (Debugger.IsAttached) { Debugger.Break(); }
                throw;
            }
            host = ownerCfg.Host;
            database = ownerCfg.Database;
            if (String.IsNullOrEmpty(ownerCfg.DatabaseHost))
            {
                databasehost = host; // if not defined, local machine will be used
            }
            else
            {
                databasehost = ownerCfg.DatabaseHost;
            }
        }

        /// <summary>
        /// Returns the stored object itself, so edits to it affect every later lookup for that
        /// owner.
        /// </summary>
        public OwnerConfig GetOwnerConfig(string owner)
        {
            if (!bClusterInitialized)
            {
                ReadClusterConfigs();
            }
            OwnerConfig ownerCfg = m_dicOwnerConfigByName[owner]; 
            return ownerCfg;
        }

        #endregion ClusterInfo parsing


        #region public methods of IManager
        public string GetOwnerPath(string ownerName)
        {
            var owner = new ModelOwner(ownerName);
            return GetOwnerPath(owner);
        }

        /// <summary>
        /// Joins the worker's local or remote map root and the owner's RootDir with a backslash;
        /// e.g. root "D:\maps" and RootDir "x" give "D:\maps\x".
        /// </summary>
        public string GetOwnerPath(ModelOwner owner)
        {
            if (!bClusterInitialized)
            {
                ReadClusterConfigs();
            }

            OwnerConfig ownerCfg = m_dicOwnerConfigByName[owner.Name.ToLower()]; // Exception when not existing
            ClusterConfigWorker wc = m_dicWorkerByHost[ownerCfg.Host.ToLower()]; // Exception when not existing

            if (m_bOnLocalMachine)
                return wc.LocalMapRootPath + '\\' + owner.RootDir;
            else
                return wc.RemoteMapRootPath + '\\' + owner.RootDir;
        }

        /// <summary>
        /// Rooted paths are refused. Otherwise the owner path from GetOwnerPath and the relative
        /// path are joined with a backslash, e.g. "data\a.tif" becomes "&lt;owner
        /// path&gt;\data\a.tif".
        /// </summary>
        public string GetAsAbsolutePathFromOwner(ModelOwner owner, string relativePath)
        {
            if (Path.IsPathRooted(relativePath))
                throw new Exception("file must be relative to Owners root directory");

            if (!bClusterInitialized)
            {
                ReadClusterConfigs();
            }

            string absPath;
            if (relativePath.StartsWith(@"\") || relativePath.StartsWith(@"/"))
                absPath = GetOwnerPath(owner) + relativePath;
            else
                absPath = GetOwnerPath(owner) + '\\' + relativePath;

            return absPath;
        }

        /// <summary>
        /// Same joining rules as the ModelOwner overload; GetOwnerPath(string) turns the name into
        /// a ModelOwner.
        /// </summary>
        public string GetAsAbsolutePathFromOwner(string ownerName, string relativePath)
        {
            if (Path.IsPathRooted(relativePath))
                throw new Exception("file must be relative to Owners root directory");

            if (!bClusterInitialized)
            {
                ReadClusterConfigs();
            }

            string absPath;
            if (relativePath.StartsWith(@"\") || relativePath.StartsWith(@"/"))
                absPath = GetOwnerPath(ownerName) + relativePath;
            else
                absPath = GetOwnerPath(ownerName) + '\\' + relativePath;

            return absPath;
        }

        public string GetMapRoot(ModelOwner owner)
        {
            return GetMapRoot(owner.Name);
        }

        /// <summary>
        /// Same owner-to-worker lookup as GetOwnerPath, but returns the worker's root without any
        /// owner directory.
        /// </summary>
        public string GetMapRoot(string ownerName)
        {
            if (!bClusterInitialized)
            {
                ReadClusterConfigs();
            }

            OwnerConfig ownerCfg = m_dicOwnerConfigByName[ownerName.ToLower()]; // Exception when not existing
            ClusterConfigWorker wC = m_dicWorkerByHost[ownerCfg.Host.ToLower()]; // Exception when not existing

            if (m_bOnLocalMachine)
                return wC.LocalMapRootPath;
            else
                return wC.RemoteMapRootPath;
        }

        #endregion
    }
}
