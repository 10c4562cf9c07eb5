using System;

using NHibernate;

namespace MELLAZO.LorvaTo
{
	/// <summary>
	/// A "SessionAdapter" which wraps a NHibernate.ISession. It is owner specific (i.e. it connects to the owner db)
	/// </summary>
	public class OwnerDBSession : MapSession
	{
		private readonly string _database;

		/// <summary>
		/// The database name is kept as given and returned unchanged by Database.
		/// </summary>
		public OwnerDBSession(NHibernate.ISession wrapped, string database)
			:
			base(wrapped)
		{
			this._database = database;
		}

		#region ISessionAdapter Members

		public override MapSessionType Type
		{
			// Always OwnerDB for this adapter.
			get { return MapSessionType.OwnerDB; }
		}

		public override string Database
		{
			get
			{
				return _database;
			}
		}

		#endregion
	}
}
