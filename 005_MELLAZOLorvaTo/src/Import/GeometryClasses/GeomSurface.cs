/*
 * Turns one imported polygon surface into the packed vertex and index bytes kept on a wrapped
 * IPreparedSurface. The surface arrives as an exterior ring, optional interior rings, an optional
 * triangle list and a texture path. Identity, type, building and material are forwarded to the
 * wrapped object, while the ring geometry lives only here until preparation. PrepareForDBInsert
 * drives the whole path: duplicate-vertex cleanup, then triangulation or an index-coverage check,
 * winding and axis conversion, normal generation, texture loading with coordinate shifting and a
 * resolution estimate, and finally byte packing. ConsistentCheck only reports problems through an
 * IProblemReceiver, whereas the preparation steps edit the rings in place.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MELLAZO.LorvaTo.Domain.Data;
using MELLAZO.LorvaTo.Interfaces;
using MelnoNo.Shared;
using g = MelnoNo.Shared;
using c = MelnoNo.Shared.Common_Interfaces;

namespace MELLAZO.LorvaTo.Import.GeometryClasses
{
	/// <summary>
	/// Holds the unprepared geometry in its own properties and delegates the identity and prepared
	/// byte data to m_Wrapped, which is fixed at construction.
	/// </summary>
	public class GeomSurface : IUnpreparedSurface
	{
		/// <summary>
		/// Each non-zero value is a separate bit so results can be OR'ed together; ConsistentCheck
		/// combines bits only for TEXTURECOORD_MISMATCH and otherwise returns a single value.
		/// </summary>
		[Flags]
		public enum ConsistentStatus
		{
			VALID = 0,
			NO_ID = 1,
			NO_TYPE = 2,
			NO_EXTERIOR = 4,
			NORMAL_MISSMATCH = 8,
			TEXTURECOORD_MISMATCH = 16,
			INVALID_NORMALS = 32,
			INVALID_TEXTURECOORDS = 64,
			INVALID_INDICE = 128,
			INVALID_INTERIORS = 256
		}
		
		/// <summary>
		/// Receives the packed byte arrays, texture, texture resolution and interior separator
		/// during preparation; the forwarding properties below read and write through it.
		/// </summary>
		public readonly IPreparedSurface m_Wrapped;

		/// <summary>
		/// The outer ring's vertices, normals and texture coordinates are index-aligned lists;
		/// triangulation appends interior data to them, and PrepareForDBInsert may set this to
		/// null.
		/// </summary>
		public virtual Ring Exterior { get; set; }

		/// <summary>
		/// Set to null once triangulation has merged the interiors into Exterior or once every
		/// interior has been dropped as degenerate.
		/// </summary>
		public virtual IList<Ring> Interiors { get; set; }

		/// <summary>
		/// Triangles whose corners index into Exterior.Vertices; when null, Prepare builds one by
		/// triangulating the rings.
		/// </summary>
		public virtual IList<c.IFace16> Indexbuffer { get; set; }

		/// <summary>
		/// A non-null value is what HasTexture tests, even when it is empty; PrepareForDBInsert
		/// loads a texture only for a non-empty path.
		/// </summary>
		public virtual string TexturePath { get; set; }

		public IAbstractBuilding Building
		{
			#region Wrapping
			get
			{
				return m_Wrapped.Building;
			}
			#endregion
		}

		public virtual string pkId
		{
			#region Wrapping
			get
			{
				return m_Wrapped.pkId;
			}
			#endregion
		}

		public virtual string Id
		{
			#region Wrapping
			get
			{
				return m_Wrapped.Id;
			}
			#endregion
		}

		/// <summary>
		/// These private members throw NotImplementedException on any access; the code reaches the
		/// byte-level data through m_Wrapped instead.
		/// </summary>
		private byte[] Vertices
		{
			get { throw new NotImplementedException("get is not wrapped for public use"); }
			set { throw new NotImplementedException("set is not wrapped for public use"); }
		} 

		private String InteriorSeperator
		{
			get { throw new NotImplementedException("get is not wrapped for public use"); }
			set { throw new NotImplementedException("set is not wrapped for public use"); }
		}

		private byte[] Indices
		{
			get { throw new NotImplementedException("get is not wrapped for public use"); }
			set { throw new NotImplementedException("set is not wrapped for public use"); }
		}

		public virtual Material Material
		{
			#region Wrapping
			get
			{
				return m_Wrapped.Material;
			}
			set
			{
				m_Wrapped.Material = value;
			}
			#endregion
		}

		private MELLAZO.LorvaTo.Domain.Data.Texture Texture
		{
			get { throw new NotImplementedException("get is not wrapped for public use"); }
			set { throw new NotImplementedException("set is not wrapped for public use"); }
		}

		private float TextureRes
		{
			get { throw new NotImplementedException("get is not wrapped for public use"); }
			set { throw new NotImplementedException("set is not wrapped for public use"); }
		}

		/// <summary>
		/// Throws whenever it is called; the public four-argument Init below is the one that
		/// reaches the wrapped surface.
		/// </summary>
		private void Init(IAbstractBuilding building, string pkid, string id, string type, byte[] vertices, byte[] indices, string interiorseperator)
		{
			throw new NotImplementedException("Init is not wrapped for public use");
		}


		public virtual string Type
		{
			#region Wrapping
			get
			{
				return m_Wrapped.Type;
			}
			set
			{
				m_Wrapped.Type = value;
			}
			#endregion
		}


		/// <summary>
		/// The group's wrapped object is cast to Building, so an InvalidCastException occurs if the
		/// group wraps some other type.
		/// </summary>
		public GeomSurface(GeomGroup group) 
		{
			m_Wrapped = new Surface ((Building)group.GetWrapped ());
		}

		public GeomSurface(GeomGroup group, string strId, string strType)
		{
			m_Wrapped = new Surface((Building)group.GetWrapped(), strId, strType);
		}

		/// <summary>
		/// Wraps an existing Surface without copying it, so changes made here are seen by every
		/// other holder of that Surface.
		/// </summary>
		internal GeomSurface(Surface wrapped)
		{
			m_Wrapped = wrapped;
		}

		public virtual bool HasMaterial()
		{
			return Material != null;
		}

		public virtual bool HasTexture()
		{
			return TexturePath != null;
		}

		/// <summary>
		/// Exterior must be set when TexturePath is non-null, because its texture coordinates are
		/// read without a null check on the ring.
		/// </summary>
		public bool HasTextureWithCoords()
		{
			return HasTexture() && Exterior.TextureCoords != null &&
				   Exterior.TextureCoords.Count > 0;
		}

		public virtual bool HasNormals()
		{
			return (Exterior != null) && (Exterior.Normals != null);
		}

		public virtual  bool HasIndices()
		{
			return Indexbuffer != null;
		}

		/// <summary>
		/// Checks run in a fixed order and most failures return at once with a single status value;
		/// only texture-coordinate problems accumulate into overall_status, and a later index
		/// failure replaces them with INVALID_INDICE.
		/// </summary>
		public virtual ConsistentStatus ConsistentCheck(MELLAZO.LorvaTo.Interfaces.IProblemReceiver problemReceiver)
		{
			ConsistentStatus overall_status = ConsistentStatus.VALID;

			// Identity is checked first so that every later warning can carry a meaningful surface
			// identifier.
			if (this.Id == null)
			{
				problemReceiver.OnWarning(ProblemType.SurfaceError, MAPWarningType.dev_NO_ID, GetSurfaceIdentifier());
				return ConsistentStatus.NO_ID;
			}
			if (this.Type == null)
			{
				problemReceiver.OnWarning(ProblemType.SurfaceError, MAPWarningType.dev_NO_TYPE, GetSurfaceIdentifier());
				return ConsistentStatus.NO_TYPE;
			}
			
			if (Exterior == null)
			{
				problemReceiver.OnWarning(ProblemType.SurfaceError, MAPWarningType.dev_NO_EXTERIOR1, GetSurfaceIdentifier());
				return ConsistentStatus.NO_EXTERIOR;
			}
			
			// A polygon needs at least three corners, so two or fewer vertices count as having no
			// exterior at all.
			if (Exterior.Vertices == null || Exterior.Vertices.Count < 3)
			{
				problemReceiver.OnWarning(ProblemType.GeometryCrap, MAPWarningType.dev_NO_EXTERIOR2, GetSurfaceIdentifier());
				return ConsistentStatus.NO_EXTERIOR;
			}

			// Records whether any ring carries texture coordinates, so that coordinates without a
			// texture can be reported later.
			bool textureCoordsStatus = false;

			if (Exterior.TextureCoords != null)
			{
				textureCoordsStatus = true;
			}

			bool hasInterior = Interiors != null;

			// Interior rings are inspected, and their texture coordinates noted, only inside this
			// branch; without exterior normals the interiors are not checked here.
			if (HasNormals())
			{
				if (Exterior.Vertices.Count != Exterior.Normals.Count)
				{
					problemReceiver.OnWarning(ProblemType.SurfaceError, MAPWarningType.dev_NORMAL_MISMATCH1, GetSurfaceIdentifier());
					return ConsistentStatus.NORMAL_MISSMATCH;
				}

				if (hasInterior)
				{
					foreach(Ring ring in Interiors)
					{
						if (ring.Vertices == null)
						{
							problemReceiver.OnWarning(ProblemType.SurfaceError, MAPWarningType.dev_NO_INTERIOR1, GetSurfaceIdentifier());
							return ConsistentStatus.INVALID_INTERIORS;
						}
						if (ring.Vertices.Count < 3)
						{
							problemReceiver.OnWarning(ProblemType.GeometryCrap, MAPWarningType.dev_NO_INTERIOR2, GetSurfaceIdentifier());
							return ConsistentStatus.INVALID_INTERIORS;
						}
						if (ring.Normals == null)
						{
							problemReceiver.OnWarning(ProblemType.SurfaceError, MAPWarningType.dev_NORMAL_MISMATCH2, GetSurfaceIdentifier());
							return ConsistentStatus.NORMAL_MISSMATCH;
						}
						if (ring.Vertices.Count != ring.Normals.Count)
						{
							problemReceiver.OnWarning(ProblemType.SurfaceError, MAPWarningType.CorruptData_NORMAL_MISMATCH3, GetSurfaceIdentifier());
							return ConsistentStatus.NORMAL_MISSMATCH;
						}
						if (ring.TextureCoords != null)
						{
							textureCoordsStatus = true;
						}
					}
				}
			}
			 
			// Interior coordinates are compared only when the exterior passed; the interior loop
			// stops at the first failing ring, so at most one interior warning is raised.
			if (HasTexture())
			{
				if (this.Exterior.TextureCoords == null || Exterior.TextureCoords.Count == 0)
				{
					problemReceiver.OnWarning(ProblemType.SurfaceError, MAPWarningType.CorruptData_TEXTURECOORD_MISMATCH1, GetSurfaceIdentifier());
					overall_status |= ConsistentStatus.TEXTURECOORD_MISMATCH;
				}
				else if(Exterior.Vertices.Count != Exterior.TextureCoords.Count)
				{
					problemReceiver.OnWarning(ProblemType.GeometryCrap, MAPWarningType.CorruptData_TEXTURECOORD_MISMATCH2, GetSurfaceIdentifier());
					overall_status |= ConsistentStatus.TEXTURECOORD_MISMATCH;
				}

				if (hasInterior && overall_status == ConsistentStatus.VALID)
				{
					foreach (Ring ring in Interiors)
					{
						if (ring.TextureCoords == null || ring.TextureCoords.Count == 0)
						{
							problemReceiver.OnWarning(ProblemType.SurfaceError, MAPWarningType.CorruptData_TEXTURECOORD_I_MISMATCH1, GetSurfaceIdentifier());
							overall_status |= ConsistentStatus.TEXTURECOORD_MISMATCH;
							break;
						}
						if (ring.Vertices.Count != ring.TextureCoords.Count)
						{
							problemReceiver.OnWarning(ProblemType.GeometryCrap, MAPWarningType.CorruptData_TEXTURECOORD_I_MISMATCH2, GetSurfaceIdentifier());
							overall_status |= ConsistentStatus.TEXTURECOORD_MISMATCH;
							break;
						}
					}
				}
			}
			else
			{
				if (textureCoordsStatus)
				{
					problemReceiver.OnWarning(ProblemType.GeometryCrap, MAPWarningType.CorruptData_TEXTURECOORDS_NOTEXTURE, GetSurfaceIdentifier());
					overall_status |= ConsistentStatus.TEXTURECOORD_MISMATCH;
				}
			}

			// A supplied index buffer can only address exterior vertices, so a surface that has
			// both interiors and indices is rejected.
			if (HasIndices())
			{
				if (hasInterior )
				{
					problemReceiver.OnWarning(ProblemType.SurfaceError, MAPWarningType.dev_IB_AND_INTERIOR, (List<KeyValuePair<string, string>>)null);
					return ConsistentStatus.INVALID_INTERIORS;
				}
				// This is the highest valid index; with 4 exterior vertices, any corner outside
				// 0..3 fails the check.
				int num_ext_verts = this.Exterior.Vertices.Count - 1;
				if (this.Indexbuffer.Count == 0)
				{
					problemReceiver.OnWarning(ProblemType.SurfaceError, MAPWarningType.CorruptData_IB_NO_INDICES, (List<KeyValuePair<string, string>>)null);
					return ConsistentStatus.INVALID_INDICE;
				}
				foreach (c.IFace16 tri in this.Indexbuffer)
				{
					if ((tri[0] < 0 || tri[0] > num_ext_verts) ||
						(tri[1] < 0 || tri[1] > num_ext_verts) ||
						(tri[2] < 0 || tri[2] > num_ext_verts))
					{
						problemReceiver.OnWarning(ProblemType.GeometryCrap, MAPWarningType.CorruptData_IB_INVALID_INDEX, (List<KeyValuePair<string, string>>)null);
						return ConsistentStatus.INVALID_INDICE;
					}
				}
			}

			return overall_status;
		}
		
		/// <summary>
		/// Passes the wrapped surface's current vertex bytes, index bytes and interior separator
		/// back in alongside the new identity values.
		/// </summary>
		public virtual void Init(IAbstractBuilding building, string pkid, string id, string type)
		{
			m_Wrapped.Init(building, pkid, id, type, m_Wrapped.Vertices, m_Wrapped.Indices, m_Wrapped.InteriorSeperator);
		}
		
		/// <summary>
		/// Runs cleanup and the axis/winding conversion but does not triangulate, compute normals
		/// or pack bytes.
		/// </summary>
		public virtual bool PrepareForSKPInsert(MELLAZO.LorvaTo.Interfaces.IProblemReceiver problemReceiver, ISurfacePreparatory preparatory)
		{
			string extdump = this.Exterior.ToString();

			bool status = InspectAndClean(problemReceiver, extdump);
			if (!status)
			{
				return false;
			}

			ConvertToDBGeometry(preparatory);

			return true;
		}

		/// <summary>
		/// Returns false only when InspectAndClean finds a degenerate exterior; the result of
		/// Triangulate is not checked, so a failed triangulation continues with an empty index
		/// buffer.
		/// </summary>
		public virtual bool Prepare(ISurfacePreparatory preparatory)
		{
			string extdump = this.Exterior.ToString();

			bool status = InspectAndClean(preparatory.ProblemReceiver, extdump);
			if (!status)
			{
				return false;
			}
			
			// Stays true when the caller supplied the index buffer; it later selects per-vertex
			// smoothed normals instead of one shared flat normal.
			bool triangulated = true;

			if (this.Indexbuffer == null)
			{
				triangulated = false;

				
				// The preparatory exposes the surface that is being triangulated only for the
				// duration of this call and is cleared straight afterwards.
				preparatory.CurTriangulatedSurface = this;
				Triangulate(preparatory.Triangulator, preparatory.ProblemReceiver);
				preparatory.CurTriangulatedSurface = null;
			}
			else
			{
				/*
				* check if all vertices are used
				*/
				int used = 0;

				// Counts the distinct vertices referenced by any triangle; an index outside the
				// exterior would throw here, which ConsistentCheck is meant to catch beforehand.
				bool[] vert_used = new bool[this.Exterior.Vertices.Count];
				foreach (c.IFace16 tri in this.Indexbuffer)
				{
					if (!vert_used[tri[0]])
					{
						vert_used[tri[0]] = true;
						used++;
					}
					if (!vert_used[tri[1]])
					{
						vert_used[tri[1]] = true;
						used++;
					}
					if (!vert_used[tri[2]])
					{
						vert_used[tri[2]] = true;
						used++;
					}
				}

				// Unused vertices are only reported through a warning, with their number attached;
				// they stay in the buffer and are still packed.
				if (used != Exterior.Vertices.Count)
				{
					preparatory.ProblemReceiver.OnWarning(ProblemType.GeometryCrap, MAPWarningType.VertexbufferCrap,
						new List<KeyValuePair<string, string>>
						{
							GetSurfaceIdentifier(),
							new KeyValuePair<string, string>("UnusedCount", (this.Exterior.Vertices.Count - used).ToString())
						});
				}
			}

			// Conversion runs before normals are computed, so generated normals follow the
			// reversed winding and converted axes, while existing normals are converted alongside
			// the vertices.
			ConvertToDBGeometry(preparatory);

			if (!HasNormals())
			{
				if (triangulated)
				{
					CalculateNormals(true);
				}
				else
				{
					CalculateNormals(false);
				}
			}

			return true;
		}
		
		/// <summary>
		/// The order matters: Optimize shifts texture coordinates before CalculateTextureResolution
		/// and FillByteArrays read them, and min/max stay null when preparation fails.
		/// </summary>
		public virtual bool PrepareForDBInsert(ISurfacePreparatory preparatory, bool bKeepUnpreparedData, out c.IVertex min, out c.IVertex max)
		{
			min = max = null;

			if (!Prepare(preparatory))
			{
				return false;
			}

			// A texture that fails to load leaves m_Wrapped.Texture null, which falls through to
			// the untextured Optimize call below.
			if (!string.IsNullOrEmpty(TexturePath))
			{
				m_Wrapped.Texture = GetTexture(preparatory, TexturePath);
				if (m_Wrapped.Texture != null)
				{
					this.Optimize();
					CalculateTextureResolution(this);
				}
			}

			// Without a texture, Optimize uses its default snapping threshold instead of one
			// derived from the texture size.
			if (m_Wrapped.Texture == null)
			{
				this.Optimize();
			}

			FillByteArrays(out min, out max);

			// Clearing these makes Clone refuse the surface afterwards, because the wrapped bytes
			// exist without matching unprepared data.
			if (!bKeepUnpreparedData)
			{
				Exterior = null;
				Interiors = null;
				Indexbuffer = null;
			}

			return true;
		}
		
		public IPreparedSurface GetWrapped()
		{
			return m_Wrapped;
		}

		/// <summary>
		/// The new surface gets deep copies of its rings and triangles but shares the Material
		/// object, whose reference count is raised; the loaded texture itself is not copied.
		/// </summary>
		public virtual IUnpreparedSurface Clone(IAbstractGeomGroup newParent)
		{
			// Each test pairs prepared wrapped data with its missing unprepared source, which is
			// the state left after PrepareForDBInsert with bKeepUnpreparedData false.
			if (m_Wrapped.Vertices != null && Exterior == null ||
				m_Wrapped.Indices != null && Indexbuffer == null ||
				m_Wrapped.Texture != null && TexturePath == null)
			{
				throw new Exception("Can only clone non db-prepared GeomSurfaces");
			}

			// newParent must be a GeomGroup, or the cast throws.
			GeomSurface ret = new GeomSurface((GeomGroup)newParent, this.Id, this.Type);

			if (this.Exterior != null)
			{
				ret.Exterior = this.Exterior.Clone();
			}
			if (this.Interiors != null)
			{
				ret.Interiors = new List<Ring>(this.Interiors.Count);
				foreach (Ring old in this.Interiors)
				{
					ret.Interiors.Add(old.Clone());
				}
			}
			if (this.Indexbuffer != null)
			{
				ret.Indexbuffer = new List<c.IFace16>(this.Indexbuffer.Count);
				foreach (c.IFace16 old in this.Indexbuffer)
				{
					ret.Indexbuffer.Add(new c.Face16(old));
				}
			}

			ret.TexturePath = this.TexturePath;
			// The resolution is copied through the wrapped surfaces because it is stored only
			// there.
			ret.m_Wrapped.TextureRes = this.m_Wrapped.TextureRes;


			if (this.Material != null)
			{
				ret.Material = this.Material;
				++this.Material.RefCount;
			}

			return ret;
		}

		#region diverse stuff

		/// <summary>
		/// Duplicate vertices are removed only when there is no index buffer, since removing them
		/// would shift the vertices that existing indices refer to; interiors are always cleaned.
		/// </summary>
		private bool InspectAndClean(MELLAZO.LorvaTo.Interfaces.IProblemReceiver problemReceiver, string extdump)
		{
			bool tcok = true;
			bool ringok = true;
			int doubleCounter = 0;
			if (Indexbuffer == null)
			{
				doubleCounter = InspectAndClean_Helper(this.Exterior.Vertices, this.Exterior.TextureCoords, out tcok, out ringok);
			}

			if (!ringok)
			{
				problemReceiver.OnWarning(ProblemType.GeometryCrap, MAPWarningType.ring_not_closed1, GetSurfaceIdentifier());
			}
			if (doubleCounter > 0)
			{
				problemReceiver.OnWarning(ProblemType.GeometryCrap, MAPWarningType.double_vertices1,
					new List<KeyValuePair<string, string>>
					{
						GetSurfaceIdentifier(),
						new KeyValuePair<string, string>("DoubleCount", doubleCounter.ToString())
					});
			}

			if (!tcok)
			{
				problemReceiver.OnWarning(ProblemType.GeometryCrap, MAPWarningType.texturecoord_mismatch, GetSurfaceIdentifier());
			}
			// This is the only case that returns false; every other problem is reported and then
			// repaired or tolerated.
			if (this.Exterior.Vertices.Count < 3)
			{
				problemReceiver.OnWarning(ProblemType.GeometryCrap, MAPWarningType.degenerated_ring1, GetSurfaceIdentifier());
				return false;
			}

			if (this.Interiors != null)
			{
				// Degenerate rings are collected first and removed after the loop, because
				// removing them while enumerating Interiors would invalidate the enumerator.
				List<Ring> to_remove = null;
				foreach (Ring ring in Interiors)
				{
					string ringdump = ring.ToString();

					int doubleCounter2 = InspectAndClean_Helper(ring.Vertices, ring.TextureCoords, out tcok, out ringok);

					if (!ringok)
					{
						problemReceiver.OnWarning(ProblemType.GeometryCrap, MAPWarningType.ring_not_closed2, GetSurfaceIdentifier());
					}
					if (doubleCounter2 > 0)
					{
						problemReceiver.OnWarning(ProblemType.GeometryCrap, MAPWarningType.double_vertices2, new KeyValuePair<string, string>("DoubleCount", doubleCounter2.ToString()));
					}

					if (!tcok)
					{
						problemReceiver.OnWarning(ProblemType.GeometryCrap, MAPWarningType.texturecoord_mismatch, GetSurfaceIdentifier());
					}


					if (ring.Vertices.Count < 3)
					{
						problemReceiver.OnWarning(ProblemType.GeometryCrap, MAPWarningType.interior_degenerated, GetSurfaceIdentifier());
						if (to_remove == null)
						{
							to_remove = new List<Ring>();
						}
						to_remove.Add(ring);
					}
				}

				if (to_remove != null)
				{
					foreach (Ring ring in to_remove)
					{
						Interiors.Remove(ring);
					}
				}

				// An interior list that ends up empty, including one that was empty to begin with,
				// becomes null so later code treats the surface as having no holes.
				if (Interiors.Count == 0)
				{
					problemReceiver.OnWarning(ProblemType.GeometryCrap, MAPWarningType.interior_degenerated_all, GetSurfaceIdentifier());
					Interiors = null;
				}
			}

			return true;
		}

		/// <summary>
		/// Feeds the exterior and each interior as separate contours to the triangulator, then
		/// merges the interior vertices, normals and texture coordinates onto the end of the
		/// exterior lists in the same order, so the triangulator's indices address the merged
		/// exterior directly.
		/// </summary>
		private bool Triangulate(c.ITriangulator triangulator, MELLAZO.LorvaTo.Interfaces.IProblemReceiver problemReceiver)
		{
			// This is the GLU tessellator's odd winding rule: areas enclosed an odd number of
			// times are filled, so each interior ring cuts a hole in the exterior.
			const int GLU_TESS_WINDING_ODD = 100130;

			// A lone triangle needs no tessellation and gets the index buffer (0, 1, 2) directly.
			if ((Interiors == null) && (Exterior.Vertices.Count == 3))
			{
				Indexbuffer = new List<c.IFace16>(1);
				Indexbuffer.Add(new c.Face16(0, 1, 2));
				return true;
			}

			triangulator.BeginPolygon();

			// use offset for numeric precison of triangulator
			c.IVertex offset = null;

			triangulator.BeginContour();
			foreach (c.IVertex v in Exterior.Vertices)
			{
				if (null == offset)
				{
					offset = new GeoVector3(v);
				}
				triangulator.AddVertex((double)(v.X - offset.X), (double)(v.Y - offset.Y), (double)(v.Z - offset.Z));
			}
			triangulator.EndContour();

			if (Interiors != null)
			{
				string seperator = null;

				int count = Exterior.Vertices.Count;
				for (int i = 0; i < Interiors.Count; i++)
				{
					Ring interior = Interiors[i];
					// When a texture is set, interior texture coordinates are appended in the same
					// order as the interior vertices, so both lists stay aligned.
					if (HasTexture())
					{
						foreach (c.IVertexTextureCoordinate coord in interior.TextureCoords)
						{
							Exterior.TextureCoords.Add(coord);
						}
					}
					triangulator.BeginContour();
					foreach (c.IVertex v in interior.Vertices)
					{
						triangulator.AddVertex((double)(v.X - offset.X), (double)(v.Y - offset.Y), (double)(v.Z - offset.Z));
					}
					triangulator.EndContour();

					// Example: an exterior with 5 vertices and ID E, followed by interiors I0 with
					// 4 vertices and I1 with 3 vertices, produces "5<E>5<I0>4<I1", because each
					// count is taken before count is updated below.
					if (seperator == null)
					{
						seperator = Exterior.Vertices.Count.ToString() + '<' + Exterior.ID + '>' + count + '<' + interior.ID;
					}
					else
					{
						seperator += '>' + count.ToString() + '<' + interior.ID;
					}
					count = interior.Vertices.Count;

					// Appending happens after the contour has been fed, so the first interior
					// vertex gets index equal to the original exterior count.
					foreach (c.IVertex v in interior.Vertices)
					{
						Exterior.Vertices.Add(v);
					}
					if (HasNormals())
					{
						foreach (c.IVertex n in interior.Normals)
						{
							Exterior.Normals.Add(n);
						}
					}
				}

				// The separator is stored on the wrapped surface, and Interiors is set to null
				// because its data now lives inside Exterior.
				m_Wrapped.InteriorSeperator = seperator;
				Interiors = null;
			}

			triangulator.EndPolygon(GLU_TESS_WINDING_ODD);

			// No indices means the tessellator produced nothing; the empty non-null list keeps
			// later code from triangulating this surface again.
			if (triangulator.Indices.Length == 0)
			{
				problemReceiver.OnWarning(ProblemType.SurfaceDropped, MAPWarningType.triangulation_failed, GetSurfaceIdentifier());
				this.Indexbuffer = new List<c.IFace16>(0);
				return false;
			}

			triangulator.GetGeneratedVertexCount();

			#region Fix Building N/A

			// The tessellator can add vertices where contours intersect; those beyond the merged
			// count are appended with the offset added back, so their indices line up, but no
			// normals or texture coordinates are added for them.
			if (triangulator.Vertices.Count != Exterior.Vertices.Count)
			{
				//add new vertices from triangulator
				for (int i = Exterior.Vertices.Count; i < triangulator.Vertices.Count; i++)
				{
					c.IVertex v = new GeoVector3((decimal)triangulator.Vertices[i].X + offset.X,
						(decimal)triangulator.Vertices[i].Y + offset.Y, (decimal)triangulator.Vertices[i].Z + offset.Z);
					this.Exterior.Vertices.Add(v);
				}
			}

			#endregion
			int num_faces = triangulator.Indices.Length / 3;
			Indexbuffer = new List<c.IFace16>(num_faces);
			for (int i = 0; i < num_faces; i++)
			{
				try // 16 bit check
				{

					// The checked casts throw OverflowException for an index above 65535, which
					// the catch rethrows, so a surface cannot grow past 16-bit indexing.
					c.Face16 f = new c.Face16(checked((ushort)triangulator.Indices[i * 3]),
						checked((ushort)triangulator.Indices[i * 3 + 1]),
						checked((ushort)triangulator.Indices[i * 3 + 2]));

					Indexbuffer.Add(f);
				}
				catch (Exception)
				{
					throw;
				}
			}

			return true;
		}


		/// <summary>
		/// Snaps texture coordinates that lie close to whole numbers onto them, then moves all
		/// coordinates by an even whole offset so the smallest ones fall into 0..2, for example a
		/// minimum u of 5.3 shifts every u by 4.
		/// </summary>
		private void Optimize()
		{
			float tex1min, tex2min;
			tex1min = tex2min = float.MaxValue;
			float tex1max, tex2max;
			tex1max = tex2max = float.MinValue;

			if (this.Exterior.TextureCoords == null)
			{
				return;
			}

			// 0.001953125 is 1/512; with a texture the threshold grows to one texel, for example
			// 1/256 for a texture 256 pixels wide.
			float threshold1 = 0.001953125f;
			float threshold2 = 0.001953125f;

			if (null != this.m_Wrapped.Texture)
			{
				float eps_height = 1.0f / (float)this.m_Wrapped.Texture.Height;
				float eps_width = 1.0f / (float)this.m_Wrapped.Texture.Width;
				float calctheshold1 = eps_width - float.Epsilon;
				float calchthreshold2 = eps_height - float.Epsilon;
				threshold1 = Math.Max(threshold1, calctheshold1);
				threshold2 = Math.Max(threshold2, calchthreshold2);
			}

			if (this.Exterior.TextureCoords.Count > 0)
			{
				//get min/max values, adjust to thresholds
				foreach (c.IVertexTextureCoordinate c in this.Exterior.TextureCoords)
				{
					TrimThreshold(c, threshold1, threshold2);

					if (c.t1 < tex1min)
					{
						tex1min = c.t1;
					}
					if (c.t1 > tex1max)
					{
						tex1max = c.t1;
					}

					if (c.t2 < tex2min)
					{
						tex2min = c.t2;
					}
					if (c.t2 > tex2max)
					{
						tex2max = c.t2;
					}
				}

				int vx = (int)Math.Floor(tex1min);
				int vy = (int)Math.Floor(tex2min);

				// Odd floors are lowered by one so the shift is always even; a floor of 5 becomes
				// 4, and a floor of -3 becomes -4, since -3 % 2 is -1 in C#.
				if (vx % 2 != 0)
				{
					vx--;
				}
				if (vy % 2 != 0)
				{
					vy--;
				}
				if (vx != 0 || vy != 0)
				{
					foreach (c.IVertexTextureCoordinate c in this.Exterior.TextureCoords)
					{
						c.t1 -= vx;
						c.t2 -= vy;
					}
					tex1min -= vx;
					tex1max -= vx;
					tex2min -= vy;
					tex2max -= vy;
				}
			}
		}

		/// <summary>
		/// Each coordinate is pulled onto its floor or ceiling when closer than the threshold, for
		/// example 2.999 with threshold 1/512 becomes 3, while 2.99 stays unchanged.
		/// </summary>
		private static void TrimThreshold(c.IVertexTextureCoordinate c, float threshold1, float threshold2)
		{
			int rlo = (int)Math.Floor(c.t1);
			if (c.t1 - rlo < threshold1)
			{
				c.t1 = rlo;
			}
			else
			{
				int rhi = ++rlo;
				if (rhi - c.t1 < threshold1)
				{
					c.t1 = rhi;
				}
			}

			int tlo = (int)Math.Floor(c.t2);
			if (c.t2 - tlo < threshold2)
			{
				c.t2 = tlo;
			}
			else
			{
				int thi = ++tlo;
				if (thi - c.t2 < threshold2)
				{
					c.t2 = thi;
				}
			}
		}

		/// <summary>
		/// Every failure to load is turned into a MissingTexture warning and the method returns
		/// null instead of throwing.
		/// </summary>
		private static MELLAZO.LorvaTo.Domain.Data.Texture GetTexture(ISurfacePreparatory preparatory, string texturePath)
		{
			MELLAZO.LorvaTo.Domain.Data.Texture texture = null;
			try
			{
				texture = preparatory.TextureProvider.GetSurfaceTexture(preparatory.ProblemReceiver, preparatory.ModelOwner, texturePath);
			}
			catch (System.IO.FileNotFoundException)
			{
				preparatory.ProblemReceiver.OnWarning(ProblemType.MissingTexture, MAPWarningType.texturefile_not_found, new KeyValuePair<string, string>("FilePath", texturePath));
			}
			catch (System.IO.DirectoryNotFoundException)
			{
				preparatory.ProblemReceiver.OnWarning(ProblemType.MissingTexture, MAPWarningType.texturedirectory_not_found, new KeyValuePair<string, string>("FilePath", texturePath));
			}
			catch (TextureManagerException)
			{
				preparatory.ProblemReceiver.OnWarning(ProblemType.MissingTexture, MAPWarningType.texturefile_format_unknown,
					new List<KeyValuePair<string, string>>
					{
						new KeyValuePair<string, string>("FilePath", texturePath)
					});
			}
			catch (ArgumentException e)
			{
				preparatory.ProblemReceiver.OnWarning(ProblemType.MissingTexture, MAPWarningType.texturefile_format_unknown,
					new List<KeyValuePair<string, string>>
					{
						new KeyValuePair<string, string>("FilePath", texturePath),
						new KeyValuePair<string, string>("e.Message", e.Message)
					});
			}
			catch (Exception ee)
			{
				if (preparatory.log != null)
				{
					preparatory.log.Error("Unknown Error in Texture.GetTexture()", ee);
				}
				preparatory.ProblemReceiver.OnWarning(ProblemType.MissingTexture, MAPWarningType.texturefile_not_found,
					new List<KeyValuePair<string, string>>
					{
						new KeyValuePair<string, string>("FilePath", texturePath),
						new KeyValuePair<string, string>("e.Message", ee.Message)
					});
				// With a debugger attached, unexpected load errors also stop execution here.
				if (System.Diagnostics.Debugger.IsAttached) { System.Diagnostics.Debugger.Break(); }
			}

			return texture;
		}

		/// <summary>
		/// Applies the target conventions in order: easting flip, optional winding reversal, then
		/// georeferencing of the vertices only, as the normals are not passed to the GeoReference.
		/// </summary>
		private void ConvertToDBGeometry(ISurfacePreparatory preparatory)
		{
			// Reversal is wanted for every cull mode except CullBack.
			bool needCCWRev = preparatory.CullMode != CullMode.CullBack;

			// Easting X needs no change, and Y is not supported and throws; any other axis flips
			// vertices and normals and toggles the reversal decision below.
			if (preparatory.Easting != CoordinateSystemAxis.X)
			{
				if (preparatory.Easting == CoordinateSystemAxis.Y)
				{
					throw new NotImplementedException();
				}

				foreach (c.IVertex v in this.Exterior.Vertices)
				{
					GeoVector3.ChangeEastingDirection(v, preparatory.Easting);
				}
				if (HasNormals())
				{
					foreach (c.IVertex v in this.Exterior.Normals)
					{
						GeoVector3.ChangeEastingDirection(v, preparatory.Easting);
					}
				}

				if (needCCWRev)
				{
					needCCWRev = false;
				}
				else
				{
					needCCWRev = true;
				}
			}

			// Vertices, texture coordinates and normals are reversed together so they stay
			// index-aligned. Indices are remapped to the reordered vertices with each triple
			// reversed, so every face keeps its corners and flips its winding.
			if (needCCWRev)
			{
				List<c.IVertex> temp = new List<c.IVertex>(this.Exterior.Vertices.Count);
				while (this.Exterior.Vertices.Count > 0)
				{
					int last = this.Exterior.Vertices.Count - 1;
					temp.Add(this.Exterior.Vertices[last]);
					this.Exterior.Vertices.RemoveAt(last);
				}
				this.Exterior.Vertices = temp;

				if (this.Indexbuffer != null)
				{
					// Example with n = 4: face (0, 1, 2) becomes (1, 2, 3); old vertices 2, 1 and
					// 0 now sit at 1, 2 and 3, so the same corners are listed in reverse order.
					int n = temp.Count;
					for (int i = 0; i < this.Indexbuffer.Count; i++)
					{
						c.IFace16 tri = this.Indexbuffer[i];
						this.Indexbuffer[i] = new c.Face16((ushort)(n - 1 - (int)tri[2]),
							(ushort)(n - 1 - (int)tri[1]),
							(ushort)(n - 1 - (int)tri[0]));
					}
				}

				// Texture coordinates are reversed only when TexturePath is set, and normals only
				// when they already exist.
				if (HasTexture())
				{
					List<c.IVertexTextureCoordinate> temp2 = new List<c.IVertexTextureCoordinate>(this.Exterior.TextureCoords.Count);
					while (this.Exterior.TextureCoords.Count > 0)
					{
						int last = this.Exterior.TextureCoords.Count - 1;
						temp2.Add(this.Exterior.TextureCoords[last]);
						this.Exterior.TextureCoords.RemoveAt(last);
					}
					this.Exterior.TextureCoords = temp2;
				}

				if (HasNormals())
				{
					temp = new List<c.IVertex>(this.Exterior.Normals.Count);
					while (this.Exterior.Normals.Count > 0)
					{
						int last = this.Exterior.Normals.Count - 1;
						temp.Add(this.Exterior.Normals[last]);
						this.Exterior.Normals.RemoveAt(last);
					}
					this.Exterior.Normals = temp;
				}
			}

			if (preparatory.GeoReference != null)
			{
				foreach (c.IVertex v in this.Exterior.Vertices)
				{
					preparatory.GeoReference.Transform(v);
				}
			}

		}

		/// <summary>
		/// Requires a loaded texture on the wrapped surface and exterior texture coordinates at
		/// least as many as its vertices.
		/// </summary>
		public static void CalculateTextureResolution(GeomSurface s)
		{
			float realWidth = s.m_Wrapped.Texture.Width;
			float realHeight = s.m_Wrapped.Texture.Height;

			s.m_Wrapped.TextureRes = CalculateTextureResolution(s.Exterior.Vertices, s.Exterior.TextureCoords, realWidth, realHeight);
		}

		/// <summary>
		/// Walks the outline as closed edges and, for each edge whose texture coordinates differ,
		/// compares its length with its length in texture pixels; the result is a weighted mean of
		/// those percentages, negated and scaled when the texture repeats over a larger area, or 0
		/// when no edge qualifies.
		/// </summary>
		public static float CalculateTextureResolution(IList<c.IVertex> Vertices, IList<c.IVertexTextureCoordinate> TextureCoords, float texture_width, float texture_height)
		{
			double weight_on_prepared = 0;

			int count_res = 0;

			double[] surface_lengths = new double[Vertices.Count];
			double[] x_y_u_v_lens = new double[Vertices.Count];
			double[] resolutions = new double[Vertices.Count];
			double[] resolution_percent = new double[Vertices.Count];

			double overall_lengths = 0;

			float tex1min, tex1max, tex2min, tex2max;
			tex1min = tex2min = float.MaxValue;
			tex1max = tex2max = float.MinValue;

			for (int i = 0; i < Vertices.Count; i++)
			{
				resolution_percent[i] = double.NaN;

				c.IVertex v = Vertices[i];
				c.IVertexTextureCoordinate vt = TextureCoords[i];

				tex1min = Math.Min(tex1min, vt.t1);
				tex1max = Math.Max(tex1max, vt.t1);

				tex2min = Math.Min(tex2min, vt.t2);
				tex2max = Math.Max(tex2max, vt.t2);

				c.IVertex v1;
				c.IVertexTextureCoordinate vt1;
				// The last vertex pairs with the first, so a ring of n vertices yields n edges.
				if (i < Vertices.Count - 1)
				{
					v1 = Vertices[i + 1];
					vt1 = TextureCoords[i + 1];
				}
				else
				{
					v1 = Vertices[0];
					vt1 = TextureCoords[0];
				}

				double surface_dist = GeoVector3.Dist(v, v1);
				surface_lengths[i] = surface_dist;
				overall_lengths += surface_dist;

				float dif_u, dif_v;
				dif_u = Math.Abs(vt.t1 - vt1.t1);
				dif_v = Math.Abs(vt.t2 - vt1.t2);

				x_y_u_v_lens[i] = Math.Sqrt(dif_u * dif_u + dif_v * dif_v);

				float dif_x, dif_y;
				dif_x = texture_width * dif_u;
				dif_y = texture_height * dif_v;

				// Edges with identical texture coordinates at both ends keep NaN in
				// resolution_percent and are skipped by the weighting below.
				if (dif_x != 0 || dif_y != 0)
				{
					double tex_surface_dist = Math.Sqrt(dif_x * dif_x + dif_y * dif_y);
					double resolution = surface_dist / tex_surface_dist;

					resolutions[i] = resolution;
					double res_percent = 100 * surface_dist / tex_surface_dist;
					resolution_percent[i] = res_percent;

					weight_on_prepared += res_percent;
					count_res++;
				}
			}

			float surface_preparation_dev = 0f;

			// Each used extent is the texture-coordinate range when it exceeds 1, otherwise 1; for
			// u spanning 0..3 and v spanning 0..2 the product 6 is stored in
			// surface_preparation_dev.
			float used_tex_width = 1.0f;
			float used_tex_height = 1.0f;

			if (tex1max - tex1min > 1f)
			{
				used_tex_width += tex1max - tex1min - 1f;
			}
			if (tex2max - tex2min > 1f)
			{
				used_tex_height += tex2max - tex2min - 1f;
			}

			if (used_tex_width != 1.0 || used_tex_height != 1.0)
			{
				surface_preparation_dev += used_tex_width * used_tex_height;
			}

			int verts_count = Vertices.Count;

			// Dividing by verts_count is harmless for an empty list only because the branch below
			// also requires a positive total length.
			double avg_length = (overall_lengths / verts_count);

			///Only calculate if not all surface-lengths are 0
			/// zero-length vertices are left out, because their weight (surface resolution)
			/// is undefined
			if (overall_lengths > 0 && count_res > 0)
			{
				weight_on_prepared /= count_res;

				count_res = 0;

				double[] rationedresolutionList = new double[resolution_percent.Length];
				double[] weightbyarea = new double[resolution_percent.Length];
				double rationedresolutionTotal = 0;
				double weightbyareaTotal = 0;
				double realsurfaceArea = 0;
				int i;
				for (i = 0; i < Vertices.Count; i++)
				{
					double res_percent = resolution_percent[i];

					if (!double.IsNaN(res_percent))
					{
						double surface_length = surface_lengths[i];

						double ratio_index = surface_length / overall_lengths;
						double rationedres = (ratio_index) * res_percent;
						rationedresolutionList[i] = rationedres;
						rationedresolutionTotal += rationedres;
						// ratio_index * length / avg_length equals length squared over total times
						// average, so after dividing by realsurfaceArea the result is a mean of
						// res_percent weighted by each edge's squared length.
						double partialSA = (ratio_index) * surface_length / avg_length;
						realsurfaceArea += partialSA;
						double weightbyareaitem = partialSA * (resolution_percent[i]);
						weightbyarea[i] = weightbyareaitem;
						weightbyareaTotal += weightbyareaitem;
						count_res++;
					}
				}

				weightbyareaTotal /= realsurfaceArea;
				double fstar = weightbyareaTotal;

				// Example: a 10-unit square mapped 0..1 on a 512-pixel texture gives 100 * 10 /
				// 512 ≈ 1.95 for every edge; if instead the coordinates spanned 3 by 2 repeats,
				// the value would become about -1.95 * √6 ≈ -4.78.
				if (surface_preparation_dev > 2f)
				{
					double sqrt_o = Math.Sqrt(surface_preparation_dev);

					fstar = -(fstar * sqrt_o);
				}

				return (float)fstar;
			}
			return 0f;
		}
		/// <summary>
		/// Spans only the fractional parts of the coordinates, scaled by the pixel size; truncation
		/// toward zero makes fractions of negative coordinates negative.
		/// </summary>
		private static void GetUsedPixel(IList<c.IVertexTextureCoordinate> coords, int width, int height, out float used_width, out float used_height)
		{
			float min_w = 1f, min_h = 1f, max_w = 0f, max_h = 0f;

			foreach (c.IVertexTextureCoordinate c in coords)
			{
				// For example 2.75 gives 0.75 and -1.25 gives -0.25.
				float w = c.t1 - (int)c.t1;
				float h = c.t2 - (int)c.t2;

				if (w < min_w)
				{
					min_w = w;
				}
				if (h < min_h)
				{
					min_h = h;
				}

				if (w > max_w)
				{
					max_w = w;
				}
				if (h > max_h)
				{
					max_h = h;
				}
			}

			used_width = (max_w - min_w) * width;
			used_height = (max_h - min_h) * height;
		}

		/// <summary>
		/// Sums the face normals of every triangle touching a vertex and normalizes the sum; with
		/// bSmoothSurface false all vertices then share one averaged normal. The loop scans every
		/// triangle for every vertex, so its cost is vertices times faces.
		/// </summary>
		private void CalculateNormals(bool bSmoothSurface)
		{
			bool needCCWRev = false;
			this.Exterior.Normals = new c.IVertex[this.Exterior.Vertices.Count];
			bool allzero = false;
			for (int vertice_pos = 0; vertice_pos < this.Exterior.Vertices.Count; vertice_pos++)
			{
				this.Exterior.Normals[vertice_pos] = new GeoVector3();
				foreach (c.IFace16 tri in this.Indexbuffer)
				{

					// Each face's edges are taken from corner a; since needCCWRev stays false,
					// only the second branch below ever runs.
					if (tri[0] == vertice_pos || tri[1] == vertice_pos || tri[2] == vertice_pos)
					{
						c.IVertex a = this.Exterior.Vertices[(int)tri[0]];
						c.IVertex b = this.Exterior.Vertices[(int)tri[1]];
						c.IVertex cv = this.Exterior.Vertices[(int)tri[2]];

						decimal v1x, v1y, v1z, v2x, v2y, v2z;
						if (needCCWRev)
						{
							v1x = b.X - a.X;
							v1y = b.Y - a.Y;
							v1z = b.Z - a.Z;

							v2x = cv.X - a.X;
							v2y = cv.Y - a.Y;
							v2z = cv.Z - a.Z;
						}
						else
						{
							v1x = cv.X - a.X;
							v1y = cv.Y - a.Y;
							v1z = cv.Z - a.Z;

							v2x = b.X - a.X;
							v2y = b.Y - a.Y;
							v2z = b.Z - a.Z;
						}

						c.IVertex vect1 = new GeoVector3(v1x, v1y, v1z);
						c.IVertex vect2 = new GeoVector3(v2x, v2y, v2z);
						c.IVertex normal = GeoVector3.Cross(vect2, vect1);

						//add to existing normal, to average normals out (with upper "if")
						GeoVector3.Add(this.Exterior.Normals[vertice_pos], normal);
					}

				}

				// A sum that cannot be normalized reuses the previous vertex's normal object, so
				// both slots then hold the same instance.
				if (!GeoVector3.Normalize(this.Exterior.Normals[vertice_pos]))
				{
					if (vertice_pos > 0)
					{
						this.Exterior.Normals[vertice_pos] = this.Exterior.Normals[vertice_pos - 1];
					}
					else
					{
						allzero = true;
					}
				}
			}

			// If vertex 0 failed, the first non-zero normal from slot 0 onward is copied into it;
			// when none is found the search stops at the last slot and copies that one.
			if (allzero)
			{
				int i = 0;
				for (; i < this.Exterior.Normals.Count - 1; i++)
				{
					if (GeoVector3.Length(this.Exterior.Normals[i]) != 0)
					{
						break;
					}
				}

				this.Exterior.Normals[0] = this.Exterior.Normals[i];
			}

			// In flat mode every slot is assigned the same totalNormal instance, so changing one
			// normal changes them all.
			if (!bSmoothSurface)
			{
				c.IVertex totalNormal = new GeoVector3();
				for (int i = 0; i < this.Exterior.Normals.Count; i++)
				{
					GeoVector3.Add(totalNormal, this.Exterior.Normals[i]);
				}
				GeoVector3.Normalize(totalNormal);

				for (int i = 0; i < this.Exterior.Normals.Count; i++)
				{
					this.Exterior.Normals[i] = totalNormal;
				}
			}
		}

		/// <summary>
		/// Each vertex record holds two texture floats, three normal floats and three coordinates
		/// written with a 16-byte stride at offsets 20, 36 and 52, while the bounding box is grown
		/// from inverted starting extremes. Requires Exterior.Normals and Indexbuffer to be
		/// non-null, which Prepare arranges.
		/// </summary>
		private void FillByteArrays(out c.IVertex min, out c.IVertex max)
		{
			int datalength = this.Exterior.Vertices.Count * AbstractSurface.VertexSize;
			byte[] data = new byte[datalength];

			//calculate bounding box
			min = GeoVector3.CreateMax();
			max = GeoVector3.CreateMin();

			for (int i = 0; i < this.Exterior.Vertices.Count; i++)
			{
				int start = i * AbstractSurface.VertexSize;
				int arrpos = start;

				try
				{
					// Surfaces without coordinates get 0, 0 so every record keeps the same layout;
					// with coordinates, fewer coordinates than vertices raise an out-of-range
					// exception that the catch rethrows.
					if (this.Exterior.TextureCoords != null)
					{
						c.IVertexTextureCoordinate texcoord = this.Exterior.TextureCoords[i];

						byte[] t1 = System.BitConverter.GetBytes(texcoord.t1);
						byte[] t2 = System.BitConverter.GetBytes(texcoord.t2);
						t1.CopyTo(data, arrpos);
						t2.CopyTo(data, arrpos + 4);
					}
					else
					{
						byte[] bothzero = System.BitConverter.GetBytes(0f);
						bothzero.CopyTo(data, arrpos);
						bothzero.CopyTo(data, arrpos + 4);
					}
				}
				catch (Exception)
				{
					throw;
				}

				arrpos = arrpos + 8;

				c.IVertex normal = this.Exterior.Normals[i];

				byte[] nx, ny, nz;
				// System.BitConverter writes in the machine's byte order.
				nx = System.BitConverter.GetBytes((float)normal.X);
				ny = System.BitConverter.GetBytes((float)normal.Y);
				nz = System.BitConverter.GetBytes((float)normal.Z);

				nx.CopyTo(data, arrpos);
				ny.CopyTo(data, arrpos + 4);
				nz.CopyTo(data, arrpos + 8);

				arrpos = arrpos + 12;

				c.IVertex vertex = this.Exterior.Vertices[i];

				byte[] vx, vy, vz;
				vx = Tools.BitConverter.GetBytes(vertex.X);
				vy = Tools.BitConverter.GetBytes(vertex.Y);
				vz = Tools.BitConverter.GetBytes(vertex.Z);

				vx.CopyTo(data, arrpos);
				vy.CopyTo(data, arrpos + 16);
				vz.CopyTo(data, arrpos + 32);

				g.Tools.UpdateBoundinBoxSize(min, max, vertex.X, vertex.Y, vertex.Z);
			}

			m_Wrapped.Vertices = data;

			// Each triangle writes its three indices at offsets 0, 2 and 4 within its FaceSize
			// slot.
			int indlength = this.Indexbuffer.Count * AbstractSurface.FaceSize;
			byte[] indices = new byte[indlength];

			for (int i = 0; i < this.Indexbuffer.Count; i++)
			{
				int start = i * AbstractSurface.FaceSize;
				c.IFace16 tri = this.Indexbuffer[i];
				byte[] i1 = System.BitConverter.GetBytes(tri[0]);
				byte[] i2 = System.BitConverter.GetBytes(tri[1]);
				byte[] i3 = System.BitConverter.GetBytes(tri[2]);
				i1.CopyTo(indices, start);
				i2.CopyTo(indices, start + 2);
				i3.CopyTo(indices, start + 4);
			}

			m_Wrapped.Indices = indices;
		}

		/// <summary>
		/// Removes every later copy of each vertex, together with its texture coordinate, and
		/// returns the number removed, not counting the copy that closes the ring.
		/// </summary>
		private static int InspectAndClean_Helper(IList<c.IVertex> vertices, IList<c.IVertexTextureCoordinate> textures,
			out bool bCoordsCorrect, out bool bRingClosed)
		{
			int doubleCounter = 0;

			bool hastextures = false;

			if (textures != null && textures.Count > 0)
			{
				hastextures = true;
			}

			bCoordsCorrect = true;
			bRingClosed = false;

			for (int i = 0; i < vertices.Count; i++)
			{
				// Searching from the end finds the last copy first, and the i-- below re-checks
				// the same vertex until no later copy remains.
				int pos = Tools.IList<c.IVertex>.LastIndexOf(vertices, vertices[i]);
				if (pos != i)
				{
					// A last vertex equal to the first marks a closed ring; the decrement cancels
					// the increment below, so [A, B, C, A] becomes [A, B, C] with a count of 0,
					// while [A, B, B, C] gives 1.
					if (i == 0 && pos == vertices.Count - 1)
					{
						bRingClosed = true;
						doubleCounter--;
					}

					if (hastextures)
					{
						// Only the first differing coordinate pair is recorded; later removals are
						// not compared once bCoordsCorrect is false.
						if (bCoordsCorrect)
						{
							if (textures[pos].t1 != textures[i].t1 || textures[pos].t2 != textures[i].t2)
							{
								bCoordsCorrect = false;
							}
						}
					}

					vertices.RemoveAt(pos);
					if (hastextures)
					{
						textures.RemoveAt(pos);
					}
					i--;
					doubleCounter++;
				}
			}

			return doubleCounter;
		}

		/// <summary>
		/// Reverses both lists in place through temporary copies, keeping vertex i and coordinate i
		/// paired; a null coordinate list is left alone.
		/// </summary>
		private static void Reverse(IList<c.IVertex> vertices, IList<c.IVertexTextureCoordinate> coords)
		{
			List<c.IVertex> temp = new List<c.IVertex>(vertices.Count);
			for (int i = vertices.Count - 1; i >= 0; i--)
			{
				temp.Add(vertices[i]);
			}
			vertices.Clear();
			foreach (c.IVertex v in temp)
			{
				vertices.Add(v);
			}

			if (coords != null)
			{
				List<c.IVertexTextureCoordinate> temp2 = new List<c.IVertexTextureCoordinate>(coords.Count);
				for (int i = coords.Count - 1; i >= 0; i--)
				{
					temp2.Add(coords[i]);
				}
				coords.Clear();
				foreach (c.IVertexTextureCoordinate c in temp2)
				{
					coords.Add(c);
				}
			}
		}

		public override string ToString()
		{
			return DumpAsString();
		}

		/// <summary>
		/// Needs Exterior to be set; parentheses wrap the interiors only when there is more than
		/// one.
		/// </summary>
		private string DumpAsString()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append("Exterior ").Append(Exterior.ToString());

			if (Interiors != null)
			{
				if (Interiors.Count > 1)
				{
					sb.Append(" Interiors (");
				}
				else
				{
					sb.Append(" Interior ");
				}

				foreach (Ring ex in Interiors)
				{
					sb.Append(ex.ToString());
					sb.Append(" ");
				}

				if (Interiors.Count > 1)
				{
					sb.Append(")");
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Ids that are null or start with "NOSID_" are treated as unidentified, so warnings name
		/// the building's Id instead.
		/// </summary>
		private KeyValuePair<string, string> GetSurfaceIdentifier()
		{
			if (this.Id == null || this.Id.StartsWith("NOSID_"))
			{
				return new KeyValuePair<string, string>("[unidentified surface] BuildingID", Building.Id);
			}
			else
			{
				return new KeyValuePair<string, string>("SurfaceID", Id);
			}
		}

		#endregion diverse stuff
	}
}
