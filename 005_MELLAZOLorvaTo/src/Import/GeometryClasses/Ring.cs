using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MelnoNo.Shared;
using MelnoNo.Shared.Common_Interfaces;

namespace MELLAZO.LorvaTo.Import.GeometryClasses
{


	/// <summary>
	/// The <see cref="Ring"/> class stores a list of vertices and normals describing a 
	/// closed collection of line segments (a LinearRing/Ring in WKT Geometry/GIS terms).
	/// </summary>
	public class Ring
	{
		/// <summary>
		/// The ring's unique id.
		/// </summary>
		public string ID { get; set; }

		/// <summary>
		/// An ordered list of <see cref="IVertex"/> describing a closed collection of
		/// line segments with no intersecting segments.
		/// </summary>
		public IList<IVertex> Vertices { get; set; }

		/// <summary>
		/// An ordered list of <see cref="IVertex"/> describing a vertex normal for the corresponding
		/// <see cref="Vertices"/>.
		/// </summary>
		public IList<IVertex> Normals { get; set; }

		public IList<IVertexTextureCoordinate> TextureCoords { get; set; }

		/// <summary>
		/// All three lists start null; Clone and ToPrettyString accept that.
		/// </summary>
		public Ring()
		{

		}

		/// <summary>
		/// The constructor will create a ring with the specified ID.
		/// </summary>
		/// <param name="id">The id.</param>
		public Ring(string id)
		{
			ID = id;
		}



		/// <summary>
		/// The Clone method will create a new ring based upon the members of the existing class.
		/// </summary>
		/// <returns></returns>
		public Ring Clone()
		{
			// Lists that are null here stay null in the clone. Each element is rebuilt through a
			// new GeoVector3 or VertexTextureCoordinate, so the clone never shares list instances
			// with this ring.
			var result = new Ring(ID);
			if (Normals != null)
			{
				result.Normals = new List<IVertex>(Normals.Count);
				foreach (var normal in Normals) result.Normals.Add(new GeoVector3(normal));
			}

			if (TextureCoords != null)
			{
				result.TextureCoords = new List<IVertexTextureCoordinate>(TextureCoords.Count);
				foreach (var coord in TextureCoords) result.TextureCoords.Add(new VertexTextureCoordinate(coord));
			}

			if (Vertices != null)
			{
				result.Vertices = new List<IVertex>(Vertices.Count);
				foreach (var vertex in Vertices) result.Vertices.Add(new GeoVector3(vertex));
			}

			return result;
		}


		/// <summary>
		/// The ToString method will return a string representation 
		/// of the ring.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return ToPrettyString();
		}

		public string ToPrettyString()
		{
			var result = new StringBuilder();

			result.Append("Ring (");

			// A null or empty ID is left out, so an empty ring prints "Ring ()".
			if (String.IsNullOrEmpty(ID) == false)
			{
				result.Append("ID: " + ID);
			}

			// Null and empty lists are both skipped, including their label.
			if (Vertices != null && Vertices.Count > 0)
			{
				result.Append(" Vertices: ");
				var i = 0;
				foreach (var vertex in Vertices)
				{
					result.Append(vertex);
					// The pre-increment puts a comma between items but not after the last, so
					// three vertices print as "a,b,c".
					if (++i != Vertices.Count)
						result.Append(",");
				}
			}
			if (Normals != null && Normals.Count > 0)
			{
				result.Append(" Normals: ");
				var i = 0;
				foreach (var normal in Normals)
				{
					result.Append(normal);
					if (++i != Normals.Count)
						result.Append(",");
				}
			}

			if (TextureCoords != null && TextureCoords.Count > 0)
			{
				result.Append(" TextureCoords: ");
				var i = 0;
				foreach (var coord in TextureCoords)
				{
					result.Append(coord);
					if (++i != TextureCoords.Count)
						result.Append(",");
				}
			}


			result.Append(")");

			return result.ToString();
		}
	}
}
