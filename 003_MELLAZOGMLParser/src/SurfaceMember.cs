/*
 * Holds one parsed surface: its ID and type, an optional xlink reference, an exterior ring,
 * optional interior rings and triangle patches, and an optional appearance with a texture or a
 * diffuse colour. The nested LinearRing collects vertices, and GMLAppearance collects texture
 * coordinates. Serialize rebuilds the element from the saved pre- and post-objects and writes each
 * exterior vertex between them as a gml:pos element.
 */
using System;
using System.Collections.Generic;
using Org.System.Xml.Sax;
using MelnoNo.Shared;
using MelnoNo.Shared.Common_Interfaces;

namespace MELLAZO.GMLParser
{
	public class SurfaceMember : SimpleGMLObject
	{
		/// <summary>
		/// For debugging: Current line in xml file.
		/// </summary>
		public int DebugLine;

		internal GMLAppearance m_Appearance;
		internal string m_sSurfaceID;
		internal string m_sSurfaceType;
		internal string m_sXlinkhref;
		protected LinearRing m_Exterior;
		/// <summary>
		/// Interior and TrianglePatch stay null until such an element is parsed, and
		/// IsTrianglePatch depends on that null.
		/// </summary>
		internal List<LinearRing> m_Interior;
		internal List<LinearRing> m_TrianglePatch;

		public SurfaceMember(SimpleGMLObject parent, string qname, IAttributes attrs, bool bHasSimpleObjects, string surfaceType,
		                     string surfaceID)
			: base(parent, qname, attrs, bHasSimpleObjects)
		{
			// The exterior ring always exists, so vertices can be added to it without a null
			// check.
			m_Exterior = new LinearRing();
			m_sSurfaceType = surfaceType;
			m_sSurfaceID = surfaceID;
			// attrs must not be null here; the href value is stored as given, including any
			// leading '#'.
			if ((attrs.Length > 0) && attrs.IsSpecified("xlink:href")) 
				m_sXlinkhref = attrs.GetValue("xlink:href");
		}

		public string xlinkhref
		{
			get { return m_sXlinkhref; }
		}

		public string SurfaceID
		{
			get { return m_sSurfaceID; }
			set { m_sSurfaceID = value; }
		}

		public string SurfaceType
		{
			get { return m_sSurfaceType; }
			set { m_sSurfaceType = value; }
		}

		public GMLAppearance Appearance
		{
			get { return m_Appearance; }
		}

		public LinearRing Exterior
		{
			get { return m_Exterior; }
		}

		public List<LinearRing> Interior
		{
			get { return m_Interior; }
		}

		public List<LinearRing> TrianglePatch
		{
			get { return m_TrianglePatch; }
		}

		public bool IsTrianglePatch
		{
			get { return m_TrianglePatch != null; }
		}

		public override void Serialize(System.IO.TextWriter write)
		{
			if (!HasSimpleObjects)
			{
				throw new GMLParserException("Object can not be serialized. There are no objects saved");
			}

			write.Write("<" + QName);
			if (Attributes != null)
			{
				write.Write(Attributes);
			}
			write.Write(">");

			if (PreObjects != null)
			{
				write.Write(PreObjects);
			}

            // Exterior coordinates are written from the parsed vertices, not from saved XML, one
            // gml:pos per vertex.
            foreach (IVertex vertex in m_Exterior.Vertices)
            {
                write.Write("<gml:pos>");
                write.Write(vertex.ToString());
                write.Write("</gml:pos>\n");
            }

			if (PostObjects != null)
			{
				write.Write(PostObjects);
			}

			write.Write("</" + QName + ">\n");
		}


		public class LinearRing
		{
			public string id;
		    /// <summary>
		    /// Created once per ring and never replaced.
		    /// </summary>
		    public readonly List<IVertex> Vertices;

			public LinearRing()
			{
			    Vertices = new List<IVertex>();
			}

			public LinearRing(string id)
                : this()
			{
				this.id = id;
			}
		}

		public class GMLAppearance
		{
			protected string m_sTexture;
		    protected List<IVertexTextureCoordinate> m_TextureCoordinates;

			/// <summary>
			/// Null means no material; HasMaterial tests this field and HasTexture tests the
			/// texture for null.
			/// </summary>
			protected float[] m_DiffuseColor;

			public GMLAppearance()
			{
			    m_TextureCoordinates = new List<IVertexTextureCoordinate>();
			}

			public string sTexture
			{
				get { return m_sTexture; }
				set { m_sTexture = value; }
			}

			public List<IVertexTextureCoordinate> TextureCoordinates
			{
				get { return m_TextureCoordinates; }
			}

			public float[] DiffuseColor
			{
				get { return m_DiffuseColor; }
				set { m_DiffuseColor = value; }
			}

			public bool HasMaterial
			{
				get { return m_DiffuseColor != null; }
			}

			public bool HasTexture
			{
				get { return sTexture != null; }
			}
		}
	}
}
