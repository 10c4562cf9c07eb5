/*
 * Represents a relief feature city object: its gml:id, a level of detail and a list of triangles,
 * each stored as an array of vertices. Serialize writes only the saved XML around the tag, not the
 * triangles.
 */
using System;
using System.Collections.Generic;
using MelnoNo.Shared;
using MelnoNo.Shared.Common_Interfaces;
using Org.System.Xml.Sax;

namespace MELLAZO.GMLParser
{
	public class ReliefFeature : CityObjectMember
	{
	    private readonly List<IVertex[]> m_Triangles;
        internal int m_Lod;

		/// <summary>
		/// Builds the object from an attribute string that is already formatted, which Serialize
		/// writes as it is; no ID is read in this case.
		/// </summary>
		public ReliefFeature(SimpleGMLObject parent, string qname, string attrs, bool bHasSimpleObjects)
			: this(parent, qname, (IAttributes) null, bHasSimpleObjects)
		{
			m_Attributes = attrs;
		}

		public ReliefFeature(SimpleGMLObject parent, string qname, IAttributes attrs, bool bHasSimpleObjects)
			: base(parent, qname, attrs, bHasSimpleObjects)
		{
			// An ArgumentException from the attribute lookup leaves the ID null instead of failing
			// construction.
			try
			{
                if (attrs != null && attrs.Length > 0 && attrs.IsSpecified("gml:id"))
                {
                    m_ID = attrs.GetValue("gml:id");
                }
			}
			catch (ArgumentException)
			{ }
			
			m_Triangles = new List<IVertex[]>();
		}


		public List<IVertex[]> Triangles
		{
			get { return m_Triangles; }
		}

		public int Lod
		{
			get { return m_Lod; }
		}

		/// <summary>
		/// Writes the feature inside a cityObjectMember wrapper with its saved XML, as the other
		/// city objects do; throws unless other tags were saved.
		/// </summary>
		public override void Serialize(System.IO.TextWriter write)
		{
			if (!HasSimpleObjects)
				throw new GMLParserException("Object can not be serialized. There are no objects saved");
			write.Write("<cityObjectMember>\n<" + QName);
			if (Attributes != null)
				write.Write(Attributes);
			write.Write(">\n");
			if (PreObjects != null)
				write.Write(PreObjects);
			if (PostObjects != null)
				write.Write(PostObjects);
			write.Write("</" + QName + ">\n</cityObjectMember>\n");
		}
	}
}
