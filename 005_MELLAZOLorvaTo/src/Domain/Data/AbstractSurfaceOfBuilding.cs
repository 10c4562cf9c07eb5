/*
 * Base for surfaces that belong to a building. It links a surface to its parent building and holds
 * the raw vertex and index byte buffers. Vertex and face counts are computed from the fixed record
 * sizes in the non-generic AbstractSurface. A surface is constructed with its parent, and Init can
 * then replace the building, ids, type and both buffers in one call.
 */
using System;

namespace MELLAZO.LorvaTo.Domain.Data
{
	[Serializable]
	public abstract class AbstractSurface<SET, T> : AbstractSurface, IPreparedSurface
		where SET : AbstractSet
		where T : AbstractBuilding<SET>
	{
		protected	AbstractSurface( T parent )
		{
			// The parent is stored through the IAbstractBuilding cast, so a null parent simply
			// leaves Building null.
			this.Building = (IAbstractBuilding)parent;
		}

		#region ToString
		public override string ToString()
		{
			// ToString yields only the Id, which can be null until a constructor or Init sets it.
			return this.Id;
		}
		#endregion

		#region Properties
		public virtual IAbstractBuilding	Building			{ get; protected set; }
		public virtual string				pkId				{ get; protected set; }
		public virtual string				Id					{ get; protected set; }
		/// <summary>
		/// Each vertex record is 68 bytes, so a 680-byte buffer gives 10 vertices. A trailing
		/// partial record is dropped by integer division. Vertices must be set before this is read.
		/// </summary>
		public virtual int					VertexCount			{ get { return this.Vertices.Length / AbstractSurface.VertexSize; } }
		public virtual byte[]				Vertices		 { get; set; }
		public virtual string				InteriorSeperator	{ get; set; }
		/// <summary>
		/// Each face takes 6 bytes (three ushort indices), so a 60-byte buffer gives 10 faces.
		/// Indices must be set before this is read.
		/// </summary>
		public virtual int					FaceCount			{ get { return this.Indices.Length / AbstractSurface.FaceSize; } }
		public virtual byte[]				Indices				{ get; set; }
		public virtual Material				Material			{ get; set; }
		public virtual Texture				Texture				{ get; set; }
		public virtual float				TextureRes			{ get; set; }
		public virtual string				Type				{ get; set; }
		#endregion

		#region Methods
		/// <summary>
		/// Init sets the fields as a group but leaves Material, Texture and TextureRes as they
		/// were.
		/// </summary>
		public virtual void	Init( IAbstractBuilding building, string pkid, string id, string type, byte[] vertices, byte[] indices, string interiorseperator )
		{
			this.Building				= building;
			this.pkId					= pkid;
			this.Id						= id;
			this.Type					= type;
			this.Vertices				= vertices;
			this.Indices				= indices;
			this.InteriorSeperator		= interiorseperator;
		}
		#endregion
	}
}
