/*
 * Central static gateway to two kinds of PostgreSQL database used through NHibernate: one platform
 * database and per-owner databases whose names start with map_. The two CheckAndRepair methods
 * read the MAPVersion rows over a raw Npgsql connection. They then run the stored version's
 * ordered update steps inside one transaction and record the newest version through an NHibernate
 * session. Session factories are built lazily: one shared platform factory, plus one cached owner
 * factory per host and database pair, each taking the configured connection string with its server
 * and database rewritten. The query helpers take a session opened here and first call
 * AssertSessionType to check that it is of the required platform or owner kind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;

using System.Text;
using Environment = System.Environment;
using System.Windows.Forms;

using Npgsql;
using NpgsqlTypes;

using MelnoNo.Shared.Common_Classes;
using MelnoNo.Shared.Common_Interfaces;
using MelnoNo.Shared.Common_Interfaces.Delegates;

using NHibernate;
using NHibernate.Linq;
using NHibernate.Cfg;
using NHibernate.Cfg.MappingSchema;
using NHibernate.Criterion;
using NHibernate.Spatial.Criterion;
using NHibernate.Context;
using NHibernate.Event;
using NHibernate.Spatial.Mapping;
using NHibernate.Mapping.ByCode;

using GeoAPI.Geometries;
using NHibernate.Event.Default;
using System.Net;

using log4net;

using MELLAZO.LorvaTo.Domain;
using MELLAZO.LorvaTo.Domain.Administration;
using static MELLAZO.LorvaTo.Domain.DomainObjects;
using MELLAZO.LorvaTo.Domain.Data;
using MELLAZO.LorvaTo.Domain.Selection;
using MELLAZO.LorvaTo.Domain.Import;
using MELLAZO.LorvaTo.Domain.Export;
using MELLAZO.LorvaTo.Domain.SetOperation;
using MELLAZO.LorvaTo.Exceptions;

using static MELLAZO.LorvaTo.Messaging.MessageSystem;

using MELLAZO.LorvaTo.Cluster;

using GisSharpBlog.NetTopologySuite.Geometries;

namespace MELLAZO.LorvaTo
{
    public static class Database
    {
        /// <summary>
        /// Shared logger; both schema checks write caught exceptions here as well as showing them
        /// in a message box.
        /// </summary>
        public static readonly ILog log = LogManager.GetLogger(typeof(Database));
        /// <summary>
        /// Owner-database session factories keyed by host and database joined with a space, e.g.
        /// "dbhost map_city". Access is guarded by locking this dictionary in OpenSession(host,
        /// database). Entries are never removed, so each pair builds its factory once per process.
        /// </summary>
        private static readonly Dictionary<string, ISessionFactory> m_Factories = new Dictionary<string, ISessionFactory>();
        /// <summary>
        /// Platform factory, created on the first read of SessionFactory and reused afterwards.
        /// </summary>
        private static ISessionFactory _sessionFactory;
        /// <summary>
        /// Extra NHibernate properties waiting to be applied. CreateSessionFactory merges them into
        /// the next configuration it builds and then clears this field, so they affect one factory
        /// only.
        /// </summary>
        private static Dictionary<string, string> _dicAdditionalFactoryProperties;

        /// <summary>
        /// Brings one owner database up to the newest owner schema version. Returns the old and new
        /// versions when update steps ran, otherwise null. A failure anywhere is shown in a message
        /// box and logged rather than thrown, so a null result covers both an up-to-date database
        /// and a failed check. ownername is handed to each update step's callback.
        /// </summary>
        public static Pair<MAPVersion> CheckAndRepairOwnerDBSchema(string ownername, string host, string database)
        {
            Pair<MAPVersion> pair = null;

            NpgsqlTransaction tran = null;
            NpgsqlConnection connection = null;
            try
            {
                //The owner connection string is derived from the platform connection string.
                string connectionString = ConnectionStringOwner(host, database);

                connection = new NpgsqlConnection(connectionString);

                connection.Open();
                // Reading the versions and running every SQL update step share this one
                // transaction, so a failing step commits none of the steps before it.
                tran = connection.BeginTransaction();


                //Check DB-Version  
                StringBuilder sb = new StringBuilder();
                sb
                    .Append("SELECT ")
                    .Append("v.LastUpdated as LastUpdated, ")
                    .Append("v.DBVersion as DBVersion, ")
                    .Append("v.DBType as DBType ")
                    .Append("FROM MAPVersion v;");

                NpgsqlCommand cmd = new NpgsqlCommand(sb.ToString(), connection);
                // Any error from here on, such as a missing MAPVersion table, goes to the outer
                // catch and ends the check.
                cmd.Prepare();

                // Keyed by DBVersion, so entries come out in ascending version order.
                // SortedList.Add throws on a duplicate key, so two rows with the same DBVersion
                // abort the check.
                SortedList slMapVersion = new SortedList();

                using (NpgsqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        int i = 0;
                        // Column order follows the SELECT: LastUpdated, DBVersion, DBType. The
                        // direct casts throw if a column holds NULL or another type.
                        DateTime ts = (DateTime)(reader[i++]);
                        int iDBVersion = (int)(reader[i++]);
                        string sDBType = reader[i++] as string;
                        MAPVersion mapVersion = new MAPVersion();

                        mapVersion.LastUpdated = ts;
                        mapVersion.DBVersion = iDBVersion;
                        mapVersion.DBType = sDBType;

                        // Any row whose type is not OwnerDB aborts the whole check before anything
                        // is changed, so owner updates never run against a platform database.
                        if (sDBType != "OwnerDB")
                            throw new Exception("Falsche Datenbank");

                        slMapVersion.Add(mapVersion.DBVersion, mapVersion);
                    }
                }

                MAPVersion mapVersionOld = null;
                if (slMapVersion.Count > 0)
                {
                    // The last entry of the sorted list holds the highest DBVersion. With an empty
                    // table mapVersionOld stays null.
                    mapVersionOld = (MAPVersion)(slMapVersion.GetByIndex(slMapVersion.Count - 1));
                }

                // An update runs only if a version row exists and is lower than the newest owner
                // version. For example, stored 12 against newest 14 runs the steps that version 12
                // returns. An empty MAPVersion table leaves bNeedsUpdate false, so nothing is run
                // or recorded.
                bool bNeedsUpdate = (mapVersionOld != null && mapVersionOld.DBVersion < MAPVersion.GetNewestOwnerVersion().DBVersion);
                if (bNeedsUpdate)
                {
                    //HOW TO UPDATE? EXPLANATIONS ON HOW TO UPDATE A OWNER_DB!
                    //Create new SQL scripts in "MAPVersion.cs/public List<Pair<string, VoidString>> GetSQLQueriesForOwnerUpdate()" which contains the code to update the ownerdb. Check the scripts in there. 
                    //If the new SQL script contains a new domain type, make sure it is known in "OwnerDB.cs/List<Type> Classes" which contains all domain types. Then add it to the list, so it gets automatically created as a new Owner.     

                    //To UPDATE OwnerDB first get the OLD Version.
                    List<Pair<string, VoidString>> listArgs = mapVersionOld.GetSQLQueriesForOwnerUpdate();

                    //Now we iterate the update steps of the OLD Version
                    foreach (Pair<string, VoidString> p in listArgs)
                    {
                        // Each step pairs an optional SQL statement with an optional callback.
                        // Steps run in list order, and a step's statement runs before its
                        // callback.
                        string strCmd = p.value1;

                        if (strCmd != null)
                        {
                            cmd = new NpgsqlCommand(strCmd, connection);

                            // An exception here skips the remaining steps and the commit, and the
                            // finally block then rolls the transaction back.
                            cmd.ExecuteNonQuery();
                            cmd.Dispose();
                        }

                        //optional function of the update step, called with the owner name
                        VoidString f = p.value2;
                        if (f != null)
                        {
                            // Callbacks receive the owner name; the platform variant passes null
                            // instead.
                            f(ownername);
                        }
                    }
                }

                tran.Commit();
                // Clearing tran after the commit tells the finally block there is nothing left to
                // roll back.
                tran = null;

                if (bNeedsUpdate)
                {
                    // The version row is written only after every step has committed, through a
                    // new owner session from the cached factory for this host and database.
                    ISession session = OpenSession(host, database);
                    MAPVersion verNew = MAPVersion.GetNewestOwnerVersion();
                    session.Save(verNew);

                    session.Flush();
                    session.Dispose();

                    // The pair holds the old version first and then the new one, e.g. 12 and 14.
                    pair = new Pair<MAPVersion>(mapVersionOld, verNew);
                }
            }
            catch (Exception ex)
            {
                // The message asks the user whether the database, the MAPVersion table and rows in
                // it exist, and appends the exception text.
                MessageBox.Show(
                              "Beim testen der OwnerDB " + database + " gab es ein Problem." + Environment.NewLine + "Gibt es die Datenbank?" + Environment.NewLine + "Gibt es die Tabelle MapVersion?" + Environment.NewLine + "Sind dort Tupel vorhanden?" + Environment.NewLine + Environment.NewLine + ex.Message,
                              "CheckAndRepairOwnerDBSchema failed: " + database,
                              MessageBoxButtons.OK,
                              MessageBoxIcon.Error);

                log.Error(ex.Message, ex);
            }
            finally
            {
                // Reached with a live transaction only when an exception skipped the commit.
                if (tran != null)
                {
                    tran.Rollback();
                    tran.Dispose();
                }

                // The connection is closed on every path, success or failure.
                if (connection != null)
                {
                    connection.Close();
                    connection.Dispose();
                }
            }

            return pair;
        }

        /// <summary>
        /// Platform counterpart of CheckAndRepairOwnerDBSchema, with two differences. If preparing
        /// the version query fails, it creates the platform schema and retries. A database without
        /// version rows also gets the newest platform version recorded. Failures are reported by
        /// message box and log, and the method then returns null.
        /// </summary>
        public static Pair<MAPVersion> CheckAndRepairPlatformDBSchema()
        {
            Pair<MAPVersion> pair = null;

            NpgsqlTransaction tran = null;
            NpgsqlConnection connection = null;
            try
            {
                // Falls back to the connection string from the hibernate configuration when none
                // was set; ConnectionStringOwner fills it the same way.
                if (ConnectionStringPlatform == null)
                {
                    Configuration config = new Configuration();
                    config.Configure();
                    ConnectionStringPlatform = config.Properties["connection.connection_string"];
                }


                connection = new NpgsqlConnection(ConnectionStringPlatform);

                connection.Open();
                tran = connection.BeginTransaction();




                //Check DB-Version  

                StringBuilder sb = new StringBuilder();
                sb
                    .Append("SELECT ")
                    .Append("v.LastUpdated as LastUpdated, ")
                    .Append("v.DBVersion as DBVersion, ")
                    .Append("v.DBType as DBType ")
                    .Append("FROM MAPVersion v;");

                NpgsqlCommand cmd = new NpgsqlCommand(sb.ToString(), connection);

                try
                {
                    // Preparing against a database without the MAPVersion table fails, and that
                    // failure is taken as a sign that the database has not been initialised.
                    cmd.Prepare();
                }
                catch (Exception)
                {
                    try
                    {
                        tran.Rollback();
                        tran.Dispose();
                        // A failed statement leaves a PostgreSQL transaction unusable. So it is
                        // rolled back before CreateNewPlatformDB builds the schema over its own
                        // NHibernate connection, and a fresh transaction is started afterwards.
                        tran = null;
                        // Throws unless the configured server is this machine; that exception is
                        // logged and rethrown to the outer catch.
                        Database.CreateNewPlatformDB();
                        tran = connection.BeginTransaction();
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex.Message, ex);
                        throw;
                    }
                    // A new command is built because the first one failed to prepare. If the table
                    // is still missing, this second Prepare throws to the outer catch.
                    cmd = new NpgsqlCommand(sb.ToString(), connection);
                    cmd.Prepare();
                }

                // Same rule as in the owner check: entries are sorted ascending by DBVersion, and
                // duplicate versions throw.
                SortedList slMapVersion = new SortedList();

                using (NpgsqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        int i = 0;
                        DateTime ldt = (DateTime)reader[i++];
                        int iDBVersion = (int)reader[i++];
                        string sDBType = reader[i++] as string;
                        MAPVersion mapVersion = new MAPVersion();

                        mapVersion.LastUpdated = ldt;
                        mapVersion.DBVersion = iDBVersion;
                        mapVersion.DBType = sDBType;

                        // Rows of any other type, such as OwnerDB, abort the check before anything
                        // is changed.
                        if (sDBType != "PlatformDB")
                            throw new Exception("Falsche Datenbank");

                        slMapVersion.Add(mapVersion.DBVersion, mapVersion);
                    }
                }

                MAPVersion mapVersionOld = null;
                if (slMapVersion.Count > 0)
                {
                    // The highest stored DBVersion is taken as the current one.
                    mapVersionOld = (MAPVersion)(slMapVersion.GetByIndex(slMapVersion.Count - 1));
                }

                // For example, stored 7 against newest 9 runs the steps that version 7 returns,
                // while stored 9 runs nothing.
                bool bNeedsUpdate = (mapVersionOld != null && mapVersionOld.DBVersion < MAPVersion.GetNewestPlatformVersion().DBVersion); //if the MapVersion in our database is older than our last version, an update is necessary. 

                if (bNeedsUpdate)
                {
                    //HOW TO UPDATE? EXPLANATIONS ON HOW TO UPDATE A PLATFORM_DB!
                    //Create new SQL scripts in "MAPVersion.cs/public List<Pair<string, VoidString>> GetSQLQueriesForPlatformUpdate()" which contains the code to update the platformdb. Check the scripts in there. 
                    //If the new SQL script contains a new domain type, make sure it is known in "PlatformDB.cs/List<Type> Classes" which contains all domain types. Then add it to the list, so it gets automatically created as a new Owner.  

                    //To UPDATE PlatformDB first get the OLD Version.
                    List<Pair<string, VoidString>> listArgs = mapVersionOld.GetSQLQueriesForPlatformUpdate();


                    //Now we iterate the update steps of the OLD Version
                    foreach (Pair<string, VoidString> p in listArgs)
                    {

                        // Same step shape as for owners: an optional statement, then an optional
                        // callback, in list order.
                        String strCmd = p.value1;

                        if (strCmd != null)
                        {

                            cmd = new NpgsqlCommand(strCmd, connection);

                            cmd.ExecuteNonQuery();
                            cmd.Dispose();

                        }

                        //optional function of the update step
                        VoidString f = p.value2;
                        if (f != null)
                        {
                            // Platform steps belong to no owner, so callbacks get null.
                            f(null);

                        }
                    }
                }

                tran.Commit();
                tran = null;


                // Unlike the owner check, an empty MAPVersion table also records the newest
                // version, and the returned pair then has null as its old version.
                if (bNeedsUpdate || mapVersionOld == null)
                {
                    // Uses the shared platform factory, whose connection string comes from the
                    // configuration.
                    ISession session = OpenSession();
                    MAPVersion verNew = MAPVersion.GetNewestPlatformVersion();
                    session.Save(verNew);

                    session.Flush();
                    session.Dispose();

                    pair = new Pair<MAPVersion>(mapVersionOld, verNew);
                }



            }
            catch (Exception ex)
            {
                MessageBox.Show(
                              "Beim testen der PlatformDB gab es ein Problem." + Environment.NewLine + "Gibt es die Datenbank?" + Environment.NewLine + "Gibt es die Tabelle MapVersion?" + Environment.NewLine + "Sind dort Tupel vorhanden?" + Environment.NewLine + Environment.NewLine + ex.Message,
                              "CheckAndRepairPlatformDBSchema failed",
                              MessageBoxButtons.OK,
                              MessageBoxIcon.Error);

                log.Error(ex.Message, ex);
            }
            finally
            {
                if (tran != null)
                {
                    tran.Rollback();
                    tran.Dispose();
                }

                if (connection != null)
                {
                    connection.Close();
                    connection.Dispose();
                }
            }

            return pair;
        }

        /// <summary>
        /// Connection string of the platform database, filled from the hibernate configuration by
        /// several methods when null. The SessionFactory getter overwrites it when it builds the
        /// factory. Owner connection strings are derived from it.
        /// </summary>
        public static string ConnectionStringPlatform { get; set; }

        /// <summary>
        /// Produces an owner connection string with the Database entry left out.
        /// </summary>
        public static string ConnectionStringOwner(string host)
        {
            return ConnectionStringOwner(host, null);
        }

        /// <summary>
        /// Rebuilds the platform connection string with Server replaced by host and Database
        /// replaced by database, keeping every other key=value entry. Keys are matched ignoring
        /// case. Entries that do not split into exactly two parts on '=' are dropped, including
        /// empty entries. Example: "Server=a;Database=b;User Id=u" with host h and database map_x
        /// gives "Server=h;Database=map_x;User Id=u;".
        /// </summary>
        public static string ConnectionStringOwner(string host, string database)
        {
            if (ConnectionStringPlatform == null)
            {
                Configuration config = new Configuration();
                config.Configure();
                ConnectionStringPlatform = config.Properties["connection.connection_string"];
            }

            StringBuilder sb = new StringBuilder();
            foreach (string s in ConnectionStringPlatform.Split(';'))
            {
                string[] l = s.Split('=');
                if (l.Length == 2)
                {
                    if (l[0].ToLower() == "server")
                    {
                        sb.Append(l[0]).Append('=').Append(host);
                    }
                    else if (l[0].ToLower() == "database")
                    {
                        // With a null database the Database entry is omitted rather than blanked.
                        if (database == null)
                            continue;
                        sb.Append(l[0]).Append('=').Append(database);
                    }
                    else
                    {
                        sb.Append(l[0]).Append('=').Append(l[1]);
                    }
                    // Every kept entry ends with ';', so the result has a trailing separator.
                    sb.Append(';');
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Never returns null: reading it creates an empty dictionary when none is pending. Callers
        /// fill it before the next factory is built.
        /// </summary>
        public static Dictionary<string, string> AdditionalFactoryProperties
        {
            get { return _dicAdditionalFactoryProperties ?? (_dicAdditionalFactoryProperties = new Dictionary<string, string>()); }
        }

        /// <summary>
        /// Builds a session factory from a configuration that already has its mapped classes. A
        /// non-empty overwriteConnectionString replaces the configured connection string; null or
        /// empty keeps it. Pending AdditionalFactoryProperties are merged in and consumed, and the
        /// spatial auxiliary object is registered on every build. Any exception breaks into an
        /// attached debugger and is rethrown.
        /// </summary>
        public static ISessionFactory CreateSessionFactory(Configuration configuration, string overwriteConnectionString)
        {
            try
            {

                if (!string.IsNullOrEmpty(overwriteConnectionString))
                {
                    IDictionary<string, string> iDicProp = configuration.Properties;
                    // Remove followed by Add replaces the entry; Add alone would throw when the
                    // key already exists.
                    iDicProp.Remove("connection.connection_string");
                    iDicProp.Add("connection.connection_string", overwriteConnectionString);
                }

                if (_dicAdditionalFactoryProperties != null)
                {
                    configuration.AddProperties(_dicAdditionalFactoryProperties);
                    // Clearing the field means only this factory sees the extra properties; later
                    // builds start without them.
                    _dicAdditionalFactoryProperties = null;
                }

                configuration.AddAuxiliaryDatabaseObject(new SpatialAuxiliaryDatabaseObject(configuration));

                ISessionFactory fac = configuration.BuildSessionFactory();

                return fac;
            }
            catch (Exception)
            {
                // Pauses only when a debugger is attached; otherwise the exception is simply
                // rethrown.
                if (Debugger.IsAttached)
                    Debugger.Break();
                throw;
            }
        }

        /// <summary>
        /// Builds the platform factory on first read from the hibernate configuration and every
        /// type in PlatformDB.Classes. The build also overwrites ConnectionStringPlatform with the
        /// configured value, discarding any value set earlier. That value is then passed on as the
        /// override.
        /// </summary>
        public static ISessionFactory SessionFactory
        {
            get
            {
                if (_sessionFactory == null)
                {
                    Configuration config = new Configuration();
                    config.Configure();

                    ConnectionStringPlatform = config.Properties["connection.connection_string"];

                    foreach (Type type in PlatformDB.Classes)
                        config.AddClass(type);

                    _sessionFactory = CreateSessionFactory(config, ConnectionStringPlatform);
                }

                return _sessionFactory;
            }

        }

        /// <summary>
        /// Opens a session from the shared platform factory and wraps it in a PlatformDBSession.
        /// The lock is taken on the factory object itself, so the first call also triggers the
        /// factory build.
        /// </summary>
        public static PlatformDBSession OpenSession()
        {
            lock (SessionFactory)
            {
                ISession session = SessionFactory.OpenSession();

                return new PlatformDBSession(session);
            }
        }

        /// <summary>
        /// Delegates with the host fixed to localhost, so the map_ prefix and factory caching of
        /// OpenSession(host, database) still apply.
        /// </summary>
        [Obsolete("Warnung: Nicht im Produktivsystem verwenden, da die zurueckgegebene Session ist auf <localhost> ist. Die Datenbank kann evtl. auf einem anderen Host! Dann muss OpenSession(string host, string database) verwendet werden")]
        //--------------------------------------------------------
        //Please firstly use:        OpenSession(string host, string database) 
        //then us this:           OpenSession(ISession cloneConnectionString)   
        //--------------------------------------------------------
        public static OwnerDBSession OpenSession(string database)
        {
            return OpenSession("localhost", database);
        }

        /// <summary>
        /// Uses DatabaseHost when it is non-empty, otherwise the owner's Host. For example, an
        /// empty DatabaseHost with Host "gis1" opens the owner database on gis1.
        /// </summary>
        public static OwnerDBSession OpenSession(OwnerConfig ownerConfig)
        {
            return OpenSession(string.IsNullOrEmpty(ownerConfig.DatabaseHost) ? ownerConfig.Host : ownerConfig.DatabaseHost, ownerConfig.Database);
        }

        //--------------------------------------------------------
        //Please firstly use:                        OpenSession(string host, string database) 
        //then us this:           OpenSession(ISession cloneConnectionString)   
        //--------------------------------------------------------
        public static OwnerDBSession OpenSession(ISession cloneConnectionString)
        {
            // Opens a new owner session on the same host and database as an existing owner
            // session, read back from its ADO connection string. Only entries whose key is host or
            // database, in any case, are picked up, and their values are lowercased. A string
            // lacking either key throws.
            AssertSessionType(cloneConnectionString, MapSessionType.OwnerDB);

            string host = null;
            string database = null;
            string cs = cloneConnectionString.Connection.ConnectionString;

            foreach (string s in cs.Split(';'))
            {
                var par = s.Split('=');
                if (par.Length == 2)
                {
                    var key = par[0].ToLower();
                    var value = par[1].ToLower();
                    switch (key)
                    {
                        case "host":
                            host = value;
                            break;
                        case "database":
                            database = value;
                            break;
                    }
                }
            }

            if (host != null && database != null)
                return OpenSession(host, database);
            else
                throw new Exception("Could not Open Session. Problem with ConnectionString: " + cs);
        }

        /// <summary>
        /// Opens an owner-database session, adding the map_ prefix when it is missing, so "city"
        /// and "map_city" reach the same database and share one cached factory. database must not
        /// be null. Each pair's factory is built once under the m_Factories lock, and the session
        /// itself is opened outside the lock. Exceptions break into an attached debugger and are
        /// rethrown.
        /// </summary>
        public static OwnerDBSession OpenSession(string host, string database)
        {
            if (!database.StartsWith("map_"))
                database = "map_" + database;
            try
            {
                ISessionFactory f;

                lock (m_Factories)
                {
                    string strKey = host + " " + database;
                    if (!m_Factories.TryGetValue(strKey, out f))
                    {
                        Configuration config = new Configuration();
                        config.Configure();

                        foreach (Type type in OwnerDB.Classes)
                            config.AddClass(type);


                        string mode;
                        // hbm2ddl.auto=create would drop and recreate the schema whenever an owner
                        // factory is built, so that mode is removed here; other modes stay in
                        // effect.
                        if (config.Properties.TryGetValue("hbm2ddl.auto", out mode))
                        {
                            if (mode.ToLower() == "create")
                                config.Properties.Remove("hbm2ddl.auto");
                        }

                        // Starts from the configured connection string, not from
                        // ConnectionStringPlatform, and swaps in host and database.
                        string cs = config.Properties["connection.connection_string"];
                        string[] items = cs.Split(';');
                        StringBuilder sb = new StringBuilder();

                        int count = 0;
                        foreach (string s in items)
                        {
                            string[] pair = s.Split('=');
                            if (pair.Length == 2)
                            {
                                string key = pair[0];
                                string value = pair[1];
                                // Keys are compared case-sensitively, so only entries spelled
                                // exactly Server and Database are replaced. Entries without
                                // exactly one '=' are dropped.
                                switch (key)
                                {
                                    case "Server":
                                        value = host;
                                        break;
                                    case "Database":
                                        value = database;
                                        break;
                                }
                                // count puts ';' between entries only, with no trailing separator,
                                // e.g. "Server=h;Database=map_x;Port=5432".
                                if (count++ > 0)
                                    sb.Append(';');
                                sb.Append(key).Append('=').Append(value);
                            }
                        }
                        config.Properties["connection.connection_string"] = sb.ToString();


                        // A null override keeps the connection string just written into config.
                        f = CreateSessionFactory(config, null);

                        m_Factories.Add(strKey, f);
                    }
                }

                // The returned OwnerDBSession also carries the normalised, map_-prefixed database
                // name.
                ISession session = f.OpenSession();

                return new OwnerDBSession(session, database);
            }
            catch (Exception)
            {
                if (Debugger.IsAttached)
                    Debugger.Break();
                throw;
            }
        }

        /// <summary>
        /// Stateless session on the platform factory. It is not wrapped in a platform session type;
        /// the IStatelessSession overload of GetModelOwner is the helper here that takes it.
        /// </summary>
        public static IStatelessSession OpenStatelessSession()
        {
            return SessionFactory.OpenStatelessSession();
        }

        public static void CreateNewPlatformDB()
        {

            Configuration config = new Configuration();
            config.Configure();

            // A set ConnectionStringPlatform takes precedence over the configuration, matching the
            // string later passed to CreateSessionFactory.
            string connectionStringChecked = Database.ConnectionStringPlatform ?? config.Properties["connection.connection_string"];
            string host = Tools.MELLAZO.GetPropertyFromString(connectionStringChecked, "Server");
            // The server is compared as a string against the local host's resolved addresses. So a
            // host name other than localhost fails the check, e.g. "dbserver" is rejected even
            // when it names this machine.
            if (host != "localhost" && host != "127.0.0.1")
            {
                string theHost = Dns.GetHostName();
                IPHostEntry ipHost = Dns.GetHostEntry(theHost);
                bool bok = false;
                foreach (IPAddress ip in ipHost.AddressList)
                {
                    if (ip.ToString() == host)
                    {
                        bok = true;
                        break;
                    }
                }
                if (!bok)
                    throw new Exception("Aus Schutz vor ungewollten Initialisierungen funktioniert diese Methode nur auf der lokalen DB. In hibernate.cfg.xml steht: Server=" + host);
            }

            foreach (Type type in PlatformDB.Classes)
                config.AddClass(type);

            // Forces schema creation for this factory only; building it with create drops and
            // recreates the mapped tables.
            config.Properties["hbm2ddl.auto"] = "create";

            // Uses ConnectionStringPlatform, whose server was checked above when it is set.
            using (ISessionFactory iFactory = CreateSessionFactory(config, Database.ConnectionStringPlatform))
            using (ISession session = iFactory.OpenSession())
            {

                // Statements run after schema creation, one at a time in list order, and a failing
                // statement stops the rest.
                List<string> listCommands = PlatformDB.AdditionalCreateStatements();
                foreach (string s in listCommands)
                {
                    ISQLQuery q = session.CreateSQLQuery(s);
                    q.ExecuteUpdate();
                }

                session.Dispose();
                iFactory.Dispose();
            }
        }

        /// <summary>
        /// Guards the typed helpers. The session must be a MapSession, and its Type must share at
        /// least one flag with type. Because type is tested bitwise, PlatformDB | OwnerDB accepts
        /// either kind. A violation breaks into an attached debugger and throws.
        /// </summary>
        private static void AssertSessionType(ISession session, MapSessionType type)
        {
            if (!(session is MapSession))
            {
                if (Debugger.IsAttached)
                    Debugger.Break();
                throw new Exception("Session is no MapSession");
            }

            if ((type & ((MapSession)session).Type) == 0)
            {
                if (Debugger.IsAttached)
                    Debugger.Break();
                throw new Exception("Function in MELLAZO.LorvaTo.Database can not be used with the given Hibernate Session");
            }
        }

        #region See "AbstractDBSession.cs" - Different Sessionfactories. Via different configurations, different sessionfactories are available (PlatformDB, OwnerDB, StatelessSession)

        //Sessions can be created with "Database.OpenSession(...)" and then be passed to the methods below.




        //Returns a ModelOwner Object. 
        public static ModelOwner GetModelOwner(ISession session, string strName)
        {
            // Throwing variant: an unknown name raises MellaZoException. The type check is
            // repeated by the overload it calls.
            AssertSessionType(session, MapSessionType.PlatformDB);
            return GetModelOwner(session, strName, true);
        }

        /// <summary>
        /// Looks up an owner by exact Name on a platform session. UniqueResult throws if several
        /// owners share the name. With no match the result is null unless bThrowOnNull is true.
        /// </summary>
        public static ModelOwner GetModelOwner(ISession session, string strName, bool bThrowOnNull)
        {
            AssertSessionType(session, MapSessionType.PlatformDB);

            IQuery q = session.CreateQuery("FROM ModelOwner AS o WHERE o.Name = :name");
            q.SetParameter<string>("name", strName);
            ModelOwner owner = q.UniqueResult<ModelOwner>();

            if (owner == null)
            {
                if (bThrowOnNull)
                    throw new MellaZoException("Unknown ModelOwner.Name: " + strName);
            }

            return owner;
        }

        /// <summary>
        /// Same lookup for a stateless session; it skips the session type check and throws on an
        /// unknown name.
        /// </summary>
        public static ModelOwner GetModelOwner(IStatelessSession session, string strName)
        {
            IQuery q = session.CreateQuery("FROM ModelOwner AS o WHERE o.Name = :name");
            q.SetParameter<string>("name", strName);
            ModelOwner owner = q.UniqueResult<ModelOwner>();

            if (owner == null)
            {
                throw new MellaZoException("Unknown ModelOwner.Name: " + strName);
            }

            return owner;
        }

        public static AbstractSet GetAbstractSet(ISession session, long pkId, bool bThrowOnNull)
        {
            // Loads any kind of set by primary key from a platform or owner session; an unknown
            // pkId throws MellaZoException.
            AssertSessionType(session, MapSessionType.PlatformDB | MapSessionType.OwnerDB);

            IQuery q = session.CreateQuery("FROM AbstractSet AS o WHERE o.pkId = :pkId");
            q.SetParameter<long>("pkId", pkId);
            AbstractSet set = q.UniqueResult<AbstractSet>();

            if (set == null)
            {
                throw new MellaZoException("Unknown AbstractSet.pkId: " + pkId);
            }

            return set;
        }

        public static AbstractSet GetAbstractSetCommon(ISession session, AbstractSet.SetType type, string name, bool bThrowOnNull)
        {
            // Dispatches on the set type to the matching name lookup, which honours bThrowOnNull.
            // A type without a case throws NotImplementedException.
            AssertSessionType(session, MapSessionType.PlatformDB | MapSessionType.OwnerDB);

            switch (type)
            {
                case AbstractSet.SetType.BuildingSet:
                    return GetBuildingSetCommon(session, name, bThrowOnNull);

                case AbstractSet.SetType.TerrainSet:
                    return GetTerrainSetCommon(session, name, bThrowOnNull);

                case AbstractSet.SetType.TerrainTextureSet:
                    return GetTerrainTextureSetCommon(session, name, bThrowOnNull);

                case AbstractSet.SetType.MetadataSet:
                    return GetMetadataSetCommon(session, name, bThrowOnNull);
                case AbstractSet.SetType.InventorySet:
                    return GetInventorySetCommon(session, name, bThrowOnNull);
            }

            throw new NotImplementedException("GetAbstractSetCommon");
        }

        public static BuildingSet GetBuildingSet(ISession session, ModelOwner owner, string strName)
        {
            // Throwing variant of the owner-scoped building set lookup.
            return GetBuildingSet(session, owner, strName, true);
        }

        public static BuildingSet GetBuildingSet(ISession session, ModelOwner owner, string strName, bool bThrowOnNull)
        {
            // Finds a building set by Name within one owner on a platform session, so the same
            // name under another owner is a different set. Returns null on no match unless
            // bThrowOnNull is true.
            AssertSessionType(session, MapSessionType.PlatformDB);

            IQuery q = session.CreateQuery("FROM BuildingSet AS o WHERE o.Name = :name and o.Owner = :owner");
            q.SetParameter<string>("name", strName);
            q.SetParameter<ModelOwner>("owner", owner);
            BuildingSet set = q.UniqueResult<BuildingSet>();

            if (set == null)
            {
                if (bThrowOnNull)
                    throw new MellaZoException("Unknown BuildingSet.Name: " + strName);
            }

            return set;
        }

        public static BuildingSetCommon GetBuildingSetCommon(ISession session, string strName, bool bThrowOnNull)
        {
            // Lookup by Name alone, without an owner, on either kind of session. Returns null on
            // no match unless bThrowOnNull is true; several sets with one name make UniqueResult
            // throw.
            AssertSessionType(session, MapSessionType.PlatformDB | MapSessionType.OwnerDB);

            IQuery q = session.CreateQuery("FROM BuildingSetCommon AS o WHERE o.Name = :name");
            q.SetParameter<string>("name", strName);
            BuildingSetCommon set = q.UniqueResult<BuildingSetCommon>();

            if (bThrowOnNull && set == null)
            {
                throw new MellaZoException("Unknown BuildingSet.Name: " + strName);
            }

            return set;
        }

        public static IList<Building> GetBuildings(ISession session, BuildingSetCommon set)
        {
            // Every building of a set, loaded into one list; owner sessions only.
            AssertSessionType(session, MapSessionType.OwnerDB);

            IQuery q = session.CreateQuery("FROM Building AS o WHERE o.Set = :set");
            q.SetParameter<BuildingSetCommon>("set", set);
            IList<Building> l = q.List<Building>();

            return l;
        }

        public static Building GetBuilding(ISession session, BuildingSetCommon set, String id, short lod)
        {
            // Exact match on set, id and level of detail. Returns null when absent; more than one
            // match makes UniqueResult throw.
            AssertSessionType(session, MapSessionType.OwnerDB);

            IQuery q = session.CreateQuery("FROM Building AS o WHERE o.Set = :set AND o.Id = :id AND o.Lod = :lod");
            q.SetParameter<BuildingSetCommon>("set", set);
            q.SetParameter<string>("id", id);
            q.SetParameter<short>("lod", lod);

            return q.UniqueResult<Building>();
        }

        public static Building GetBuilding(ISession session, BuildingSetCommon set, String id)
        {
            // Returns the row with the highest Lod among all buildings sharing set and id. For
            // example, rows with Lod 1, 3 and 2 yield the Lod 3 row. On equal Lod the first row
            // listed is kept, and with no rows the result is null.
            AssertSessionType(session, MapSessionType.OwnerDB);

            IQuery q = session.CreateQuery("FROM Building AS o WHERE o.Set = :set AND o.Id = :id");
            q.SetParameter<BuildingSetCommon>("set", set);
            q.SetParameter<string>("id", id);
            IList<Building> l = q.List<Building>();
            Building b = null;
            if (l != null)
            {
                foreach (Building bu in l)
                {
                    if (b == null)
                        b = bu;
                    else if (bu.Lod > b.Lod)
                        b = bu;
                }
            }
            return b;
        }

        public static IEnumerable<Building> GetBuildingsEnumerable(ISession session, BuildingSetCommon set)
        {
            // Enumerable loads results lazily instead of as a full list, so the session must stay
            // open while the caller iterates.
            AssertSessionType(session, MapSessionType.OwnerDB);

            IQuery q = session.CreateQuery("FROM Building AS o WHERE o.Set = :set");
            q.SetParameter<BuildingSetCommon>("set", set);
            IEnumerable<Building> l = q.Enumerable<Building>();

            return l;
        }




        public static IList<Semantic> GetSemantics(ISession session, BuildingSetCommon set, SemanticType type)
        {
            // Semantics of one building set filtered by semantic type, loaded as a full list.
            AssertSessionType(session, MapSessionType.OwnerDB);

            IQuery q = session.CreateQuery("FROM Semantic AS o WHERE o.Set = :set and o.Type = :type");
            q.SetParameter<BuildingSetCommon>("set", set);
            q.SetParameter<SemanticType>("type", type);
            IList<Semantic> l = q.List<Semantic>();

            return l;
        }


        public static IEnumerable<Semantic> GetSemanticsEnumerable(ISession session, BuildingSetCommon set, SemanticType type)
        {
            // Lazy counterpart of GetSemantics; iterate before the session closes.
            AssertSessionType(session, MapSessionType.OwnerDB);

            IQuery q = session.CreateQuery("FROM Semantic AS o WHERE o.Set = :set and o.Type = :type");
            q.SetParameter<BuildingSetCommon>("set", set);
            q.SetParameter<SemanticType>("type", type);
            IEnumerable<Semantic> l = q.Enumerable<Semantic>();

            return l;
        }



        public static IList<SemanticAttribute> GetBuildingAttributes(ISession session, MetadataSetCommon set, string buildingId)
        {
            // Attributes of one building id across all metadata belonging to the metadata set.
            AssertSessionType(session, MapSessionType.OwnerDB);

            IQuery q = session.CreateQuery("FROM SemanticAttribute AS o WHERE o.Metadata.Set = :set AND o.Id = :id");
            q.SetParameter<MetadataSetCommon>("set", set);
            q.SetParameter<string>("id", buildingId);
            IList<SemanticAttribute> l = q.List<SemanticAttribute>();

            return l;
        }

        public static IList<SemanticAttribute> GetBuildingAttributes(ISession session, MetadataSetCommon set, SemanticMetadata metadata, string buildingId)
        {
            // Same lookup narrowed to a single metadata entry of the set.
            AssertSessionType(session, MapSessionType.OwnerDB);

            IQuery q = session.CreateQuery("FROM SemanticAttribute AS o WHERE o.Metadata.Set = :set AND o.Metadata = :meta AND o.Id = :id");
            q.SetParameter<MetadataSetCommon>("set", set);
            q.SetParameter<SemanticMetadata>("meta", metadata);
            q.SetParameter<string>("id", buildingId);
            IList<SemanticAttribute> l = q.List<SemanticAttribute>();

            return l;
        }


        public static TerrainSet GetTerrainSet(ISession session, ModelOwner owner, string strName)
        {
            // Throwing variant of the owner-scoped terrain set lookup.
            return GetTerrainSet(session, owner, strName, true);
        }

        public static TerrainSet GetTerrainSet(ISession session, ModelOwner owner, string strName, bool bThrowOnNull)
        {
            // Terrain set by Name within one owner on a platform session. Returns null on no match
            // unless bThrowOnNull is true.
            AssertSessionType(session, MapSessionType.PlatformDB);

            IQuery q = session.CreateQuery("FROM TerrainSet AS o WHERE o.Name = :name and o.Owner = :owner");
            q.SetParameter<string>("name", strName);
            q.SetParameter<ModelOwner>("owner", owner);
            TerrainSet ts = q.UniqueResult<TerrainSet>();

            if (ts == null)
            {
                if (bThrowOnNull)
                    throw new MellaZoException("Unknown TerrainSet.Name: " + strName);
            }

            return ts;
        }

        public static TerrainSetCommon GetTerrainSetCommon(ISession session, string strName, bool bThrowOnNull)
        {
            // Terrain set by Name alone on either kind of session. Returns null on no match unless
            // bThrowOnNull is true.
            AssertSessionType(session, MapSessionType.PlatformDB | MapSessionType.OwnerDB);

            IQuery q = session.CreateQuery("FROM TerrainSetCommon AS o WHERE o.Name = :name");
            q.SetParameter<string>("name", strName);
            TerrainSetCommon ts = q.UniqueResult<TerrainSetCommon>();

            if (bThrowOnNull && ts == null)
            {
                throw new MellaZoException("Unknown TerrainSet.Name: " + strName);
            }

            return ts;
        }

        public static TerrainTextureSet GetTerrainTextureSet(ISession session, ModelOwner owner, string strName)
        {
            // Throwing variant of the owner-scoped texture set lookup.
            return GetTerrainTextureSet(session, owner, strName, true);
        }

        public static TerrainTextureSet GetTerrainTextureSet(ISession session, ModelOwner owner, string strName, bool bThrowOnNull)
        {
            // Texture set by Name within one owner on a platform session. Returns null on no match
            // unless bThrowOnNull is true.
            AssertSessionType(session, MapSessionType.PlatformDB);

            IQuery q = session.CreateQuery("FROM TerrainTextureSet AS o WHERE o.Name = :name and o.Owner = :owner");
            q.SetParameter<string>("name", strName);
            q.SetParameter<ModelOwner>("owner", owner);
            TerrainTextureSet ts = q.UniqueResult<TerrainTextureSet>();

            if (ts == null)
            {
                if (bThrowOnNull)
                    throw new MellaZoException("Unknown TerrainTextureSet.Name: " + strName);
            }

            return ts;
        }

        public static TerrainTextureSetCommon GetTerrainTextureSetCommon(ISession session, string strName, bool bThrowOnNull)
        {
            // Texture set by Name alone on either kind of session. Returns null on no match unless
            // bThrowOnNull is true.
            AssertSessionType(session, MapSessionType.PlatformDB | MapSessionType.OwnerDB);

            IQuery q = session.CreateQuery("FROM TerrainTextureSetCommon AS o WHERE o.Name = :name");
            q.SetParameter<string>("name", strName);
            TerrainTextureSetCommon ts = q.UniqueResult<TerrainTextureSetCommon>();

            if (bThrowOnNull && ts == null)
            {
                throw new MellaZoException("Unknown TerrainTextureSet.Name: " + strName);
            }

            return ts;
        }

        public static MetadataSet GetMetadataSet(ISession session, ModelOwner owner, string strName, bool bThrowOnNull)
        {
            // Metadata set by Name within one owner on a platform session. Returns null on no
            // match unless bThrowOnNull is true.
            AssertSessionType(session, MapSessionType.PlatformDB);

            IQuery q = session.CreateQuery("FROM MetadataSet AS o WHERE o.Name = :name and o.Owner = :owner");
            q.SetParameter<string>("name", strName);
            q.SetParameter<ModelOwner>("owner", owner);
            MetadataSet ms = q.UniqueResult<MetadataSet>();

            if (ms == null)
            {
                if (bThrowOnNull)
                    throw new MellaZoException("Unknown MetadataSet.Name: " + strName);
            }

            return ms;
        }

        public static MetadataSetCommon GetMetadataSetCommon(ISession session, string strName, bool bThrowOnNull)
        {
            // Metadata set by Name alone on either kind of session. Returns null on no match
            // unless bThrowOnNull is true.
            AssertSessionType(session, MapSessionType.PlatformDB | MapSessionType.OwnerDB);

            IQuery q = session.CreateQuery("FROM MetadataSetCommon AS o WHERE o.Name = :name");
            q.SetParameter<string>("name", strName);
            MetadataSetCommon ms = q.UniqueResult<MetadataSetCommon>();

            if (bThrowOnNull && ms == null)
            {
                throw new MellaZoException("Unknown MetadataSet.Name: " + strName);
            }

            return ms;
        }

        public static InventorySet GetInventorySet(ISession session, ModelOwner owner, string strName, bool bThrowOnNull)
        {
            // Inventory set by Name within one owner on a platform session. Returns null on no
            // match unless bThrowOnNull is true.
            AssertSessionType(session, MapSessionType.PlatformDB);

            IQuery q = session.CreateQuery("FROM InventorySet AS o WHERE o.Name = :name and o.Owner = :owner");
            q.SetParameter<string>("name", strName);
            q.SetParameter<ModelOwner>("owner", owner);
            InventorySet set = q.UniqueResult<InventorySet>();

            if (set == null)
            {
                if (bThrowOnNull)
                    throw new MellaZoException("Unknown InventorySet.Name: " + strName);
            }

            return set;
        }

        public static InventorySetCommon GetInventorySetCommon(ISession session, string strName, bool bThrowOnNull)
        {
            // Inventory set by Name alone on either kind of session. Returns null on no match
            // unless bThrowOnNull is true.
            AssertSessionType(session, MapSessionType.PlatformDB | MapSessionType.OwnerDB);

            IQuery q = session.CreateQuery("FROM InventorySetCommon AS o WHERE o.Name = :name");
            q.SetParameter<string>("name", strName);
            InventorySetCommon set = q.UniqueResult<InventorySetCommon>();

            if (bThrowOnNull && set == null)
            {
                throw new MellaZoException("Unknown InventorySetCommon.Name: " + strName);
            }

            return set;
        }

        public static IList<SemanticMetadata> GetSemanticMetadata(ISession session, MetadataSetCommon set)
        {
            // Resolves by set.Name rather than by identity; set must not be null.
            return GetSemanticMetadata(session, set.Name);
        }

        public static IList<SemanticMetadata> GetSemanticMetadata(ISession session, string setName)
        {
            // Owner sessions only; matches metadata whose MetadataSet has exactly this name.
            AssertSessionType(session, MapSessionType.OwnerDB);

            IQuery q = session.CreateQuery("FROM SemanticMetadata AS o WHERE o.MetadataSet.Name=:set");
            q.SetParameter<string>("set", setName);

            IList<SemanticMetadata> metas = q.List<SemanticMetadata>();
            return metas;
        }

        public static IList<SemanticMetadata> GetSemanticMetadata(ISession session, string setName, string[] columns)
        {
            AssertSessionType(session, MapSessionType.OwnerDB);

            // Further restricted to the given column names through an IN list.
            IQuery q = session.CreateQuery("FROM SemanticMetadata AS o WHERE o.MetadataSet.Name=:set AND o.ColumnName IN (:list)");
            q.SetParameter<string>("set", setName);
            q.SetParameterList("list", columns);

            IList<SemanticMetadata> metas = q.List<SemanticMetadata>();
            return metas;
        }

        public static IList<SemanticAttribute> GetSemanticAttributes(ISession session, SemanticMetadata metadata)
        {
            // A limit of 0 means no limit.
            return GetSemanticAttributes(session, metadata, 0);
        }

        public static IList<SemanticAttribute> GetSemanticAttributes(ISession session, SemanticMetadata metadata, int limit)
        {
            AssertSessionType(session, MapSessionType.OwnerDB);

            IQuery q = session.CreateQuery("FROM SemanticAttribute AS s WHERE s.Metadata=:meta");
            // Any non-zero limit caps the rows, e.g. 50 returns at most 50 attributes; 0 returns
            // all of them.
            if (limit != 0)
                q.SetMaxResults(limit);
            q.SetParameter<SemanticMetadata>("meta", metadata);

            IList<SemanticAttribute> attr = q.List<SemanticAttribute>();
            return attr;
        }

        public static IList<SemanticAttribute> GetSemanticAttributes(ISession session, string buildingId, List<SemanticMetadata> metadatas)
        {
            // Attributes of one building id limited to the given metadata. This overload and the
            // two point-based ones do not check the session type.
            IQuery q = session.CreateQuery("FROM SemanticAttribute a " +
                                           "WHERE a.Id = :id " +
                                           "AND a.Metadata IN (:list)");

            q.SetParameter("id", buildingId);
            q.SetParameterList("list", metadatas);

            return q.List<SemanticAttribute>();
        }

        public static IList<SemanticAttribute> GetSemanticAttributes(ISession session, IVertex point, List<SemanticMetadata> metadatas)
        {
            // Converts the vertex to a 3D point and delegates to the geometry overload.
            return GetSemanticAttributes(session, Tools.Geomtry.GetPoint3D(point), metadatas);
        }

        public static IList<SemanticAttribute> GetSemanticAttributes(ISession session, IGeometry point, List<SemanticMetadata> metadatas)
        {
            // Combines an IN restriction on Metadata with spatial equality on ReferencePoint,
            // built as an NHibernate Criteria query.
            ICriteria q = session.CreateCriteria(typeof(SemanticAttribute)).
                                Add(Restrictions.In("Metadata", metadatas)).
                                Add(SpatialRestrictions.Eq("ReferencePoint", point));

            return q.List<SemanticAttribute>();
        }

        public static IList<SemanticAttribute> GetSemanticAttributes(ISession session, MetadataSetCommon set)
        {
            AssertSessionType(session, MapSessionType.OwnerDB);

            IQuery q = session.CreateQuery("FROM SemanticAttribute AS s WHERE s.Metadata.MetadataSet=:set");
            q.SetParameter<MetadataSetCommon>("set", set);

            // CacheMode.Ignore keeps this load of every attribute in the set from reading or
            // filling the second-level cache.
            q.SetCacheMode(NHibernate.CacheMode.Ignore);

            IList<SemanticAttribute> attr = q.List<SemanticAttribute>();

            return attr;
        }

        public static IList<SemanticAttribute> GetSemanticAttributes(ISession session, MetadataSetCommon set, List<SemanticMetadataCategory> filter)
        {
            AssertSessionType(session, MapSessionType.OwnerDB);

            // Only attributes whose metadata Category is in filter.
            IQuery q = session.CreateQuery("FROM SemanticAttribute AS s WHERE s.Metadata.MetadataSet=:meta AND s.Metadata.Category IN (:list)");
            q.SetParameter<MetadataSetCommon>("meta", set);
            q.SetParameterList("list", filter);

            IList<SemanticAttribute> attr = q.List<SemanticAttribute>();
            return attr;
        }


        public static IList<Operator> GetMailRecipients(ISession session, ModelOwner owner, MessageType type)
        {
            // Operators of the owner who opted into notices for the message type. The type selects
            // which Operator flag property is tested, and ExtractionReport shares NotifyOnInfo
            // with Info.
            AssertSessionType(session, MapSessionType.PlatformDB);

            string prop = null;
            switch (type)
            {
                case MessageType.News: prop = "NotifyOnNews"; break;
                case MessageType.ImportReport: prop = "NotifyOnImport"; break;
                case MessageType.ExportReport: prop = "NotifyOnExport"; break;
                case MessageType.Info: prop = "NotifyOnInfo"; break;
                case MessageType.ExtractionReport: prop = "NotifyOnInfo"; break;
            }

            // The flag name is concatenated into the HQL, so it comes only from the fixed switch
            // above.
            IQuery q = session.CreateQuery("FROM Operator AS o WHERE o.Owner = :owner AND o." + prop + " = true");
            q.SetParameter<ModelOwner>("owner", owner);

            return q.List<Operator>();
        }

        public static IList<ModelOwner> GetModelOwners(ISession session)
        {
            // Every owner on the platform database.
            AssertSessionType(session, MapSessionType.PlatformDB);

            IQuery q = session.CreateQuery("FROM ModelOwner AS mo");
            return q.List<ModelOwner>();
        }

        public static IList<BuildingSet> GetBuildingSets(ISession session)
        {
            // Building sets of all owners.
            AssertSessionType(session, MapSessionType.PlatformDB);

            IQuery q = session.CreateQuery("FROM BuildingSet AS bs");
            return q.List<BuildingSet>();
        }

        public static IList<BuildingSetCommon> GetBuildingSetsCommon(ISession session)
        {
            // Building sets as seen from either kind of session.
            AssertSessionType(session, MapSessionType.PlatformDB | MapSessionType.OwnerDB);

            IQuery q = session.CreateQuery("FROM BuildingSetCommon AS bs");
            return q.List<BuildingSetCommon>();
        }

        public static IList<BuildingSet> GetBuildingSets(ISession session, ModelOwner owner)
        {
            AssertSessionType(session, MapSessionType.PlatformDB);

            // Building sets of one owner.
            IQuery q = session.CreateQuery("FROM BuildingSet AS bs WHERE bs.Owner = :owner");
            q.SetParameter<ModelOwner>("owner", owner);
            return q.List<BuildingSet>();
        }

        public static IList<TerrainSet> GetTerrainSets(ISession session)
        {
            // Terrain sets of all owners.
            AssertSessionType(session, MapSessionType.PlatformDB);

            IQuery q = session.CreateQuery("FROM TerrainSet AS ts");
            return q.List<TerrainSet>();
        }
        public static IList<TerrainSetCommon> GetTerrainSetsCommon(ISession session)
        {
            // Terrain sets as seen from either kind of session.
            AssertSessionType(session, MapSessionType.PlatformDB | MapSessionType.OwnerDB);

            IQuery q = session.CreateQuery("FROM TerrainSetCommon AS ts");
            return q.List<TerrainSetCommon>();
        }

        public static IList<TerrainSet> GetTerrainSets(ISession session, ModelOwner owner)
        {
            // Terrain sets of one owner.
            AssertSessionType(session, MapSessionType.PlatformDB);

            IQuery q = session.CreateQuery("FROM TerrainSet AS ts WHERE ts.Owner = :owner");
            q.SetParameter<ModelOwner>("owner", owner);
            return q.List<TerrainSet>();
        }

        public static IList<TerrainTextureSet> GetTerrainTextureSets(ISession session)
        {
            // Texture sets of all owners.
            AssertSessionType(session, MapSessionType.PlatformDB);

            IQuery q = session.CreateQuery("FROM TerrainTextureSet AS tts");
            return q.List<TerrainTextureSet>();
        }

        public static IList<TerrainTextureSetCommon> GetTerrainTextureSetsCommon(ISession session)
        {
            // Texture sets as seen from either kind of session.
            AssertSessionType(session, MapSessionType.PlatformDB | MapSessionType.OwnerDB);

            IQuery q = session.CreateQuery("FROM TerrainTextureSetCommon AS tts");
            return q.List<TerrainTextureSetCommon>();
        }

        public static IList<MetadataSetCommon> GetMetadataSetsCommon(ISession session)
        {
            // Metadata sets as seen from either kind of session.
            AssertSessionType(session, MapSessionType.PlatformDB | MapSessionType.OwnerDB);

            IQuery q = session.CreateQuery("FROM MetadataSetCommon AS ms");
            return q.List<MetadataSetCommon>();
        }

        public static IList<InventorySetCommon> GetInventorySetsCommon(ISession session)
        {
            // Inventory sets as seen from either kind of session.
            AssertSessionType(session, MapSessionType.PlatformDB | MapSessionType.OwnerDB);

            IQuery q = session.CreateQuery("FROM InventorySetCommon AS ms");
            return q.List<InventorySetCommon>();
        }

        public static IList<TerrainTextureSet> GetTerrainTextureSets(ISession session, ModelOwner owner)
        {
            // Texture sets of one owner.
            AssertSessionType(session, MapSessionType.PlatformDB);

            IQuery q = session.CreateQuery("FROM TerrainTextureSet AS tts WHERE tts.Owner = :owner");
            q.SetParameter<ModelOwner>("owner", owner);
            return q.List<TerrainTextureSet>();
        }

        public static IList<MetadataSet> GetMetadataSets(ISession session, ModelOwner owner)
        {
            // Metadata sets of one owner.
            AssertSessionType(session, MapSessionType.PlatformDB);

            IQuery q = session.CreateQuery("FROM MetadataSet AS ms WHERE ms.Owner = :owner");
            q.SetParameter<ModelOwner>("owner", owner);
            return q.List<MetadataSet>();
        }

        public static IList<InventorySet> GetInventorySets(ISession session, ModelOwner owner)
        {
            // Inventory sets of one owner.
            AssertSessionType(session, MapSessionType.PlatformDB);

            IQuery q = session.CreateQuery("FROM InventorySet AS ms WHERE ms.Owner = :owner");
            q.SetParameter<ModelOwner>("owner", owner);
            return q.List<InventorySet>();
        }

        public static MailServer GetActiveMailServer(ISession session)
        {
            // Returns the first active mail server in query order, or null when none is active.
            AssertSessionType(session, MapSessionType.PlatformDB);

            IQuery q = session.CreateQuery("FROM MailServer AS ms WHERE ms.Active = true");
            IList<MailServer> mserver = q.List<MailServer>();

            if (mserver != null && mserver.Count > 0)
                return mserver[0];
            else
                return null;
        }


        public static IList<Selection> GetSelections(ISession session, AbstractSet set)
        {
            // Selections whose Set is the given set, on a platform session.
            AssertSessionType(session, MapSessionType.PlatformDB);

            IQuery q = session.CreateQuery("FROM Selection AS s WHERE s.Set = :set");
            q.SetParameter<AbstractSet>("set", set);
            IList<Selection> sets = q.List<Selection>();

            return sets;
        }

        public static IList<Domain.Import.Import> GetImports(ISession session, AbstractSet set)
        {
            AssertSessionType(session, MapSessionType.PlatformDB);

            // The set's Type name is used as the Import property to compare, e.g.
            // SetType.TerrainSet yields "WHERE i.TerrainSet = :set".
            IQuery q = session.CreateQuery("FROM Import AS i WHERE i." + set.Type + " = :set");
            q.SetParameter<AbstractSet>("set", set);
            IList<Domain.Import.Import> imports = q.List<Domain.Import.Import>();

            return imports;
        }

        public static IList<Export> GetExports(ISession session, ModelOwner owner, AbstractSet set)
        {
            // Exports of an owner that use the given set, with the filter chosen by set type.
            // Building sets are matched in memory across each export's list of building
            // selections. Terrain, texture and inventory sets are matched in HQL through one
            // selection each, and metadata sets return an empty list.
            AssertSessionType(session, MapSessionType.PlatformDB);
            
            switch (set.Type)
            {
                case AbstractSet.SetType.BuildingSet:
                    {

                        IList<Export> exports = GetExports(session, owner);
                        IList<Export> exportsMatching = new List<Export>();
                        // Keeps each export that has any building selection on the set's pkId. The
                        // inner break stops at the first match, so each export is added at most
                        // once.
                        foreach (Export e in exports)
                        {
                            foreach (Selection sel in e.BuildingSelections)
                            {
                                if (sel.Set != null && sel.Set.pkId == set.pkId)
                                {
                                    exportsMatching.Add(e);
                                    break;
                                }
                            }
                        }

                        return exportsMatching;
                    }
                    
                case AbstractSet.SetType.TerrainSet:
                    {
                        IQuery q = session.CreateQuery("FROM Export AS i WHERE i.TerrainSelection.Set = :set");
                        q.SetParameter<AbstractSet>("set", set);
                        return q.List<Export>();
                    }
                case AbstractSet.SetType.TerrainTextureSet:
                    {
                        IQuery q = session.CreateQuery("FROM Export AS i WHERE i.TerrainTextureSelection.Set = :set");
                        q.SetParameter<AbstractSet>("set", set);
                        return q.List<Export>();
                    }
                case AbstractSet.SetType.MetadataSet:
                    {
                        return new List<Export>(0);
                    }
                case AbstractSet.SetType.InventorySet:
                    {
                        IQuery q = session.CreateQuery("FROM Export AS i WHERE i.InventorySelection.Set = :set");
                        q.SetParameter<AbstractSet>("set", set);
                        return q.List<Export>();
                    }
                // Every new SetType needs its own case here, or this throws.
                default:
                    throw new Exception("Missing case in GetExports");
            }

        }

        public static IList<Export> GetExports(ISession session, ModelOwner owner)
        {
            AssertSessionType(session, MapSessionType.PlatformDB);

            // All exports belonging to one owner.
            IQuery q = session.CreateQuery("FROM Export AS i WHERE i.Owner = :owner");
            q.SetParameter<ModelOwner>("owner", owner);
            return q.List<Export>();
        }


        public static IList<AnotherSetExportParams> GetAnotherSetExportParams(ISession session, ModelOwner owner, AbstractSet set)
        {
            // Parameters of the owner's AnotherSet exports whose Destination is the given set,
            // matched by pkId.
            AssertSessionType(session, MapSessionType.PlatformDB);

            List<AnotherSetExportParams> listExportParams = new List<AnotherSetExportParams>();

            IList<Export> exports = Database.GetExports(session, owner);
            foreach (Export export in exports)
            {
                if (export.Parameters.Format == ExportFormat.AnotherSet)
                {
                    AnotherSetExportParams pars1 = (AnotherSetExportParams)(export.Parameters);
                    if (pars1.Destination != null && pars1.Destination.pkId == set.pkId)
                    {
                        listExportParams.Add(pars1);
                    }
                }
            }
            return listExportParams;
        }

        public static IList<TINCoarsenExportParams> GetTINCoarsenExportParams(ISession session, ModelOwner owner, AbstractSet set)
        {
            // Parameters of the owner's TINCoarsen exports whose Destination is the given set,
            // matched by pkId.
            AssertSessionType(session, MapSessionType.PlatformDB);

            List<TINCoarsenExportParams> listExportParams = new List<TINCoarsenExportParams>();

            IList<Export> exports = Database.GetExports(session, owner);
            foreach (Export export in exports)
            {
                if (export.Parameters.Format == ExportFormat.TINCoarsen)
                {
                    TINCoarsenExportParams pars1 = (TINCoarsenExportParams)(export.Parameters);
                    if (pars1.Destination != null && pars1.Destination.pkId == set.pkId)
                    {
                        listExportParams.Add(pars1);
                    }
                }
            }

            return listExportParams;
        }

        public static IList<OverlayPrototype> GetPrototypes(ISession session)
        {
            // Every overlay prototype in the owner database.
            AssertSessionType(session, MapSessionType.OwnerDB);

            IList<OverlayPrototype> listPrototypes = session.CreateQuery("FROM OverlayPrototype").List<OverlayPrototype>();
            return listPrototypes;
        }

        public static bool TryGetOverlayPrototype(ISession session, string pkId, out OverlayPrototype o)
        {
            AssertSessionType(session, MapSessionType.OwnerDB);

            // Get returns null when no prototype has that key, which becomes the false result.
            OverlayPrototype p = session.Get<OverlayPrototype>(pkId);
            o = p;

            return (p != null);
        }


        /// <summary>
        /// Removes a whole building set from an owner database with raw SQL. It first lowers the
        /// refcounts of textures and materials used by the set's surfaces, then deletes surfaces,
        /// buildings and semantics. rowsBuilding counts the deleted buildings, and rowsTotal adds
        /// surfaces, buildings and semantics but not the refcount updates.
        /// </summary>
        public static void DeleteBuildings(ISession session, BuildingSetCommon bs, out int rowsBuilding, out int rowsTotal)
        {
            AssertSessionType(session, MapSessionType.OwnerDB);

            rowsTotal = 0;

            //decrement refcount of referenced textures

            ISQLQuery qTex = session.CreateSQLQuery("UPDATE texture SET refcount = refcount - 1 WHERE FileHash IN (SELECT s.texture FROM surface AS s where s.building IN (SELECT b.pkid FROM building as b WHERE b.set = :pkid));");
            // The IN lowers each referenced texture once per call, however many surfaces share it.
            // For example, 40 surfaces on one texture lower its refcount by 1.
            qTex.SetParameter("pkid", bs.pkId);
            qTex.ExecuteUpdate();

            ISQLQuery qMaterial = session.CreateSQLQuery("UPDATE material SET refcount = refcount - 1 WHERE pkid IN (SELECT s.material FROM surface AS s where s.building IN (SELECT b.pkid FROM building as b WHERE b.set = :pkid));");
            // Materials follow the same rule: one decrement per distinct material used by the
            // set's surfaces.
            qMaterial.SetParameter("pkid", bs.pkId);
            qMaterial.ExecuteUpdate();

            //first delete surfaces
            ISQLQuery qSurface = session.CreateSQLQuery("DELETE FROM surface AS s where s.building IN (SELECT b.pkid FROM building as b WHERE b.set = :pkid);");
            // Refcounts are lowered before this delete because their subqueries read these
            // surfaces. Surfaces go before buildings since they point at building rows.
            qSurface.SetParameter("pkid", bs.pkId);
            int rows = qSurface.ExecuteUpdate();
            rowsTotal += rows;
            //second delete buildings
            ISQLQuery q = session.CreateSQLQuery("DELETE FROM building AS b where b.set = :pkid");
            // With their surfaces gone, the set's buildings can be removed.
            q.SetParameter("pkid", bs.pkId);
            rowsBuilding = q.ExecuteUpdate();
            rowsTotal += rowsBuilding;
            //third delete semantics
            ISQLQuery q2 = session.CreateSQLQuery("DELETE FROM semantic AS s where s.set = :pkid");
            // Semantics are tied to the set directly, so they are removed by set pkId.
            q2.SetParameter("pkid", bs.pkId);
            int rows2 = q2.ExecuteUpdate();
            rowsTotal += rows2;
        }

        public static int DeleteBuilding(ISession session, Building b)
        {
            // Same steps for a single building by pkId. Returns only the number of deleted
            // building rows, 0 or 1.
            AssertSessionType(session, MapSessionType.OwnerDB);

            ISQLQuery qTex = session.CreateSQLQuery("UPDATE texture SET refcount = refcount - 1 WHERE FileHash IN (SELECT s.texture FROM surface AS s where s.building = :pkid);");
            qTex.SetParameter("pkid", b.pkId);
            qTex.ExecuteUpdate();

            ISQLQuery qMaterial = session.CreateSQLQuery("UPDATE material SET refcount = refcount - 1 WHERE pkid IN (SELECT s.material FROM surface AS s where s.building = :pkid);");
            qMaterial.SetParameter("pkid", b.pkId);
            qMaterial.ExecuteUpdate();

            //delete surfaces, then the building
            ISQLQuery qS = session.CreateSQLQuery("DELETE FROM surface AS s where s.building = :pkid");
            qS.SetParameter("pkid", b.pkId);
            qS.ExecuteUpdate();

            ISQLQuery qB = session.CreateSQLQuery("DELETE FROM building AS b where b.pkid = :pkid");
            qB.SetParameter("pkid", b.pkId);
            return qB.ExecuteUpdate();
        }

        public static int DeleteSemanticAttributes(ISession session, MetadataSetCommon set, string id)
        {
            AssertSessionType(session, MapSessionType.OwnerDB);

            // ISession.Delete with an HQL query loads the matching attributes and deletes them one
            // by one, returning how many were deleted.
            int rows = session.Delete("FROM SemanticAttribute AS a WHERE a.Metadata.MetadataSet = :set AND a.Id = :id", new object[] { set, id }, new NHibernate.Type.IType[] { NHibernateUtil.Entity(typeof(MetadataSetCommon)), NHibernateUtil.String });

            return rows;
        }

        public static int DeleteSemanticAttributes(ISession session, IList<SemanticMetadata> metas, double[] point)
        {
            // point needs at least three entries, read as x, y, z. The SRID is set to -1 to match
            // the ST_GeomFromText(..., -1) in the overload it calls.
            Point p = new Point(point[0], point[1], point[2]);
            p.SRID = -1;

            return DeleteSemanticAttributes(session, metas, p);
        }

        public static int DeleteSemanticAttributes(ISession session, IList<SemanticMetadata> metas, IGeometry p)
        {
            // Deletes the attributes of the given metadata whose reference point equals p, using
            // raw SQL. p is passed as WKT from ToString and parsed with SRID -1, and metadata are
            // passed by pkId.
            AssertSessionType(session, MapSessionType.OwnerDB);

            List<object> listIds = new List<object>();
            foreach (SemanticMetadata meta in metas)
            {
                listIds.Add(meta.pkId);
            }
            ISQLQuery q = session.CreateSQLQuery("DELETE FROM semanticattribute AS a WHERE ST_Equals(a.referencepoint, ST_GeomFromText(:geom,-1)) AND a.metadata IN (:list);");
            q.SetParameter("geom", p.ToString());
            q.SetParameterList("list", listIds);

            int rows = q.ExecuteUpdate();
            return rows;
        }

        public static Maintenance GetMaintenance(ISession session)
        {
            // The single Maintenance row of an owner database. Returns null when there is none;
            // more than one row makes UniqueResult throw.
            AssertSessionType(session, MapSessionType.OwnerDB);

            IQuery q = session.CreateQuery("FROM Maintenance");

            return q.UniqueResult<Maintenance>();
        }

        #endregion
    }
}
