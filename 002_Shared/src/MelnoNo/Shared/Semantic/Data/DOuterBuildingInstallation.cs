/*
 * Holds an outer building installation's creation date, generic attributes, geometries and
 * bounding envelopes, exposed as plain get/set properties. Binary serialization lets the base
 * class write its data first and then stores the four fields under short keys. The serialization
 * constructor reads those same keys back, so the key names and types must stay in step between the
 * two methods.
 */
using System.Runtime.Serialization;

namespace MelnoNo.Shared.Semantic.Data
{
	/// <summary>
	/// Data of an outer building installation.
	/// </summary>
	[System.Serializable]public class DOuterBuildingInstallation : DBuildingInstallation, IOuterBuildingInstallation
	{
		# region Properties

		protected System.DateTime creationDate;
		protected IGeneric[] generics;
		protected ILodXGeometry[] geometries;
		protected IEnvelope[] boxes;

		#endregion

		# region Serializable

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("crd", creationDate);
			info.AddValue("gen", generics);
			info.AddValue("geo", geometries);
			info.AddValue("box", boxes);
		}

		public DOuterBuildingInstallation(SerializationInfo info, StreamingContext context) : base (info, context)
		{
			// SerializationInfo.GetValue throws if a key is missing, so data written without these
			// four keys cannot be loaded.
			creationDate = (System.DateTime) info.GetValue("crd", typeof(System.DateTime));
			generics = (IGeneric[]) info.GetValue("gen", typeof(IGeneric[]));
			geometries = (ILodXGeometry[]) info.GetValue("geo", typeof(ILodXGeometry[]));
			boxes = (IEnvelope[]) info.GetValue("box", typeof(IEnvelope[]));
		}

		#endregion

		/// <summary>
		/// Starts with empty arrays rather than null, so a new instance's collections can be
		/// iterated at once; creationDate stays at DateTime.MinValue until it is set.
		/// </summary>
		public DOuterBuildingInstallation()
		{
			generics = new IGeneric[0];
			geometries = new ILodXGeometry[0];
			boxes = new IEnvelope[0];
		}



		#region IOuterBuildingInstallation Members

		public IEnvelope[] BoundedByBoxes
		{
			get
			{
				return boxes;
			}
			set
			{
				boxes = value;
			}
		}



		public ILodXGeometry[] Geometries
		{
			get
			{
				return geometries;
			}
			set
			{
				geometries = value;
			}
		}

		public System.DateTime CreationDate
		{
			get
			{
				return creationDate;
			}
			set
			{
				creationDate = value;
			}
		}

		public IGeneric[] Generics
		{
			get
			{
				return generics;
			}
			set
			{
				generics = value;
			}
		}

		#endregion

	}
}
