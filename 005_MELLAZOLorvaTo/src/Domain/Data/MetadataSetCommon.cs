/*
 * Represents a metadata set that carries only a column count and a row count on top of the common
 * set fields. Every constructor goes through the protected one, which marks the type as a metadata
 * set and zeroes the counts before a name or copied values are applied. Update copies id, type,
 * counts, name and status from another metadata set, and CloneForSerialisation builds its copy
 * through that same path. The spatial members are not supported: the bounding box throws on both
 * read and write, and the spatial reference id always reads as the invalid constant and ignores
 * writes.
 */
using System;
using System.Linq;



using GeoAPI.Geometries;

using MELLAZO.LorvaTo.Domain.Import;

using NHibernate.Mapping.Attributes;

namespace MELLAZO.LorvaTo.Domain.Data
{
	[Serializable]
	public class MetadataSetCommon : AbstractSet
	{
		protected MetadataSetCommon()
		{
			Type = AbstractSet.SetType.MetadataSet;
			ResetEmptyValues();
		}

		public MetadataSetCommon(string strName) : this()
		{
			Name = strName;
		}

		public MetadataSetCommon(MetadataSetCommon set) : this()
		{
			Update(set);
		}

		public override void Update(AbstractSet metadataSet)
		{
			// Anything other than a MetadataSetCommon is rejected before any field is touched, so
			// a failed update leaves this set unchanged.
			if (!(metadataSet is MetadataSetCommon))
				throw new Exception("Set must be a MetadataSet");

			MetadataSetCommon rp = (MetadataSetCommon)metadataSet;
			pkId = rp.pkId;
			Type = rp.Type;
			ColumnCount = rp.ColumnCount;
			RowCount = rp.RowCount;
			Name = rp.Name;
			Status = rp.Status;
		}

		public override void ResetEmptyValues()
		{
			ColumnCount = 0;
			RowCount = 0;
		}

		#region fields/properties
		public virtual int ColumnCount { get; set; }

		public virtual int RowCount { get; set; }

		#endregion //fields/properties
		#region overrides
		/// <summary>
		///  BoundingBox geometry to bound the set
		/// </summary>
		/// <exception cref="Exception"/>
		public override IGeometry BoundingBox
		{
			get { throw new Exception("MetadataSet does not implement BoundingBox"); }
			set { throw new Exception("MetadataSet does not implement BoundingBox"); }
		}

		/// <summary>
		///  Spatial reference id; a metadata set has none and always returns -1
		/// </summary>
		public override int SRID
		{
			get { return SRID_INVALID; }
			set { }
		}


		/// <summary>
		/// returns the text version of the class
		/// </summary>
		public override string GetDescriptionString()
		{
			System.Text.StringBuilder strB = new System.Text.StringBuilder();
			strB.Append("pkId: ").Append(pkId).Append(" (").Append(Status).Append(")").AppendLine();
			strB.AppendLine();
			strB.Append("ColumnCount: ").AppendLine(ColumnCount.ToString());
			strB.Append("RowCount: ").AppendLine(RowCount.ToString());

			return strB.ToString();
		}

		/// <summary>
		/// returns the text version of the class
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
		#endregion

		public override AbstractSet CloneForSerialisation()
		{
			MetadataSetCommon set = new MetadataSetCommon(this);
			return set;
		}
	}
}
// namespace MELLAZO.LorvaTo.Domain.Data
