/*
 * A persistent texture record keyed by its file hash, holding its size and reference count. Static
 * per-NHibernate-session tables record whether texture fetching is enabled and how many textures
 * were saved. Dictionary is not thread-safe, and the public _LockObj is exposed for callers to
 * lock around these shared tables.
 */
using System;
using System.Collections.Generic;
using NHibernate;
using System.Runtime.CompilerServices;

namespace MELLAZO.LorvaTo.Domain.Data
{
	#region Texture
	[Serializable]
	public class Texture
	{
		#region Variables
		public static readonly object		_LockObj			= new object();

		/// <summary>
		/// Keys are ISession instances, so each session keeps its own entry until it is removed
		/// from the table.
		/// </summary>
		private static readonly Dictionary<ISession, bool>	_GetTextureEnabled	= new Dictionary<ISession, bool>();
		private static readonly Dictionary<ISession, int>	_TotalTexturesSaved	= new Dictionary<ISession, int>();

		public static Dictionary<ISession, bool>	GetTextureEnabled	{ get { return _GetTextureEnabled; } }
		public static Dictionary<ISession, int>		TotalTexturesSaved	{ get { return _TotalTexturesSaved; } }
		#endregion

		#region Constructor/Destructor
		/// <summary>
		/// A protected parameterless constructor plus virtual members match NHibernate's
		/// requirements for materializing and proxying entities.
		/// </summary>
		protected	Texture()
		{
		}

		public		Texture( string fileHash )
		{
			this.FileHash	= fileHash;
		}
		#endregion

		#region Properties
		public virtual	string	FileHash	{ get; protected set; }
		public virtual	int		RefCount	{ get; set; }
		public virtual	int		Width		{ get; protected set; }
		public virtual	int		Height		{ get; protected set; }
		#endregion

		#region Methods
		/// <summary>
		/// Height comes before width in the argument list, so swapping them at a call site silently
		/// transposes the size.
		/// </summary>
		public virtual	void	Init( int height, int width, int refcount )
		{
			this.Width		= width;
			this.Height		= height;
			this.RefCount	= refcount;
		}
		#endregion
	}
	#endregion
}
