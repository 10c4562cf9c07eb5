using System;

using MelnoNo.Shared;
using MelnoNo.Shared.Common_Interfaces;

using MELLAZO.LorvaTo.Import.GeometryClasses;

namespace MELLAZO.LorvaTo.Domain.Data
{
	/// <summary>
	/// Represents a triangle
	/// NOTE: Has no identity - Do use in Dictionaries etc.
	/// </summary>
	public class Triangle : ITriangle
	{
		protected Triangle()
		{
		}

		/// <summary>
		/// constructor
		/// </summary>
		public Triangle(TerrainSetCommon set)
		{
			Set = set;
			p1 = new GeomTinPoint();
			p2 = new GeomTinPoint();
			p3 = new GeomTinPoint();
		}
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="pos123">The 3 vertices</param>
		public Triangle(TerrainSetCommon set, IVertex[] pos123)
			:
			this(set)
		{
			p1 = new GeomTinPoint(pos123[0]);
			p2 = new GeomTinPoint(pos123[1]);
			p3 = new GeomTinPoint(pos123[2]);
		}
		/// <summary>
		/// Get centerpoint of this triangle
		/// </summary>
		public virtual IVertex GetCenter()
		{
			// The result comes from the box spanned by the three vertices, not from their average.
			IVertex max = GeoVector3.CreateMax();
			IVertex min = GeoVector3.CreateMin();

			MelnoNo.Shared.Tools.UpdateBoundinBoxSize(max, min, this[0]);
			MelnoNo.Shared.Tools.UpdateBoundinBoxSize(max, min, this[1]);
			MelnoNo.Shared.Tools.UpdateBoundinBoxSize(max, min, this[2]);
			return GeometryHelper.GetCenter(max, min);
		}

		/// <summary>
		/// Compute normal of triangle
		/// </summary>
		public IVertex GetFaceNormal()
		{
			// The normal is (p2 - p1) x (p3 - p1), so its direction follows the winding order;
			// swapping two vertices turns it around.
			decimal v1x = p2.Position.X - p1.Position.X;
			decimal v1y = p2.Position.Y - p1.Position.Y;
			decimal v1z = p2.Position.Z - p1.Position.Z;

			decimal v2x = p3.Position.X - p1.Position.X;
			decimal v2y = p3.Position.Y - p1.Position.Y;
			decimal v2z = p3.Position.Z - p1.Position.Z;

			IVertex v1 = new GeoVector3(v1x, v1y, v1z);
			IVertex v2 = new GeoVector3(v2x, v2y, v2z);

			IVertex normal = GeoVector3.Cross(v1, v2);
			GeoVector3.Normalize(normal);
			return normal;
		}

		#region fields and properties
		/// <summary>
		/// First vertex
		/// </summary>
		public virtual GeomTinPoint p1 { get; set; }
		/// <summary>
		/// Second vertex
		/// </summary>
		public virtual GeomTinPoint p2 { get; set; }
		/// <summary>
		/// Third vertex
		/// </summary>
		public virtual GeomTinPoint p3 { get; set; }

		/// <summary>
		/// Positions of 3 vertices
		/// </summary>
		public virtual IVertex v1
		{
			get{return p1;}
			// The setter copies the coordinates into a new GeoVector3 instead of keeping the
			// passed instance. The getter, however, returns the point itself.
			set{p1.Position = new GeoVector3(value.X, value.Y, value.Z);}
		}
		/// <summary>
		/// Positions of 3 vertices
		/// </summary>
		public virtual IVertex v2
		{
			get{return p2;}
			set{p2.Position = new GeoVector3(value.X, value.Y, value.Z);}
		}
		/// <summary>
		/// Positions of 3 vertices
		/// </summary>
		public virtual IVertex v3
		{
			get{return p3;}
			set{p3.Position = new GeoVector3(value.X, value.Y, value.Z);}
		}

		/// <summary>
		/// Access vertices with index
		/// </summary>
		public virtual IVertex this[int i]
		{
			get
			{
				switch (i)
				{
					case 0: return v1;
					case 1: return v2;
					case 2: return v3;
				}
				// Only indices 0 to 2 are valid.
				throw new IndexOutOfRangeException();
			}
		}

		/// <summary>
		/// Are the normals of all three points set?
		/// </summary>
		public bool HasNormals()
		{
			// Normals are converted only when all three points have one; a single missing normal
			// skips all of them.
			return p1.IsNormalSet() && p2.IsNormalSet() && p3.IsNormalSet();
		}

		/// <summary>
		/// Normal axis
		/// </summary>
		public IVertex n1
		{
			get{return p1.Normal;}
			set{p1.Normal = value;}
		}
		/// <summary>
		/// Normal axis
		/// </summary>
		public IVertex n2
		{
			get{return p2.Normal;}
			set{p2.Normal = value;}
		}
		/// <summary>
		/// Normal axis
		/// </summary>
		public IVertex n3
		{
			get{return p3.Normal;}
			set{p3.Normal = value;}
		}

		/// <summary>
		/// The terrain set this triangle belongs to
		/// </summary>
		public virtual TerrainSetCommon Set { get; protected set; }
		#endregion
		#region convert to db geometry
		/// <summary>
		/// Prepares for insert into 3DCM Import Database
		/// The backface culling parameter might flip x and z vertex index.
		/// It's important that index and vertices corresponde
		/// </summary>
		/// <returns>True: All three vertices are within the region or no region is given
		///		False: At least one vertex is outside the region</returns>
		public virtual bool PrepareForDBInsert(ITinPartPreparatory preparatory)
		{
			// set data for IGT_TIN database
			if (preparatory.TerrainImportRegion != null)
			{
				// Any vertex outside the XY box rejects the whole triangle, and then nothing is
				// converted.
				IGeoBox terrainImportRegion = preparatory.TerrainImportRegion;
				// found triangles, which limit the tinworks raw index
				// only import vertices, which are in the given region
				if (!GeometryHelper.IsVertexInBoundingBox2D_XY(v1, terrainImportRegion.LowerLeft, terrainImportRegion.UpperRight)
					|| !GeometryHelper.IsVertexInBoundingBox2D_XY(v2, terrainImportRegion.LowerLeft, terrainImportRegion.UpperRight)
					|| !GeometryHelper.IsVertexInBoundingBox2D_XY(v3, terrainImportRegion.LowerLeft, terrainImportRegion.UpperRight))
				{
					return false;
				}
				//Observe easting, backface face culling direction and geoReference
				ConvertToDBGeometry(preparatory);
			}
			else
			{
				// Triangles with less than 3 unique vertices are not valid - ignore
				if (v1 == null || v2 == null || v3 == null)
					return false;
				//Observe easting, backface face culling direction and geoReference
				ConvertToDBGeometry(preparatory);
			}

			return true;
		}

		private void ConvertToDBGeometry(ITinPartPreparatory preparatory)
		{
			// We need a clockwise winding order and facing backwards
			bool flipWindingOrder = preparatory.CullMode != MelnoNo.Shared.CullMode.Backface;

			//for database always LeftHanded coordinate system!
			if (preparatory.Easting != CoordinateSystemAxis.LeftHanded)
			{
				// RightHanded input is rejected; every other non-LeftHanded value is converted.
				if (preparatory.Easting == CoordinateSystemAxis.RightHanded)
					throw new NotSupportedException();

				for (int j = 0; j < 3; j++)
					GeoVector3.ChangeEastingDirection(this[j], preparatory.Easting);

				if (HasNormals())
				{
					IVertex[] normals = { n1, n2, n3 };
					for (int j = 0; j < 3; j++)
						GeoVector3.ChangeEastingDirection(normals[j], preparatory.Easting);
				}

				// Changing the easting inverts the flip decision: a triangle that would have been
				// flipped is left as is, and the other way round.
				if (flipWindingOrder)
					flipWindingOrder = false;
				else
					flipWindingOrder = true;
			}

			// Swaps v2 and v3. tmpV copies v3's coordinates first, because assigning v3 overwrites
			// p3's position with v2's coordinates.
			if (flipWindingOrder)
			{
				IVertex tmpV = new GeoVector3(v3.X, v3.Y, v3.Z);
				v3 = v2;
				v2 = tmpV;
			}

			// The georeference is applied last, after the easting change and winding swap.
			if (preparatory.GeoReference != null)
			{
				for (int j = 0; j < 3; j++)
					preparatory.GeoReference.Transform(this[j]);
			}
		}
		#endregion convert to db geometry
	}
	// class Triangle
}
// namespace MELLAZO.LorvaTo.Domain.Data
