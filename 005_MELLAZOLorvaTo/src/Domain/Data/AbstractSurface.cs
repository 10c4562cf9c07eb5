using System.Collections.Generic;
using MelnoNo.Shared.Common_Interfaces;
using MelnoNo.Shared;
using System.IO;

namespace MELLAZO.LorvaTo.Domain.Data
{
	/// <summary>
	/// The byte sizes below define how the stored vertex and index buffers are sliced, so they must
	/// match the database layout.
	/// </summary>
	public abstract class AbstractSurface
	{
		//NOTE: These static variables are really important since
		//	they are used in mapping. If this mapping changes, then
		//	the vertex and index buffer will be mapped incorrectly.

		//	They are really important that they are set according to the data definition in the database!
		#region Static Variables
		public const int	VertexSize	= 68; //sizeof(float)*5 + sizeof(decimal)*3 = 20 + 48 = 68 bytes
		/// <summary>
		/// Three ushort indices per triangle, 3 * 2 = 6 bytes.
		/// </summary>
		public const int	FaceSize	= 6; //2+2+2...
		/// <summary>
		/// Surfaces created without an id get this prefix followed by a new GUID.
		/// </summary>
		public const string		c_strNoIdPrefix	= "NOSID_";
		protected const string	c_strNoType		= "UnknownSurfaceType";
		#endregion

		#region Constructor/Destructor
		protected	AbstractSurface()
		{
		}

		/// <summary>
		/// Reads the surface data from the stored buffers.
		/// - vertex buffer per vertex: { s, t, nx,ny,nz (float), x,y,z (decimal) }
		/// - index buffer per face: three ushort indices
		/// </summary>
		/// <param name="vertices"></param>
		/// <param name="indices"></param>
		/// <param name="exterior"></param>
		/// <param name="normal"></param>
		/// <param name="texCoords"></param>
		/// <param name="indexbuffer"></param>
		public static void		GetSurfaceDataFromByteArray( byte[] vertices, byte[] indices, bool bTextured, bool bSwitchYZ, out List<IVertex> exterior, out List<IVertex> normal, out List<IVertexTextureCoordinate> texCoords, out IFace[] indexbuffer )
		{
			// Both buffers must match the stored layout described above; a null array throws
			// before anything is returned.
			MemoryStream	vertexStream	= new MemoryStream( vertices );
			BinaryReader	vertexReader	= new BinaryReader( vertexStream );
			// Vertex count is the byte length divided by the 68-byte record; a trailing partial
			// record is ignored, e.g. 140 bytes yield 2 vertices and 4 bytes are left unread.
			int				nVertices		= vertices.Length / VertexSize;

			int			i;
			exterior				= new List<IVertex>( nVertices );
				
			// When untextured, texCoords is returned as null, not as an empty list.
			if (bTextured)
				texCoords			= new List<IVertexTextureCoordinate>( nVertices );
			else
				texCoords			= null;
				
			normal							= new List<IVertex>( nVertices );
			// Each record must be read in exactly this order (s, t, three normal floats, three
			// decimals); any other order misaligns every following vertex.
			for ( i = 0; i < nVertices; i++ )
			{
				//Surface coords
				float s = vertexReader.ReadSingle();
				float t = vertexReader.ReadSingle();
				// The texture coordinates are always read, even when untextured, so the reader
				// stays aligned with the 68-byte record.
				if (bTextured)
					texCoords.Add( new VertexTextureCoordinate( s, t ) );

				//Normals
				float n1 = vertexReader.ReadSingle();
				float n2 = vertexReader.ReadSingle();
				float n3 = vertexReader.ReadSingle();
				IVertex	n;
				// The Y/Z swap is applied to normals and positions alike so both stay in the same
				// axis convention.
				if ( bSwitchYZ )
					n	= new GeoVector3( n1, n3, n2 );
				else
					n	= new GeoVector3( n1, n2, n3 );
				normal.Add( n );

				//Vertices
				decimal v1 = vertexReader.ReadDecimal();
				decimal v2 = vertexReader.ReadDecimal();
				decimal v3 = vertexReader.ReadDecimal();
				IVertex	v;
				if ( bSwitchYZ )
					v	= new GeoVector3( v1, v3, v2 );
				else
					v	= new GeoVector3( v1, v2, v3 );
				exterior.Add( v );
			}

			MemoryStream	indexStream	= new MemoryStream( indices );
			BinaryReader	indexReader	= new BinaryReader( indexStream );
			// The face count is the byte length over 6, so a trailing partial face is dropped,
			// e.g. 20 bytes yield 3 faces.
			int				nFaces		= indices.Length / FaceSize;

			indexbuffer					= new IFace[nFaces];
			for ( i = 0; i < nFaces; i++ )
			{
				// Face is assigned by value into the array, so each element is an independent
				// copy.
				Face		f	= default( Face );
				// The indices are 16-bit unsigned, so a surface can address at most 65536
				// vertices.
				f.i1			= indexReader.ReadUInt16();
				f.i2			= indexReader.ReadUInt16();
				f.i3			= indexReader.ReadUInt16();
				indexbuffer[i]	= f;
			}
		}
		#endregion
	}
}
