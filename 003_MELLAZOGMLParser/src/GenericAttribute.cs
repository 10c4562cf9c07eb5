using System;
using System.Collections.Generic;
using System.IO;

namespace MELLAZO.GMLParser
{
	/// <summary>
	/// Holds one bounded-by surface, with geometry per detail level and the openings for each
	/// level.
	/// </summary>
	public class BoundedBy : SimpleGMLObject
	{
		/// <summary>
		/// Auf der ersten Stelle im LOD-Array steht LOD1, auf der zweiten
		/// LOD2, auf der dritten LOD3 und auf der vierten LOD4.
		/// </summary>
		internal readonly LodXObject[] m_LodXObject;

		/// <summary>
		/// die i-ten Elemente in diesem Array referenzieren die referenzierten
		/// Öffnungsflächen
		/// </summary>
		internal List<LodXObject>[] m_LodXOpenings;

		public BoundedBy(SimpleGMLObject parent, string qname, Org.System.Xml.Sax.IAttributes attrs, bool bHasSimpleObjects) :
			base ( parent, qname, attrs, bHasSimpleObjects)
		{
			// There are four slots: index 0 is LOD1 and index 3 is LOD4.
			m_LodXObject = new LodXObject[4];
			m_LodXOpenings = new List<LodXObject>[4];
		}

		public LodXObject[] LodXObject
		{
			get { return m_LodXObject; }
		}

		public List<LodXObject>[] LodXOpenings
		{
			get { return m_LodXOpenings; }
		}

		/// <summary>
		/// Serialisiert das Objekt.
		/// Wirft eine GMLParserException, falls HasSimpleObjects false ist.
		/// </summary>
		/// <param name="write">Der Writer in den das Objekt geschrieben wird.</param>
		public override void Serialize(TextWriter write)
		{
			if (!HasSimpleObjects)
				throw new GMLParserException("Object can not be serialized. There are no objects saved");

			// Writes the start tag, the saved leading content, each level that is present in LOD
			// order, the trailing content, and then the end tag.
			write.Write("<" + QName);
			if (Attributes != null)
				write.Write(Attributes);
			write.Write(">");
			if (PreObjects != null)
				write.Write(PreObjects);

			if (m_LodXObject != null)
			{
				foreach (LodXObject lod in m_LodXObject)
				{
					if (lod != null)
						lod.Serialize(write);
				}
			}
			if (PostObjects != null)
				write.Write(PostObjects);

			write.Write("</" + QName + ">\n");
		}
	}

	/// <summary>
	/// Pairs of surface data with all of the targets it applies to, grouped under one theme.
	/// </summary>
	public class BuildingAppearanceCollectionWithTheme : List<MelnoNo.Shared.Common_Classes.Pair<SurfaceDataMember, List<SurfaceDataMember.ITargetable>>>
	{
		public BuildingAppearanceCollectionWithTheme(string theme)
		{
			this.Theme = theme;
		}

		public string Theme
		{
			get;
			protected set;
		}
	}

	/// <summary>
	/// Pairs of surface data with a single target, grouped under one theme.
	/// </summary>
	public class SurfaceMemberCollectionWithTheme : List<MelnoNo.Shared.Common_Classes.Pair<SurfaceDataMember, SurfaceDataMember.ITargetable>>
	{
		public SurfaceMemberCollectionWithTheme(string theme)
		{
			this.Theme = theme;
		}
		
		public string Theme
		{
			get;
			protected set;
		}
	}

	/// <summary>
	/// A provider that never has appearance data. Both lookups return false with null results, and
	/// no theme is given.
	/// </summary>
	public class NullAppearanceDataProvider : IAppearanceDataProvider
	{
		public string AppearancePrefix
		{
			get;
			set;
		}

		public string GMLPrefix
		{
			get;
			set;
		}

		public string GetAppearanceTheme()
		{
			return null;
		}

		public bool TryGetData(string target, out SurfaceMemberCollectionWithTheme[] member)
		{
			member = null;
			return false;
		}

		public bool TryGetBuildingAppearances(string buildingId, out BuildingAppearanceCollectionWithTheme[] listMember)
		{
			listMember = null;
			return false;
		}
	}
}
