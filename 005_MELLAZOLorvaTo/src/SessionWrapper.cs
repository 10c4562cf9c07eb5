/*
 * Wraps an existing NHibernate session so it can be passed wherever an ISession is expected while
 * also carrying a session type and a database label. Every member forwards to the wrapped session,
 * except that the obsolete query helpers are rebuilt from CreateQuery, CreateFilter and
 * CreateSQLQuery, SaveOrUpdateCopy is served by Merge, GetSession opens a new session on the
 * shared connection, and ActiveEntityMode is fixed. Subclasses supply only Type and Database, as
 * PlatformDBSession does.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using NHibernate;
using NHibernate.Engine;
using NHibernate.Stat;
using NHibernate.Transform;
using NHibernate.Type;

namespace MELLAZO.LorvaTo
{
    /// <summary>
    /// Adds no state or locking of its own beyond the wrapped session, so it follows the same rules
    /// as that session: one unit of work, used from one thread at a time, disposed once.
    /// </summary>
    public abstract class MapSession : ISession
    {
        /// <summary>
        /// Set once in the constructor and never replaced, so every forwarded call reaches the same
        /// session; a null passed in surfaces as NullReferenceException on the first member used,
        /// since the constructor does not check it.
        /// </summary>
        private readonly ISession s;

        protected MapSession(ISession wrapped)
        {
            s = wrapped;
        }

        /// <summary>
        /// Lets callers tell which kind of store this session talks to without inspecting the
        /// connection.
        /// </summary>
        public abstract MapSessionType Type { get; }
        /// <summary>
        /// Descriptive label of the target database, supplied by each subclass.
        /// </summary>
        public abstract string Database { get; }

        /// <summary>
        /// Disposing the wrapper disposes the wrapped session too, so the wrapper owns it; the
        /// inner session must not be used after this.
        /// </summary>
        public void Dispose()
        {
            s.Dispose();
        }

        /// <summary>
        /// Writes the pending changes of objects tracked by the wrapped session to the database.
        /// </summary>
        public void Flush()
        {
            s.Flush();
        }

        /// <summary>
        /// Read and written straight through, so changing it here changes when the wrapped session
        /// flushes.
        /// </summary>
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

        /// <summary>
        /// The ADO.NET connection of the wrapped session; the wrapper keeps no connection of its
        /// own.
        /// </summary>
        public DbConnection Connection
        {
            get { return s.Connection; }
        }

        /// <summary>
        /// Disconnect, Reconnect and Close act on the wrapped session's connection, so the session
        /// can be detached between requests and reattached later.
        /// </summary>
        public DbConnection Disconnect()
        {
            return s.Disconnect();
        }

        /// <summary>
        /// Lets the wrapped session obtain a new connection itself; the overload below reattaches
        /// the connection the caller passes instead.
        /// </summary>
        public void Reconnect()
        {
            s.Reconnect();
        }

        public void Reconnect(DbConnection connection)
        {
            s.Reconnect(connection);
        }

        /// <summary>
        /// Ends the wrapped session; the returned connection, if any, is then the caller's to
        /// manage.
        /// </summary>
        public DbConnection Close()
        {
            return s.Close();
        }

        /// <summary>
        /// Cancels the query currently running on the wrapped session.
        /// </summary>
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

        /// <summary>
        /// Reports whether the wrapped session holds changes that a flush would write.
        /// </summary>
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

        /// <summary>
        /// Removes one object from the wrapped session's cache; later changes to it are no longer
        /// tracked.
        /// </summary>
        public void Evict(object obj)
        {
            s.Evict(obj);
        }

        /// <summary>
        /// Load may return a proxy and discover only on first access that the row is missing,
        /// unlike Get further down, which returns null for an unknown id.
        /// </summary>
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
        /// Save, SaveOrUpdate, Update, Merge and Persist below go to the same-named calls of the
        /// wrapped session with their arguments unchanged.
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

        /// <summary>
        /// Merge copies the state of obj onto a persistent instance and returns that instance; obj
        /// itself is not attached, so callers must continue with the returned object.
        /// </summary>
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

        /// <summary>
        /// Served by Merge, which likewise returns a persistent copy and leaves obj detached.
        /// </summary>
        public object SaveOrUpdateCopy(object obj)
        {
            return s.Merge(obj);
        }

        public object SaveOrUpdateCopy(object obj, object id)
        {
            // Writes id into obj through the class metadata before merging, so obj itself is
            // modified; an unmapped type yields no metadata and the call fails at this step.
            s.SessionFactory.GetClassMetadata(obj.GetType()).SetIdentifier(obj, id);
            return s.Merge(obj);
        }

        public void Delete(object obj)
        {
            s.Delete(obj);
        }

        public void Delete(string entityName, object obj)
        {
            s.Delete(entityName, obj);
        }

        /// <summary>
        /// The obsolete Find, Enumerable and Filter overloads are rebuilt from CreateQuery and
        /// CreateFilter, binding parameters by position starting at 0.
        /// </summary>
        [Obsolete("Use ISession.CreateQuery().List()")]
        public IList Find(string query)
        {
            return s.CreateQuery(query).List();
        }

        [Obsolete("Use ISession.CreateQuery().SetXYZ().List()")]
        public IList Find(string query, object value, NHibernate.Type.IType type)
        {
            // A single value is bound as positional parameter 0 with the given type.
            return s.CreateQuery(query).SetParameter(0, value, type).List();
        }

        [Obsolete("Use ISession.CreateQuery().SetXYZ().List()")]
        public IList Find(string query, object[] values, NHibernate.Type.IType[] types)
        {
            // Binds values[i] with types[i] for each i through SetParameters before listing the
            // results.
            return SetParameters(s.CreateQuery(query), values, types).List();
        }

        [Obsolete("Use ISession.CreateQuery().Enumerable()")]
        public IEnumerable Enumerable(string query)
        {
            // Enumerable yields results as they are iterated, whereas List loads all of them at
            // once.
            return s.CreateQuery(query).Enumerable();
        }

        [Obsolete("Use ISession.CreateQuery().SetXYZ().Enumerable()")]
        public IEnumerable Enumerable(string query, object value, NHibernate.Type.IType type)
        {
            return s.CreateQuery(query).SetParameter(0, value, type).Enumerable();
        }

        [Obsolete("Use ISession.CreateQuery().SetXYZ().Enumerable()")]
        public IEnumerable Enumerable(string query, object[] values, NHibernate.Type.IType[] types)
        {
            return SetParameters(s.CreateQuery(query), values, types).Enumerable();
        }

        [Obsolete("Use ISession.CreateFilter().List()")]
        public ICollection Filter(object collection, string filter)
        {
            // Runs filter against the elements of a persistent collection and returns the matching
            // ones as a list.
            return s.CreateFilter(collection, filter).List();
        }

        [Obsolete("Use ISession.CreateFilter().SetXYZ().List()")]
        public ICollection Filter(object collection, string filter, object value, NHibernate.Type.IType type)
        {
            return s.CreateFilter(collection, filter).SetParameter(0, value, type).List();
        }

        [Obsolete("Use ISession.CreateFilter().SetXYZ().List()")]
        public ICollection Filter(object collection, string filter, object[] values, NHibernate.Type.IType[] types)
        {
            return SetParameters(s.CreateFilter(collection, filter), values, types).List();
        }

        /// <summary>
        /// Deletes every object matched by the query and returns how many were deleted.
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

        /// <summary>
        /// Lock and Refresh act on objects of the wrapped session; Refresh rereads an object's
        /// state from the database, overwriting in-memory changes to it.
        /// </summary>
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
        /// Transactions are begun on the wrapped session, so Transaction below reports the same
        /// transaction.
        /// </summary>
        public ITransaction BeginTransaction()
        {
            return s.BeginTransaction();
        }

        public ITransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            return s.BeginTransaction(isolationLevel);
        }

        /// <summary>
        /// Criteria, queries, filters and named queries are all built by the wrapped session; the
        /// wrapper does not see or change them afterwards.
        /// </summary>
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

        /// <summary>
        /// Rebuilt from CreateSQLQuery plus AddEntity, mapping the returned rows to returnClass
        /// under returnAlias.
        /// </summary>
        [Obsolete("Use CreateSQLQuery().AddEntity()")]
        public IQuery CreateSQLQuery(string sql, string returnAlias, System.Type returnClass)
        {
            return s.CreateSQLQuery(sql).AddEntity(returnAlias, returnClass);
        }

        [Obsolete("Use CreateSQLQuery().AddEntity()")]
        public IQuery CreateSQLQuery(string sql, string[] returnAliases, System.Type[] returnClasses)
        {
            ISQLQuery q = s.CreateSQLQuery(sql);
            // Pairs aliases and classes by index, so returnClasses must be at least as long as
            // returnAliases; a null returnAliases throws.
            for (int i = 0; i < returnAliases.Length; i++)
                q.AddEntity(returnAliases[i], returnClasses[i]);
            return q;
        }

        public ISQLQuery CreateSQLQuery(string queryString)
        {
            return s.CreateSQLQuery(queryString);
        }

        /// <summary>
        /// Evicts every object from the wrapped session, so changes not yet flushed are discarded.
        /// </summary>
        public void Clear()
        {
            s.Clear();
        }

        /// <summary>
        /// Get returns null when no row has the id, rather than a proxy.
        /// </summary>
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
        /// Returns the wrapped session rather than this wrapper, so calls chained from here bypass
        /// the wrapper.
        /// </summary>
        public ISession SetBatchSize(int batchSize)
        {
            return s.SetBatchSize(batchSize);
        }

        /// <summary>
        /// Exposes the wrapped session's internal implementor, bypassing the wrapper.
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
        /// Ignores entityMode and opens a new session that shares the wrapped session's connection;
        /// the result is a plain ISession, not a MapSession, and its caller must dispose it.
        /// </summary>
        public ISession GetSession(EntityMode entityMode)
        {
            return s.SessionWithOptions().Connection().OpenSession();
        }

        /// <summary>
        /// Always Poco, whatever was passed to GetSession.
        /// </summary>
        public EntityMode ActiveEntityMode
        {
            get { return EntityMode.Poco; }
        }

        /// <summary>
        /// Binds positional parameters, as the removed ISession query members did.
        /// </summary>
        private static IQuery SetParameters(IQuery query, object[] values, IType[] types)
        {
            // Binds values[i] as positional parameter i with types[i], so types must be at least
            // as long as values; for values {5, "x"}, the query gets 5 at position 0 and "x" at
            // position 1.
            for (int i = 0; i < values.Length; i++)
                query.SetParameter(i, values[i], types[i]);
            return query;
        }

        #region Members added by NHibernate 5

        /// <summary>
        /// Changes the read-only default of the wrapped session for objects loaded after the
        /// change.
        /// </summary>
        public bool DefaultReadOnly
        {
            get { return s.DefaultReadOnly; }
            set { s.DefaultReadOnly = value; }
        }

        /// <summary>
        /// The async members return the wrapped session's task directly without awaiting it, so
        /// results, exceptions and cancellation are exactly those of the wrapped call.
        /// </summary>
        public Task FlushAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.FlushAsync(cancellationToken);
        }

        public Task<bool> IsDirtyAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.IsDirtyAsync(cancellationToken);
        }

        public Task EvictAsync(object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.EvictAsync(obj, cancellationToken);
        }

        /// <summary>
        /// As with Load, the async loads may complete with a proxy for a row that does not exist.
        /// </summary>
        public Task<object> LoadAsync(Type theType, object id, LockMode lockMode, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.LoadAsync(theType, id, lockMode, cancellationToken);
        }

        public Task<object> LoadAsync(string entityName, object id, LockMode lockMode, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.LoadAsync(entityName, id, lockMode, cancellationToken);
        }

        public Task<object> LoadAsync(Type theType, object id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.LoadAsync(theType, id, cancellationToken);
        }

        public Task<T> LoadAsync<T>(object id, LockMode lockMode, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.LoadAsync<T>(id, lockMode, cancellationToken);
        }

        public Task<T> LoadAsync<T>(object id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.LoadAsync<T>(id, cancellationToken);
        }

        public Task<object> LoadAsync(string entityName, object id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.LoadAsync(entityName, id, cancellationToken);
        }

        public Task LoadAsync(object obj, object id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.LoadAsync(obj, id, cancellationToken);
        }

        public Task ReplicateAsync(object obj, ReplicationMode replicationMode, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.ReplicateAsync(obj, replicationMode, cancellationToken);
        }

        public Task ReplicateAsync(string entityName, object obj, ReplicationMode replicationMode, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.ReplicateAsync(entityName, obj, replicationMode, cancellationToken);
        }

        /// <summary>
        /// The async saves, updates, merges, persists and deletes below mirror their synchronous
        /// counterparts above.
        /// </summary>
        public Task<object> SaveAsync(object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.SaveAsync(obj, cancellationToken);
        }

        public Task SaveAsync(object obj, object id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.SaveAsync(obj, id, cancellationToken);
        }

        public Task<object> SaveAsync(string entityName, object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.SaveAsync(entityName, obj, cancellationToken);
        }

        public Task SaveAsync(string entityName, object obj, object id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.SaveAsync(entityName, obj, id, cancellationToken);
        }

        public Task SaveOrUpdateAsync(object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.SaveOrUpdateAsync(obj, cancellationToken);
        }

        public Task SaveOrUpdateAsync(string entityName, object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.SaveOrUpdateAsync(entityName, obj, cancellationToken);
        }

        public Task SaveOrUpdateAsync(string entityName, object obj, object id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.SaveOrUpdateAsync(entityName, obj, id, cancellationToken);
        }

        public Task UpdateAsync(object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.UpdateAsync(obj, cancellationToken);
        }

        public Task UpdateAsync(object obj, object id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.UpdateAsync(obj, id, cancellationToken);
        }

        public Task UpdateAsync(string entityName, object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.UpdateAsync(entityName, obj, cancellationToken);
        }

        public Task UpdateAsync(string entityName, object obj, object id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.UpdateAsync(entityName, obj, id, cancellationToken);
        }

        public Task<object> MergeAsync(object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.MergeAsync(obj, cancellationToken);
        }

        public Task<object> MergeAsync(string entityName, object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.MergeAsync(entityName, obj, cancellationToken);
        }

        public Task<T> MergeAsync<T>(T entity, CancellationToken cancellationToken = default(CancellationToken)) where T : class
        {
            return s.MergeAsync<T>(entity, cancellationToken);
        }

        public Task<T> MergeAsync<T>(string entityName, T entity, CancellationToken cancellationToken = default(CancellationToken)) where T : class
        {
            return s.MergeAsync<T>(entityName, entity, cancellationToken);
        }

        public Task PersistAsync(object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.PersistAsync(obj, cancellationToken);
        }

        public Task PersistAsync(string entityName, object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.PersistAsync(entityName, obj, cancellationToken);
        }

        public Task DeleteAsync(object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.DeleteAsync(obj, cancellationToken);
        }

        public Task DeleteAsync(string entityName, object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.DeleteAsync(entityName, obj, cancellationToken);
        }

        /// <summary>
        /// Completes with the number of objects the query deleted.
        /// </summary>
        public Task<int> DeleteAsync(string query, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.DeleteAsync(query, cancellationToken);
        }

        public Task<int> DeleteAsync(string query, object value, IType type, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.DeleteAsync(query, value, type, cancellationToken);
        }

        public Task<int> DeleteAsync(string query, object[] values, IType[] types, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.DeleteAsync(query, values, types, cancellationToken);
        }

        public Task LockAsync(object obj, LockMode lockMode, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.LockAsync(obj, lockMode, cancellationToken);
        }

        public Task LockAsync(string entityName, object obj, LockMode lockMode, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.LockAsync(entityName, obj, lockMode, cancellationToken);
        }

        public Task RefreshAsync(object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.RefreshAsync(obj, cancellationToken);
        }

        public Task RefreshAsync(object obj, LockMode lockMode, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.RefreshAsync(obj, lockMode, cancellationToken);
        }

        /// <summary>
        /// Builds the filter query asynchronously on the wrapped session.
        /// </summary>
        public Task<IQuery> CreateFilterAsync(object collection, string queryString, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.CreateFilterAsync(collection, queryString, cancellationToken);
        }

        /// <summary>
        /// Completes with null when no row has the id.
        /// </summary>
        public Task<object> GetAsync(Type clazz, object id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.GetAsync(clazz, id, cancellationToken);
        }

        public Task<object> GetAsync(Type clazz, object id, LockMode lockMode, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.GetAsync(clazz, id, lockMode, cancellationToken);
        }

        public Task<object> GetAsync(string entityName, object id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.GetAsync(entityName, id, cancellationToken);
        }

        public Task<T> GetAsync<T>(object id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.GetAsync<T>(id, cancellationToken);
        }

        public Task<T> GetAsync<T>(object id, LockMode lockMode, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.GetAsync<T>(id, lockMode, cancellationToken);
        }

        public Task<string> GetEntityNameAsync(object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return s.GetEntityNameAsync(obj, cancellationToken);
        }

        /// <summary>
        /// Builds a session builder from the wrapped session; GetSession above uses the same call
        /// to share the connection.
        /// </summary>
        public ISharedSessionBuilder SessionWithOptions()
        {
            return s.SessionWithOptions();
        }

        /// <summary>
        /// Read-only marks are kept by the wrapped session for each entity or proxy.
        /// </summary>
        public bool IsReadOnly(object entityOrProxy)
        {
            return s.IsReadOnly(entityOrProxy);
        }

        public void SetReadOnly(object entityOrProxy, bool readOnly)
        {
            s.SetReadOnly(entityOrProxy, readOnly);
        }

        public void Save(string entityName, object obj, object id)
        {
            s.Save(entityName, obj, id);
        }

        public void SaveOrUpdate(string entityName, object obj, object id)
        {
            s.SaveOrUpdate(entityName, obj, id);
        }

        public void Update(string entityName, object obj, object id)
        {
            s.Update(entityName, obj, id);
        }

        public T Merge<T>(T entity) where T : class
        {
            return s.Merge<T>(entity);
        }

        public T Merge<T>(string entityName, T entity) where T : class
        {
            return s.Merge<T>(entityName, entity);
        }

        /// <summary>
        /// Enlists the wrapped session in the ambient system transaction, if there is one.
        /// </summary>
        public void JoinTransaction()
        {
            s.JoinTransaction();
        }

        /// <summary>
        /// QueryOver and Query start queries on the wrapped session, and the objects they load
        /// belong to it.
        /// </summary>
        public IQueryOver<T, T> QueryOver<T>() where T : class
        {
            return s.QueryOver<T>();
        }

        public IQueryOver<T, T> QueryOver<T>(Expression<Func<T>> alias) where T : class
        {
            return s.QueryOver<T>(alias);
        }

        public IQueryOver<T, T> QueryOver<T>(string entityName) where T : class
        {
            return s.QueryOver<T>(entityName);
        }

        public IQueryOver<T, T> QueryOver<T>(string entityName, Expression<Func<T>> alias) where T : class
        {
            return s.QueryOver<T>(entityName, alias);
        }

        public IQueryable<T> Query<T>()
        {
            return s.Query<T>();
        }

        public IQueryable<T> Query<T>(string entityName)
        {
            return s.Query<T>(entityName);
        }

        #endregion
    }

    /// <summary>
    /// Marks the wrapped session as the platform database session.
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
        /// Fixed text, returned whatever connection the wrapped session uses.
        /// </summary>
        public override string Database
        {
            get { return "defaultdatabase: map"; }
        }
    }
}
