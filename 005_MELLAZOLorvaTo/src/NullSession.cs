/*
 * Implements NHibernate's ISession with members that do no work, for code that needs a session
 * object without a database behind it. Void members return at once. Members that return entities,
 * queries, criteria, filters, transactions or connections give null or default(T), and
 * delete-by-query gives 0. Async members return already completed tasks carrying the same
 * defaults. Properties with a private setter are never assigned, so IsOpen and IsConnected stay
 * false, and SessionFactory, Connection, Transaction and Statistics stay null. Six members throw
 * NotImplementedException instead, so callers must keep away from those overloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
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
#pragma warning disable 612,618
    public class NullSession : NHibernate.ISession
    {
        #region Implementation of IDisposable

        /// <summary>
        /// Holds no resources, so disposing does nothing, and repeated calls or a using block
        /// around the session have no effect.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

        #region Implementation of ISession

        /// <summary>
        /// No changes are tracked, so there is nothing to write; this matches IsDirty returning
        /// false.
        /// </summary>
        public void Flush()
        {
        }

        /// <summary>
        /// FlushMode and CacheMode store whatever is assigned, but no member here reads them.
        /// </summary>
        public FlushMode FlushMode { get; set; }
        public NHibernate.CacheMode CacheMode { get; set; }

        /// <summary>
        /// Never assigned in this class, so it is always null.
        /// </summary>
        public NHibernate.ISessionFactory SessionFactory { get; private set; }

        /// <summary>
        /// Always null, matching Disconnect and Close, which also return null instead of a
        /// connection.
        /// </summary>
        public DbConnection Connection { get; private set; }

        public DbConnection Disconnect()
        {
            return null;
        }

        public void Reconnect()
        {
        }

        public void Reconnect(DbConnection connection)
        {
        }

        /// <summary>
        /// Close does not change IsOpen, which is false from the start.
        /// </summary>
        public DbConnection Close()
        {
            return null;
        }

        public void CancelQuery()
        {
        }

        /// <summary>
        /// Callers that test IsOpen or IsConnected before using the session will always see a
        /// closed, disconnected one.
        /// </summary>
        public bool IsOpen { get; private set; }

        public bool IsConnected { get; private set; }

        public bool IsDirty()
        {
            return false;
        }

        /// <summary>
        /// Returns null for any object, even one just passed to Save, since no identifiers are ever
        /// assigned.
        /// </summary>
        public object GetIdentifier(object obj)
        {
            return null;
        }

        /// <summary>
        /// False for every object, because Save, Persist and Load register nothing.
        /// </summary>
        public bool Contains(object obj)
        {
            return false;
        }

        /// <summary>
        /// There is no first-level cache, so Evict and Clear have nothing to remove.
        /// </summary>
        public void Evict(object obj)
        {
        }

        /// <summary>
        /// Load returns null for a Type. The generic overloads return default(T), which is 0 or
        /// false for value types, rather than raising an error for a missing row.
        /// </summary>
        public object Load(Type theType, object id, LockMode lockMode)
        {
            return null;
        }

        public object Load(string entityName, object id, LockMode lockMode)
        {
            return null;
        }

        public object Load(Type theType, object id)
        {
            return null;
        }

        public T Load<T>(object id, LockMode lockMode)
        {
            return default(T);
        }

        public T Load<T>(object id)
        {
            return default(T);
        }

        /// <summary>
        /// This overload throws NotImplementedException, whereas the other Load overloads, and
        /// LoadAsync with the same parameters, return null.
        /// </summary>
        public object Load(string entityName, object id)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The passed object is left exactly as it was; no state is copied into it.
        /// </summary>
        public void Load(object obj, object id)
        {
        }

        public void Replicate(object obj, ReplicationMode replicationMode)
        {
        }

        public void Replicate(string entityName, object obj, ReplicationMode replicationMode)
        {
        }

        /// <summary>
        /// Returns null in place of a generated identifier. Code that casts the result to a numeric
        /// id therefore gets a NullReferenceException when unboxing.
        /// </summary>
        public object Save(object obj)
        {
            return null;
        }

        public void Save(object obj, object id)
        {
        }

        public object Save(string entityName, object obj)
        {
            return null;
        }

        /// <summary>
        /// The Save, SaveOrUpdate, Update and Persist overloads accept the object and keep no
        /// reference to it.
        /// </summary>
        public void SaveOrUpdate(object obj)
        {
        }

        public void SaveOrUpdate(string entityName, object obj)
        {
        }

        public void Update(object obj)
        {
        }

        public void Update(object obj, object id)
        {
        }

        public void Update(string entityName, object obj)
        {
        }

        /// <summary>
        /// Merge returns null rather than a managed copy, so code that goes on with the returned
        /// instance must handle null.
        /// </summary>
        public object Merge(object obj)
        {
            return null;
        }

        public object Merge(string entityName, object obj)
        {
            return null;
        }

        public void Persist(object obj)
        {
        }

        public void Persist(string entityName, object obj)
        {
        }

        /// <summary>
        /// SaveOrUpdateCopy likewise returns null rather than a copy.
        /// </summary>
        public object SaveOrUpdateCopy(object obj)
        {
            return null;
        }

        public object SaveOrUpdateCopy(object obj, object id)
        {
            return null;
        }

        /// <summary>
        /// Deleting by object does nothing, while the overload that also takes an entity name
        /// throws.
        /// </summary>
        public void Delete(object obj)
        {
        }

        /// <summary>
        /// Throws NotImplementedException, while DeleteAsync with the same parameters completes
        /// without error.
        /// </summary>
        public void Delete(string entityName, object obj)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Find returns null, not an empty list, so a foreach over the result throws
        /// NullReferenceException.
        /// </summary>
        public IList Find(string query)
        {
            return null;
        }

        public IList Find(string query, object value, IType type)
        {
            return null;
        }

        public IList Find(string query, object[] values, IType[] types)
        {
            return null;
        }

        /// <summary>
        /// The Enumerable and Filter overloads likewise return null rather than empty collections.
        /// </summary>
        public IEnumerable Enumerable(string query)
        {
            return null;
        }

        public IEnumerable Enumerable(string query, object value, IType type)
        {
            return null;
        }

        public IEnumerable Enumerable(string query, object[] values, IType[] types)
        {
            return null;
        }

        public ICollection Filter(object collection, string filter)
        {
            return null;
        }

        public ICollection Filter(object collection, string filter, object value, IType type)
        {
            return null;
        }

        public ICollection Filter(object collection, string filter, object[] values, IType[] types)
        {
            return null;
        }

        /// <summary>
        /// Reports zero affected rows for every query string.
        /// </summary>
        public int Delete(string query)
        {
            return 0;
        }

        public int Delete(string query, object value, IType type)
        {
            return 0;
        }

        public int Delete(string query, object[] values, IType[] types)
        {
            return 0;
        }

        public void Lock(object obj, LockMode lockMode)
        {
        }

        public void Lock(string entityName, object obj, LockMode lockMode)
        {
        }

        /// <summary>
        /// Refresh leaves the object's current field values untouched, whatever lock mode is given.
        /// </summary>
        public void Refresh(object obj)
        {
        }

        public void Refresh(object obj, LockMode lockMode)
        {
        }

        /// <summary>
        /// Returns null rather than any LockMode value.
        /// </summary>
        public LockMode GetCurrentLockMode(object obj)
        {
            return null;
        }

        /// <summary>
        /// BeginTransaction returns null. A using statement around it skips disposal without error,
        /// but calling Commit or Rollback on the result throws NullReferenceException.
        /// </summary>
        public ITransaction BeginTransaction()
        {
            return null;
        }

        public ITransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            return null;
        }

        /// <summary>
        /// Both generic CreateCriteria overloads throw NotImplementedException, while the
        /// Type-based ones return null.
        /// </summary>
        public ICriteria CreateCriteria<T>() where T : class
        {
            throw new NotImplementedException();
        }

        public ICriteria CreateCriteria<T>(string alias) where T : class
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Never assigned, so it is null, consistent with BeginTransaction.
        /// </summary>
        public ITransaction Transaction { get; private set; }

        public ICriteria CreateCriteria(Type persistentClass)
        {
            return null;
        }

        public ICriteria CreateCriteria(Type persistentClass, string alias)
        {
            return null;
        }

        /// <summary>
        /// The overloads that take an entity name throw as well.
        /// </summary>
        public ICriteria CreateCriteria(string entityName)
        {
            throw new NotImplementedException();
        }

        public ICriteria CreateCriteria(string entityName, string alias)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Query factories return null, so chained calls such as SetParameter or List fail with
        /// NullReferenceException.
        /// </summary>
        public IQuery CreateQuery(string queryString)
        {
            return null;
        }

        public IQuery CreateFilter(object collection, string queryString)
        {
            return null;
        }

        public IQuery GetNamedQuery(string queryName)
        {
            return null;
        }

        public IQuery CreateSQLQuery(string sql, string returnAlias, Type returnClass)
        {
            return null;
        }

        public IQuery CreateSQLQuery(string sql, string[] returnAliases, Type[] returnClasses)
        {
            return null;
        }

        public ISQLQuery CreateSQLQuery(string queryString)
        {
            return null;
        }

        public void Clear()
        {
        }

        /// <summary>
        /// Get returns null, or default(T), for every id, the same as a lookup that finds no row.
        /// </summary>
        public object Get(Type clazz, object id)
        {
            return null;
        }

        public object Get(Type clazz, object id, LockMode lockMode)
        {
            return null;
        }

        public object Get(string entityName, object id)
        {
            return null;
        }

        public T Get<T>(object id)
        {
            return default(T);
        }

        public T Get<T>(object id, LockMode lockMode)
        {
            return default(T);
        }

        /// <summary>
        /// Returns an empty string rather than null, unlike GetEntityNameAsync, which completes
        /// with null.
        /// </summary>
        public string GetEntityName(object obj)
        {
            return "";
        }

        /// <summary>
        /// Filters are not tracked, so EnableFilter and GetEnabledFilter return null and their
        /// result cannot be used to set parameters.
        /// </summary>
        public IFilter EnableFilter(string filterName)
        {
            return null;
        }

        public IFilter GetEnabledFilter(string filterName)
        {
            return null;
        }

        public void DisableFilter(string filterName)
        {
        }

        public IMultiQuery CreateMultiQuery()
        {
            return null;
        }

        /// <summary>
        /// Returns null rather than this session, so fluent chaining on the result fails.
        /// </summary>
        public ISession SetBatchSize(int batchSize)
        {
            return null;
        }

        public ISessionImplementor GetSessionImplementation()
        {
            return null;
        }

        public IMultiCriteria CreateMultiCriteria()
        {
            return null;
        }

        /// <summary>
        /// Never assigned, so it is null.
        /// </summary>
        public ISessionStatistics Statistics { get; private set; }

        public ISession GetSession(EntityMode entityMode)
        {
            return null;
        }

        /// <summary>
        /// Never assigned, so it keeps the enum's default value.
        /// </summary>
        public EntityMode ActiveEntityMode { get; private set; }

        #region Members added by NHibernate 5

        /// <summary>
        /// Stores the flag, but IsReadOnly ignores it and always returns false.
        /// </summary>
        public bool DefaultReadOnly { get; set; }

        /// <summary>
        /// The async members return Task.CompletedTask or Task.FromResult with a default value, so
        /// awaiting them never blocks and never faults.
        /// </summary>
        public Task FlushAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Completes with false, matching IsDirty.
        /// </summary>
        public Task<bool> IsDirtyAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult(default(bool));
        }

        public Task EvictAsync(object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        public Task<object> LoadAsync(Type theType, object id, LockMode lockMode, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult(default(object));
        }

        public Task<object> LoadAsync(string entityName, object id, LockMode lockMode, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult(default(object));
        }

        public Task<object> LoadAsync(Type theType, object id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult(default(object));
        }

        public Task<T> LoadAsync<T>(object id, LockMode lockMode, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult(default(T));
        }

        public Task<T> LoadAsync<T>(object id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult(default(T));
        }

        /// <summary>
        /// Completes with null, whereas the synchronous Load with the same parameters throws.
        /// </summary>
        public Task<object> LoadAsync(string entityName, object id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult(default(object));
        }

        public Task LoadAsync(object obj, object id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        public Task ReplicateAsync(object obj, ReplicationMode replicationMode, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        public Task ReplicateAsync(string entityName, object obj, ReplicationMode replicationMode, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Completes with a null identifier, like Save.
        /// </summary>
        public Task<object> SaveAsync(object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult(default(object));
        }

        public Task SaveAsync(object obj, object id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        public Task<object> SaveAsync(string entityName, object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult(default(object));
        }

        public Task SaveAsync(string entityName, object obj, object id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        public Task SaveOrUpdateAsync(object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        public Task SaveOrUpdateAsync(string entityName, object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        public Task SaveOrUpdateAsync(string entityName, object obj, object id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        public Task UpdateAsync(object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        public Task UpdateAsync(object obj, object id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        public Task UpdateAsync(string entityName, object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        public Task UpdateAsync(string entityName, object obj, object id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        public Task<object> MergeAsync(object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult(default(object));
        }

        public Task<object> MergeAsync(string entityName, object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult(default(object));
        }

        /// <summary>
        /// Completes with default(T), which is null under the class constraint.
        /// </summary>
        public Task<T> MergeAsync<T>(T entity, CancellationToken cancellationToken = default(CancellationToken)) where T : class
        {
            return Task.FromResult(default(T));
        }

        public Task<T> MergeAsync<T>(string entityName, T entity, CancellationToken cancellationToken = default(CancellationToken)) where T : class
        {
            return Task.FromResult(default(T));
        }

        public Task PersistAsync(object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        public Task PersistAsync(string entityName, object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        public Task DeleteAsync(object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        public Task DeleteAsync(string entityName, object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Completes with 0, like the synchronous Delete by query.
        /// </summary>
        public Task<int> DeleteAsync(string query, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult(default(int));
        }

        public Task<int> DeleteAsync(string query, object value, IType type, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult(default(int));
        }

        public Task<int> DeleteAsync(string query, object[] values, IType[] types, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult(default(int));
        }

        public Task LockAsync(object obj, LockMode lockMode, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        public Task LockAsync(string entityName, object obj, LockMode lockMode, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        public Task RefreshAsync(object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        public Task RefreshAsync(object obj, LockMode lockMode, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Completes with a null query, like CreateFilter.
        /// </summary>
        public Task<IQuery> CreateFilterAsync(object collection, string queryString, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult(default(IQuery));
        }

        public Task<object> GetAsync(Type clazz, object id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult(default(object));
        }

        public Task<object> GetAsync(Type clazz, object id, LockMode lockMode, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult(default(object));
        }

        public Task<object> GetAsync(string entityName, object id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult(default(object));
        }

        public Task<T> GetAsync<T>(object id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult(default(T));
        }

        public Task<T> GetAsync<T>(object id, LockMode lockMode, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult(default(T));
        }

        /// <summary>
        /// Completes with null, not the empty string that GetEntityName returns.
        /// </summary>
        public Task<string> GetEntityNameAsync(object obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult(default(string));
        }

        /// <summary>
        /// Returns null, so no child session can be built from this one.
        /// </summary>
        public ISharedSessionBuilder SessionWithOptions()
        {
            return default(ISharedSessionBuilder);
        }

        public bool IsReadOnly(object entityOrProxy)
        {
            return default(bool);
        }

        /// <summary>
        /// Ignored, so IsReadOnly keeps returning false for the object.
        /// </summary>
        public void SetReadOnly(object entityOrProxy, bool readOnly)
        {
        }

        public void Save(string entityName, object obj, object id)
        {
        }

        public void SaveOrUpdate(string entityName, object obj, object id)
        {
        }

        public void Update(string entityName, object obj, object id)
        {
        }

        /// <summary>
        /// Returns default(T), which is null under the class constraint.
        /// </summary>
        public T Merge<T>(T entity) where T : class
        {
            return default(T);
        }

        public T Merge<T>(string entityName, T entity) where T : class
        {
            return default(T);
        }

        /// <summary>
        /// There is no transaction to join, so nothing happens.
        /// </summary>
        public void JoinTransaction()
        {
        }

        /// <summary>
        /// QueryOver returns null, so any Where or List call on it throws NullReferenceException.
        /// </summary>
        public IQueryOver<T, T> QueryOver<T>() where T : class
        {
            return default(IQueryOver<T, T>);
        }

        public IQueryOver<T, T> QueryOver<T>(Expression<Func<T>> alias) where T : class
        {
            return default(IQueryOver<T, T>);
        }

        public IQueryOver<T, T> QueryOver<T>(string entityName) where T : class
        {
            return default(IQueryOver<T, T>);
        }

        public IQueryOver<T, T> QueryOver<T>(string entityName, Expression<Func<T>> alias) where T : class
        {
            return default(IQueryOver<T, T>);
        }

        /// <summary>
        /// Query returns a null IQueryable, and the System.Linq.Queryable operators throw
        /// ArgumentNullException when given a null source.
        /// </summary>
        public IQueryable<T> Query<T>()
        {
            return default(IQueryable<T>);
        }

        public IQueryable<T> Query<T>(string entityName)
        {
            return default(IQueryable<T>);
        }

        #endregion

        #endregion
    }
#pragma warning restore 612,618
}
