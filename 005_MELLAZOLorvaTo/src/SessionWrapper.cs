using System;
using System.Collections;
using System.Data;
using NHibernate;
using NHibernate.Engine;
using NHibernate.Stat;
using NHibernate.Transform;

namespace MELLAZO.LorvaTo
{
    /// <summary>
    /// Forwards every ISession member unchanged to the wrapped session. Subclasses only add Type
    /// and Database, so callers can tell which database a session belongs to.
    /// </summary>
    public abstract class MapSession : ISession
    {
        /// <summary>
        /// Fixed for the wrapper's lifetime. A null session is accepted here and fails at the first
        /// forwarded call.
        /// </summary>
        private readonly ISession s;

        protected MapSession(ISession wrapped)
        {
            s = wrapped;
        }

        public abstract MapSessionType Type { get; }
        public abstract string Database { get; }

        /// <summary>
        /// Disposing the wrapper disposes the wrapped session, so the wrapper owns it. Do not keep
        /// using the inner session afterwards.
        /// </summary>
        public void Dispose()
        {
            s.Dispose();
        }

        public void Flush()
        {
            s.Flush();
        }

        public FlushMode FlushMode
        {
            get { return s.FlushMode; } 
            set { s.FlushMode = value; }
        }

        public CacheMode CacheMode
        {
            get { return s.CacheMode; }
            set { s.CacheMode = value; }
        }

        public ISessionFactory SessionFactory
        {
            get { return s.SessionFactory; }
        }

        public IDbConnection Connection
        {
            get { return s.Connection; }
        }

        /// <summary>
        /// The connection is released by and returned from the wrapped session. The wrapper itself
        /// holds none.
        /// </summary>
        public IDbConnection Disconnect()
        {
            return s.Disconnect();
        }

        public void Reconnect()
        {
            s.Reconnect();
        }

        public void Reconnect(IDbConnection connection)
        {
            s.Reconnect(connection);
        }

        public IDbConnection Close()
        {
            return s.Close();
        }

        public void CancelQuery()
        {
            s.CancelQuery();
        }

        public bool IsOpen
        {
            get { return s.IsOpen; }
        }

        public bool IsConnected
        {
            get { return s.IsConnected; }
        }

        public bool IsDirty()
        {
            return s.IsDirty();
        }

        public object GetIdentifier(object obj)
        {
            return s.GetIdentifier(obj);
        }

        public bool Contains(object obj)
        {
            return s.Contains(obj);
        }

        public void Evict(object obj)
        {
            s.Evict(obj);
        }

        public object Load(System.Type theType, object id, LockMode lockMode)
        {
            return s.Load(theType, id, lockMode);
        }

        public object Load(string entityName, object id, LockMode lockMode)
        {
            return s.Load(entityName, id, lockMode);
        }

        public object Load(System.Type theType, object id)
        {
            return s.Load(theType, id);
        }

        public T Load<T>(object id, LockMode lockMode)
        {
            return s.Load<T>(id, lockMode);
        }

        public T Load<T>(object id)
        {
            return s.Load<T>(id);
        }

        public object Load(string entityName, object id)
        {
            return s.Load(entityName, id);
        }

        public void Load(object obj, object id)
        {
            s.Load(obj, id);
        }

        public void Replicate(object obj, ReplicationMode replicationMode)
        {
            s.Replicate(obj, replicationMode);
        }

        public void Replicate(string entityName, object obj, ReplicationMode replicationMode)
        {
            s.Replicate(entityName, obj, replicationMode);
        }

        /// <summary>
        /// Returns the identifier the wrapped session assigns.
        /// </summary>
        public object Save(object obj)
        {
            return s.Save(obj);
        }

        public void Save(object obj, object id)
        {
            s.Save(obj, id);
        }

        public object Save(string entityName, object obj)
        {
            return s.Save(entityName, obj);
        }

        public void SaveOrUpdate(object obj)
        {
            s.SaveOrUpdate(obj);
        }

        public void SaveOrUpdate(string entityName, object obj)
        {
            s.SaveOrUpdate(entityName, obj);
        }

        public void Update(object obj)
        {
            s.Update(obj);
        }

        public void Update(object obj, object id)
        {
            s.Update(obj, id);
        }

        public void Update(string entityName, object obj)
        {
            s.Update(entityName, obj);
        }

        public object Merge(object obj)
        {
            return s.Merge(obj);
        }

        public object Merge(string entityName, object obj)
        {
            return s.Merge(entityName, obj);
        }

        public void Persist(object obj)
        {
            s.Persist(obj);
        }

        public void Persist(string entityName, object obj)
        {
            s.Persist(entityName, obj);
        }

        public object SaveOrUpdateCopy(object obj)
        {
            return s.SaveOrUpdateCopy(obj);
        }

        public object SaveOrUpdateCopy(object obj, object id)
        {
            return s.SaveOrUpdateCopy(obj, id);
        }

        /// <summary>
        /// Deletes one entity. Delete(string) further down is a query delete instead, and a single
        /// string argument binds to that overload.
        /// </summary>
        public void Delete(object obj)
        {
            s.Delete(obj);
        }

        public void Delete(string entityName, object obj)
        {
            s.Delete(entityName, obj);
        }

        /// <summary>
        /// The obsolete members remain because ISession declares them, and this class must
        /// implement the whole interface.
        /// </summary>
        [Obsolete("Use ISession.CreateQuery().List()")]
        public IList Find(string query)
        {
            return s.Find(query);
        }

        [Obsolete("Use ISession.CreateQuery().SetXYZ().List()")]
        public IList Find(string query, object value, NHibernate.Type.IType type)
        {
            return s.Find(query, value, type);
        }

        [Obsolete("Use ISession.CreateQuery().SetXYZ().List()")]
        public IList Find(string query, object[] values, NHibernate.Type.IType[] types)
        {
            return s.Find(query, values, types);
        }

        [Obsolete("Use ISession.CreateQuery().Enumerable()")]
        public IEnumerable Enumerable(string query)
        {
            return s.Enumerable(query);
        }

        [Obsolete("Use ISession.CreateQuery().SetXYZ().Enumerable()")]
        public IEnumerable Enumerable(string query, object value, NHibernate.Type.IType type)
        {
            return s.Enumerable(query, value, type);
        }

        [Obsolete("Use ISession.CreateQuery().SetXYZ().Enumerable()")]
        public IEnumerable Enumerable(string query, object[] values, NHibernate.Type.IType[] types)
        {
            return s.Enumerable(query, values, types);
        }

        [Obsolete("Use ISession.CreateFilter().List()")]
        public ICollection Filter(object collection, string filter)
        {
            return s.Filter(collection, filter);
        }

        [Obsolete("Use ISession.CreateFilter().SetXYZ().List()")]
        public ICollection Filter(object collection, string filter, object value, NHibernate.Type.IType type)
        {
            return s.Filter(collection, filter, value, type);
        }

        [Obsolete("Use ISession.CreateFilter().SetXYZ().List()")]
        public ICollection Filter(object collection, string filter, object[] values, NHibernate.Type.IType[] types)
        {
            return s.Filter(collection, filter, values, types);
        }

        /// <summary>
        /// Deletes every row matched by the query and returns the count.
        /// </summary>
        public int Delete(string query)
        {
            return s.Delete(query);
        }

        public int Delete(string query, object value, NHibernate.Type.IType type)
        {
            return s.Delete(query, value, type);
        }

        public int Delete(string query, object[] values, NHibernate.Type.IType[] types)
        {
            return s.Delete(query, values, types);
        }

        public void Lock(object obj, LockMode lockMode)
        {
            s.Lock(obj, lockMode);
        }

        public void Lock(string entityName, object obj, LockMode lockMode)
        {
            s.Lock(entityName, obj, lockMode);
        }

        public void Refresh(object obj)
        {
            s.Refresh(obj);
        }

        public void Refresh(object obj, LockMode lockMode)
        {
            s.Refresh(obj, lockMode);
        }

        public LockMode GetCurrentLockMode(object obj)
        {
            return s.GetCurrentLockMode(obj);
        }

        /// <summary>
        /// The transaction belongs to the wrapped session, and Transaction returns that same
        /// object.
        /// </summary>
        public ITransaction BeginTransaction()
        {
            return s.BeginTransaction();
        }

        public ITransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            return s.BeginTransaction(isolationLevel);
        }

        public ICriteria CreateCriteria<T>() where T : class
        {
            return s.CreateCriteria<T>();
        }

        public ICriteria CreateCriteria<T>(string alias) where T : class
        {
            return s.CreateCriteria<T>(alias);
        }

        public ITransaction Transaction
        {
            get { return s.Transaction; }
        }

        public ICriteria CreateCriteria(System.Type persistentClass)
        {
            return s.CreateCriteria(persistentClass);
        }

        public ICriteria CreateCriteria(System.Type persistentClass, string alias)
        {
            return s.CreateCriteria(persistentClass, alias);
        }

        public ICriteria CreateCriteria(string entityName)
        {
            return s.CreateCriteria(entityName);
        }

        public ICriteria CreateCriteria(string entityName, string alias)
        {
            return s.CreateCriteria(entityName, alias);
        }

        public IQuery CreateQuery(string queryString)
        {
            return s.CreateQuery(queryString);
        }

        public IQuery CreateFilter(object collection, string queryString)
        {
            return s.CreateFilter(collection, queryString);
        }

        public IQuery GetNamedQuery(string queryName)
        {
            return s.GetNamedQuery(queryName);
        }

        [Obsolete("Use CreateSQLQuery().AddEntity()")]
        public IQuery CreateSQLQuery(string sql, string returnAlias, System.Type returnClass)
        {
            return s.CreateSQLQuery(sql, returnAlias, returnClass);
        }

        [Obsolete("Use CreateSQLQuery().AddEntity()")]
        public IQuery CreateSQLQuery(string sql, string[] returnAliases, System.Type[] returnClasses)
        {
            return s.CreateSQLQuery(sql, returnAliases, returnClasses);
        }

        public ISQLQuery CreateSQLQuery(string queryString)
        {
            return s.CreateSQLQuery(queryString);
        }

        /// <summary>
        /// Evicts every entity from the wrapped session, whichever wrapper type is used.
        /// </summary>
        public void Clear()
        {
            s.Clear();
        }

        public object Get(System.Type clazz, object id)
        {
            return s.Get(clazz, id);
        }

        public object Get(System.Type clazz, object id, LockMode lockMode)
        {
            return s.Get(clazz, id, lockMode);
        }

        public object Get(string entityName, object id)
        {
            return s.Get(entityName, id);
        }

        public T Get<T>(object id)
        {
            return s.Get<T>(id);
        }

        public T Get<T>(object id, LockMode lockMode)
        {
            return s.Get<T>(id, lockMode);
        }

        public string GetEntityName(object obj)
        {
            return s.GetEntityName(obj);
        }

        public IFilter EnableFilter(string filterName)
        {
            return s.EnableFilter(filterName);
        }

        public IFilter GetEnabledFilter(string filterName)
        {
            return s.GetEnabledFilter(filterName);
        }

        public void DisableFilter(string filterName)
        {
            s.DisableFilter(filterName);
        }

        public IMultiQuery CreateMultiQuery()
        {
            return s.CreateMultiQuery();
        }

        /// <summary>
        /// Returns the inner session, not the wrapper, so chained calls lose Type and Database.
        /// </summary>
        public ISession SetBatchSize(int batchSize)
        {
            return s.SetBatchSize(batchSize);
        }

        /// <summary>
        /// Gives direct access to the inner session's implementation, bypassing the wrapper.
        /// </summary>
        public ISessionImplementor GetSessionImplementation()
        {
            return s.GetSessionImplementation();
        }

        public IMultiCriteria CreateMultiCriteria()
        {
            return s.CreateMultiCriteria();
        }

        public ISessionStatistics Statistics
        {
            get { return s.Statistics; }
        }

        /// <summary>
        /// The returned child session is not wrapped either.
        /// </summary>
        public ISession GetSession(EntityMode entityMode)
        {
            return s.GetSession(entityMode);
        }

        public EntityMode ActiveEntityMode
        {
            get { return s.ActiveEntityMode; }
        }
    }

    /// <summary>
    /// Session on the platform database. Type and Database are constant for every instance.
    /// </summary>
    public class PlatformDBSession : MapSession
    {
        public PlatformDBSession(ISession wrapped) : base(wrapped)
        {
        }

        public override MapSessionType Type
        {
            get { return MapSessionType.PlatformDB; }
        }

        /// <summary>
        /// A fixed label, not read from the wrapped connection.
        /// </summary>
        public override string Database
        {
            get { return "defaultdatabase: map"; }
        }
    }
}
