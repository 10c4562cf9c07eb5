/*
 * Holds one block of a compact city geometry model and converts it to and from a little-endian
 * binary stream through BinaryWriter and BinaryReader, while the XML attributes let the same
 * object graph go through XmlSerializer. A block header carries counts and extension lengths,
 * followed by tile records and then segment records. Each segment owns a bounding box, a tree of
 * primitives, overlap references, a UTF-8 string table and ID markers that index into it. Read
 * hands the header's extension lengths down to every child before that child reads, so each level
 * knows how many trailing bytes to skip. ConsistencyCheck walks the same tree and throws
 * CCF3ConsistencyException when a declared count disagrees with stored data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Shared.Classes.Tools;

namespace Shared.CCF3
{
	/// <summary>
	/// Every list in the model is null when its count is zero and has exactly count entries
	/// otherwise, and ConsistencyCheck relies on that rule. Read and Write follow a fixed field
	/// order that differs from the order the members are declared in.
	/// </summary>
	[XmlType(AnonymousType = true, Namespace = "http://www.melnono.de/2011/CompactCityGeometry")]
	[DesignerCategory("code")]
	[XmlRoot(Namespace = "http://www.melnono.de/2011/CompactCityGeometry", IsNullable = false)]
	public class CCG : ICCFSerializable
	{
		#region Properties

		/// <summary>
		/// Only bits 0 to 6 may be set; ConsistencyCheck rejects a mask whose integer value has any
		/// bit from 7 to 31.
		/// </summary>
		public Enum<BlockBitMask> BlockBitMask { get; set; }
		/// <summary>
		/// Read allocates TileList only when this is positive, so zero leaves the list null.
		/// </summary>
		public int TileCount { get; set; }
		public int SegmentCount { get; set; }

		/// <summary>
		/// Must equal TileCount plus every segment's SegmentPrimitiveCount, and that sum is only
		/// checked when SegmentCount is positive.
		/// </summary>
		public int NumBlockPrimitives { get; set; }
		/// <summary>
		/// Must equal the NumVertices of all tiles plus those of the top-level primitives of all
		/// segments.
		/// </summary>
		public int NumBlockVertices { get; set; }

		/// <summary>
		/// Set by the public constructor before Read, because Read compares the block prefix in the
		/// stream against it.
		/// </summary>
		public BlockIdx Idx { get; set; }
		/// <summary>
		/// Number of bytes after the fixed header: Write fills them with zeros and Read steps over
		/// them without looking at them.
		/// </summary>
		public uint HeaderExtensionLength;

		[XmlElement("Tile")]
		public List<TileListElement> TileList { get; set; }

		/// <summary>
		/// Copied into every segment before it reads, and from there into every primitive, so each
		/// primitive knows how many trailing bytes to skip.
		/// </summary>
		public uint PrimitiveDefinitionExtensionLength;
		public uint SegmentInformationExtensionLength;
		public uint TileInformationExtensionLength;

		[XmlElement("Segment")]
		public List<SegmentListElement> SegmentList { get; set; }

		#endregion

		/// <summary>
		/// Leaves Idx at its default value, so an object built here fails the prefix comparison in
		/// Read unless Idx is assigned first.
		/// </summary>
		private CCG()
		{
			BlockBitMask = new Enum<BlockBitMask>();
		}

		/// <summary>
		/// Read expects a block whose prefix matches idx, and the segments it creates take the
		/// index read from the stream as their ParentIdx.
		/// </summary>
		public CCG(BlockIdx idx)
		{
			Idx = idx;
			BlockBitMask = new Enum<BlockBitMask>();
		}

		/// <summary>
		/// Checks the header against the lists it describes and then recurses into each tile and
		/// segment, throwing CCF3ConsistencyException at the first rule that fails.
		/// </summary>
		public void ConsistencyCheck()
		{
			// check ccg block mask for not allowed bits
			int iBitMask = Convert.ToInt32(BlockBitMask);
			// For example, a mask value of 0x80 has bit 7 set and is rejected, while 0x7F passes.
			for (int i = 7; i <= 31; i++)
				if ((iBitMask & (1 << i)) != 0)
					throw new CCF3ConsistencyException("A bit outside the allowed bit range is set");

			// tile list checks
			if (TileCount == 0)
			{
				// A zero count must go with a null list, not an empty one, because Read never
				// allocates a list for a zero count.
				if (TileList != null)
					throw new CCF3ConsistencyException("TileerCount==0, but a TilerList is stored");
			}
			else
			{
				if (TileList == null)
					throw new CCF3ConsistencyException("TilerCount>0, but no TileList exists");
				if (TileList.Count != TileCount)
					throw new CCF3ConsistencyException("TileerCount!=list.Count, but a TilerList is stored");
			}

			if (SegmentCount == 0)
			{
				if (SegmentList != null)
					throw new CCF3ConsistencyException("SegmentCount==0, but a SegmentList is stored");
			}
			else
			{
				if (SegmentList == null)
					throw new CCF3ConsistencyException("SegmentCount>0, but no SegmentList exists");
				if (SegmentList.Count != SegmentCount)
					throw new CCF3ConsistencyException("SegmentCount!=list.Count, but a SegmentList is stored");

				// primitive count consistency check
				int primitiveCount = TileCount;
				// Tiles count as one primitive each, so two tiles plus segments with 3 and 4
				// primitives give 9, which must equal NumBlockPrimitives.
				foreach (SegmentListElement i in SegmentList) primitiveCount += i.SegmentPrimitiveCount;
				if (primitiveCount != NumBlockPrimitives)
					throw new CCF3ConsistencyException("Number of block primitives inconsistent");
			}

			// vertex count consistency check
			int countVertex = 0;
			// Only top-level primitives are summed here, because the primitive check makes a
			// parent's NumVertices equal the sum over its children.
			if (TileCount > 0) foreach (TileListElement i in TileList) countVertex += i.NumVertices;
			if (SegmentCount > 0)
				foreach (SegmentListElement i in SegmentList)
					if (i.PrimitiveList != null)
						foreach (SegmentListElement.PrimitiveListElement j in i.PrimitiveList) countVertex += j.NumVertices;
			// With tiles of 10 and 20 vertices and one segment primitive of 5, NumBlockVertices
			// must be 35.
			if (countVertex != NumBlockVertices)
				throw new CCF3ConsistencyException("Number of block vertices inconsistent");

			// tile list consistency check
			if (TileCount > 0) foreach (TileListElement i in TileList) i.ConsistencyCheck();

			// segment list consistency check
			if (SegmentCount > 0) foreach (SegmentListElement i in SegmentList) i.ConsistencyCheck();
		}

		/// <summary>
		/// Writes the header, the zero-filled header extension, then every tile and then every
		/// segment; lists are only walked for positive counts, so null lists with zero counts are
		/// fine.
		/// </summary>
		public void Write(BinaryWriter w)
		{
			// block prefix (32bit)
			int iBitmask = Convert.ToInt32(BlockBitMask);
			// Read consumes the two index values as 16-bit integers, so whatever Write emits here
			// has to take 2 bytes each for the stream to stay aligned.
			w.Write(Idx.X);
			w.Write(Idx.Y);
			w.Write(iBitmask);
			w.Write(TileCount);
			w.Write(SegmentCount);

			w.Write(NumBlockPrimitives);
			w.Write(NumBlockVertices);
			// These four lengths are written in the order header, tile, segment, primitive, which
			// is not the order in which the fields are declared, and Read uses the same order.
			w.Write(HeaderExtensionLength);
			w.Write(TileInformationExtensionLength);
			w.Write(SegmentInformationExtensionLength);
			w.Write(PrimitiveDefinitionExtensionLength);
			w.Write(new byte[HeaderExtensionLength]);

			// write tiles
			if (TileCount > 0) foreach (TileListElement i in TileList) i.Write(w);

			// write segments
			if (SegmentCount > 0) foreach (SegmentListElement i in SegmentList) i.Write(w);
		}

		/// <summary>
		/// Needs a seekable stream, because every extension block is skipped by moving
		/// BaseStream.Position forward. A prefix that differs from Idx throws before any other
		/// field is read.
		/// </summary>
		public void Read(BinaryReader r)
		{
			short x = r.ReadInt16();
			short y = r.ReadInt16();
			BlockIdx idx = new BlockIdx(x, y);
			// Relies on BlockIdx.Equals to compare the two coordinates.
			if (!idx.Equals(Idx))
				throw new Exception("Invalid block prefix found <" + idx + ">, when reading segment list element <" + Idx + ">");

			// The mask is wrapped without validation here, so bad bits only surface in
			// ConsistencyCheck.
			int iBitmask = r.ReadInt32();
			BlockBitMask = new Enum<BlockBitMask>(iBitmask);
			TileCount = r.ReadInt32();
			SegmentCount = r.ReadInt32();
			NumBlockPrimitives = r.ReadInt32();
			NumBlockVertices = r.ReadInt32();
			HeaderExtensionLength = r.ReadUInt32();
			TileInformationExtensionLength = r.ReadUInt32();
			SegmentInformationExtensionLength = r.ReadUInt32();
			PrimitiveDefinitionExtensionLength = r.ReadUInt32();
			// ignore header extension for now
			r.BaseStream.Position += HeaderExtensionLength;

			// read tiles
			if (TileCount > 0) TileList = new List<TileListElement>();
			// A non-positive count creates no list and runs no loop, so TileList stays as it was.
			for (int i = 0; i < TileCount; i++)
			{
				TileListElement tle = new TileListElement();
				// Must be set before Read, since the tile skips exactly this many bytes after its
				// fixed fields.
				tle.TileInformationExtensionLength = TileInformationExtensionLength;
				tle.Read(r);
				TileList.Add(tle);
			}

			// read segments
			if (SegmentCount > 0) SegmentList = new List<SegmentListElement>();
			for (int i = 0; i < SegmentCount; i++)
			{
				// Each segment receives the block index read from the stream, which its
				// ConsistencyCheck uses to reject overlap entries that point back into this block.
				SegmentListElement sle = new SegmentListElement(idx);
				sle.SegmentInformationExtensionLength = SegmentInformationExtensionLength;
				sle.PrimitiveDefinitionExtensionLength = PrimitiveDefinitionExtensionLength;
				sle.Read(r);
				SegmentList.Add(sle);
			}
		}

		/// <summary>
		/// Serialized as: segment index, primitive count, bounding box and primitives, own
		/// overlaps, other overlaps, string table, ID markers, then the zero-filled segment
		/// extension. Each optional part is preceded by its count, and the count alone decides
		/// whether the part is present.
		/// </summary>
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(AnonymousType = true)]
		public class SegmentListElement : ICCFSerializable
		{
			public const byte[] SegmentInformationExtension = null;

			#region Properties

			/// <summary>
			/// Written and read as 32-bit integers, unlike the 16-bit block index in the block
			/// prefix.
			/// </summary>
			public int SegmentIndexX { get; set; }

			public int SegmentIndexY { get; set; }

			public int SegmentPrimitiveCount { get; set; }

			public BoundingBox SegmentBoundingBox { get; set; }

			public int OverlapsOwnCount { get; set; }

			public List<OwnOverlapsListElement> OwnOverlapsList { get; set; }

			public int OverlapsOtherCount { get; set; }

			public List<OtherOverlapsListElement> OtherOverlapsList { get; set; }

			/// <summary>
			/// Number of strings written to the stream; the array may be longer, and only this many
			/// leading entries are written.
			/// </summary>
			public int IDMarkerStringTableLength { get; set; }

			[XmlElement("IDString")]
			public string[] IDMarkerStringTable { get; set; }

			public int IDMarkerCount { get; set; }

			[XmlElement("IDMarker")]
			public List<IDMarkerListElement> IDMarkerList { get; set; }

			/// <summary>
			/// Only assigned by the public constructor; with the private one it keeps its default.
			/// </summary>
			public readonly BlockIdx ParentIdx;
			[XmlElement("Primitive")]
			public List<PrimitiveListElement> PrimitiveList { get; set; }

			public uint SegmentInformationExtensionLength { get; set; }
			public uint PrimitiveDefinitionExtensionLength { get; set; }

			#endregion

			/// <summary>
			/// Applies the null-or-matching-count rule to the primitives, both overlap lists, the
			/// string table and the markers, then ties markers to primitives.
			/// </summary>
			public void ConsistencyCheck()
			{
				// The bounding box is only checked when the segment has primitives, matching Write
				// and Read, which store the box only in that case.
				if (SegmentPrimitiveCount == 0)
				{
					if (PrimitiveList != null)
						throw new CCF3ConsistencyException("PrimiticeCount==0, but a PrimitivList is stored");
				}
				else
				{
					if (SegmentBoundingBox == null)
						throw new CCF3ConsistencyException("PrimiticeCount!=0, but no SegmentBoundingBox is stored");
					SegmentBoundingBox.ConsistencyCheck();

					if (PrimitiveList == null)
						throw new CCF3ConsistencyException("PrimiticeCount!=0, but no PrimitivList is stored");
					if (PrimitiveList.Count != SegmentPrimitiveCount)
						throw new CCF3ConsistencyException("PrimitivList primitive count does not match PrimitivCount");
					foreach (PrimitiveListElement i in PrimitiveList) i.ConsistencyCheck();
				}


				if (OverlapsOwnCount == 0)
				{
					if (OwnOverlapsList != null)
						throw new CCF3ConsistencyException("OverlapsOwnCount==0, but a OwnOverlapList is stored");
				}
				else
				{
					if (OwnOverlapsList == null)
						throw new CCF3ConsistencyException("OverlapsOwnCount!=0, but no OwnOverlapList is stored");
					if (OwnOverlapsList.Count != OverlapsOwnCount)
						throw new CCF3ConsistencyException("OwnOverlapList primitive count does not match OverlapsOwnCount");

					foreach (OwnOverlapsListElement i in OwnOverlapsList) i.ConsistencyCheck();
				}

				if (OverlapsOtherCount == 0)
				{
					if (OtherOverlapsList != null)
						throw new CCF3ConsistencyException("OverlapsOtherCount==0, but a OtherOverlapList is stored");
				}
				else
				{
					if (OtherOverlapsList == null)
						throw new CCF3ConsistencyException("OverlapsOtherCount!=0, but no OtherOverlapList is stored");
					if (OtherOverlapsList.Count != OverlapsOtherCount)
						throw new CCF3ConsistencyException("OtherOverlapList primitive count does not match OverlapsOtherCount");
					foreach (OtherOverlapsListElement i in OtherOverlapsList)
					{
						i.ConsistencyCheck();
						// A segment may not list its own block as an "other" overlap; overlaps
						// inside the block belong in OwnOverlapsList.
						if (i.OtherOverlapBlockIndexX == ParentIdx.X && i.OtherOverlapBlockIndexY == ParentIdx.Y)
							throw new CCF3ConsistencyException("OtherOverlapList may not contain own block index");
					}
				}

				// A string table and ID markers must either both be present or both be absent;
				// this branch and the one for IDMarkerCount enforce the two directions.
				if (IDMarkerStringTableLength == 0)
				{
					if (IDMarkerStringTable != null)
						throw new CCF3ConsistencyException("IDMarkerStringTableLength==0, but a IDMarkerStringTable exists");
				}
				else
				{
					if (IDMarkerCount == 0)
						throw new
							CCF3ConsistencyException("IDMarkerStringTableLength>0, but IDMarkers do not exist");
					if (IDMarkerStringTable == null)
						throw new
							CCF3ConsistencyException("IDMarkerStringTableLength>0, but IDMarkerStringTable is empty");
					// The array may hold more strings than declared, but not fewer, because Write
					// indexes entries 0 through IDMarkerStringTableLength minus one.
					if (IDMarkerStringTable.Length < IDMarkerStringTableLength)
						throw new
							CCF3ConsistencyException("IDMarkerStringTableLength>0, but stringtable smaller than IDMarkerStringTableLength");
				}

				if (IDMarkerCount == 0)
				{
					if (IDMarkerList != null)
						throw new CCF3ConsistencyException("IDMarkerCount==0, but an IDMarkerList exists");
				}
				else
				{
					if (IDMarkerStringTableLength == 0)
						throw new CCF3ConsistencyException("IDMarkerCount>0, but IDMarker actually do not exist");
					if (IDMarkerList == null)
						throw new CCF3ConsistencyException("OverlapsOtherCount!=0, but no OtherOverlapList is stored");
					if (IDMarkerList.Count != IDMarkerCount)
						throw new CCF3ConsistencyException("OtherOverlapList primitive count does not match OverlapsOtherCount");
					foreach (IDMarkerListElement i in IDMarkerList) i.ConsistencyCheck();
				}

				// Any segment that has primitives needs at least one ID marker, and through the
				// rules above a non-empty string table as well.
				if (SegmentPrimitiveCount > 0 && IDMarkerCount == 0)
					throw new CCF3ConsistencyException("Segment has primitives, but no ID marker exist");
			}


			/// <summary>
			/// Assumes ConsistencyCheck has passed: a positive count with a null list or a null
			/// bounding box ends in a NullReferenceException.
			/// </summary>
			public void Write(BinaryWriter w)
			{
				// segment prefix
				w.Write(SegmentIndexX);
				w.Write(SegmentIndexY);

				// primitive list
				w.Write(SegmentPrimitiveCount);
				// The bounding box and primitives are present only for a positive count, so Read
				// must see the same count to know whether these 24 bytes and the primitive records
				// follow.
				if (SegmentPrimitiveCount > 0) SegmentBoundingBox.Write(w);
				if (SegmentPrimitiveCount > 0) foreach (PrimitiveListElement i in PrimitiveList) i.Write(w);

				// own overlaps
				w.Write(OverlapsOwnCount);
				if (OverlapsOwnCount > 0) foreach (OwnOverlapsListElement i in OwnOverlapsList) i.Write(w);

				// other overlaps
				w.Write(OverlapsOtherCount);
				if (OverlapsOtherCount > 0) foreach (OtherOverlapsListElement i in OtherOverlapsList) i.Write(w);

				// id string table
				w.Write(IDMarkerStringTableLength);
				// Each string is stored as a 16-bit byte length followed by its UTF-8 bytes; "AB"
				// becomes the length 2 and then two bytes.
				if (IDMarkerStringTableLength > 0)
				{
					UTF8Encoding uc = new UTF8Encoding();
					for (int i = 0; i < IDMarkerStringTableLength; i++)
					{
						byte[] a = uc.GetBytes(IDMarkerStringTable[i]);
						// The checked cast throws OverflowException when a string encodes to more
						// than 65535 bytes, instead of writing a truncated length.
						ushort br = checked((ushort)a.Length);
						w.Write(br);
						w.Write(a);
					}
				}

				// id markers
				w.Write(IDMarkerCount);
				if (IDMarkerCount > 0) foreach (IDMarkerListElement i in IDMarkerList) i.Write(w);
				// The segment extension comes after all segment data, unlike the block header,
				// whose extension follows its fixed fields.
				w.Write(new byte[SegmentInformationExtensionLength]);
			}

			/// <summary>
			/// Mirrors Write field by field; the extension lengths must be set by the caller first,
			/// and a null list remains null for non-positive counts.
			/// </summary>
			public void Read(BinaryReader r)
			{
				// segmentPrefix
				SegmentIndexX = r.ReadInt32();
				SegmentIndexY = r.ReadInt32();

				// primitive list
				SegmentPrimitiveCount = r.ReadInt32();
				// With no primitives there is no bounding box in the stream, so SegmentBoundingBox
				// keeps its previous value.
				if (SegmentPrimitiveCount > 0)
				{
					SegmentBoundingBox = new BoundingBox();
					SegmentBoundingBox.Read(r);
				}

				// Each primitive gets the extension length before reading, and passes it on to its
				// own children.
				if (SegmentPrimitiveCount > 0) PrimitiveList = new List<PrimitiveListElement>();
				for (int i = 0; i < SegmentPrimitiveCount; i++)
				{
					PrimitiveListElement ple = new PrimitiveListElement();
					ple.PrimitiveDefinitionExtensionLength = PrimitiveDefinitionExtensionLength;
					ple.Read(r);
					PrimitiveList.Add(ple);
				}

				// own overlaps
				OverlapsOwnCount = r.ReadInt32();
				if (OverlapsOwnCount > 0) OwnOverlapsList = new List<OwnOverlapsListElement>();
				for (int i = 0; i < OverlapsOwnCount; i++)
				{
					OwnOverlapsListElement ole = new OwnOverlapsListElement();
					ole.Read(r);
					OwnOverlapsList.Add(ole);
				}

				// other overlaps
				OverlapsOtherCount = r.ReadInt32();
				if (OverlapsOtherCount > 0) OtherOverlapsList = new List<OtherOverlapsListElement>();
				for (int i = 0; i < OverlapsOtherCount; i++)
				{
					OtherOverlapsListElement ole = new OtherOverlapsListElement();
					ole.Read(r);
					OtherOverlapsList.Add(ole);
				}

				// id string table
				IDMarkerStringTableLength = r.ReadInt32();
				// Strings are decoded in stream order, so a marker's IDMarkerStringTableIndex
				// refers to the position of its string as it was written.
				if (IDMarkerStringTableLength > 0)
				{
					UTF8Encoding uc = new UTF8Encoding();
					List<string> stringTable = new List<string>();
					for (int i = 0; i < IDMarkerStringTableLength; i++)
					{
						// ReadBytes may return fewer bytes than requested at the end of the
						// stream, and the string is then decoded from whatever was returned.
						ushort br = r.ReadUInt16();
						byte[] a = r.ReadBytes(br);
						string s = uc.GetString(a);
						stringTable.Add(s);
					}
					IDMarkerStringTable = stringTable.ToArray();
				}

				// id markers
				IDMarkerCount = r.ReadInt32();
				if (IDMarkerCount > 0) IDMarkerList = new List<IDMarkerListElement>();
				for (int i = 0; i < IDMarkerCount; i++)
				{
					// The markers share the table read above; when its length is zero the table is
					// not set here, and the markers get whatever IDMarkerStringTable already
					// holds.
					IDMarkerListElement idml = new IDMarkerListElement(IDMarkerStringTable);
					idml.Read(r);
					IDMarkerList.Add(idml);
				}

				// skip segment information extension
				r.BaseStream.Position += SegmentInformationExtensionLength;
			}

			private SegmentListElement()
			{
			}

			/// <summary>
			/// idx is the index of the containing block and is kept for the overlap check in
			/// ConsistencyCheck.
			/// </summary>
			public SegmentListElement(BlockIdx idx)
			{
				ParentIdx = idx;
			}


			#region Sub classes

			/// <summary>
			/// Axis-aligned box stored as six floats, the lower corner first and then the upper
			/// corner, 24 bytes in total.
			/// </summary>
			[Serializable]
			[XmlType(AnonymousType = true)]
			[DesignerCategory("code")]
			public class BoundingBox : ICCFSerializable
			{
				public float LowerFrontLeft_X { get; set; }

				public float LowerFrontLeft_Y { get; set; }

				public float LowerFrontLeft_Z { get; set; }

				public float UpperBackRight_X { get; set; }

				public float UpperBackRight_Y { get; set; }

				public float UpperBackRight_Z { get; set; }

				/// <summary>
				/// A minimum equal to the maximum passes, so flat or single-point boxes are
				/// accepted.
				/// </summary>
				public void ConsistencyCheck()
				{
					if (LowerFrontLeft_X > UpperBackRight_X)
						throw new CCF3ConsistencyException("Inconsistent BoundingBox; XMin>XMax");
					if (LowerFrontLeft_Y > UpperBackRight_Y)
						throw new CCF3ConsistencyException("Inconsistent BoundingBox; YMin>YMax");
					if (LowerFrontLeft_Z > UpperBackRight_Z)
						throw new CCF3ConsistencyException("Inconsistent BoundingBox; ZMin>ZMax");
				}


				public void Write(BinaryWriter w)
				{
					w.Write(LowerFrontLeft_X);
					w.Write(LowerFrontLeft_Y);
					w.Write(LowerFrontLeft_Z);
					w.Write(UpperBackRight_X);
					w.Write(UpperBackRight_Y);
					w.Write(UpperBackRight_Z);
				}

				public void Read(BinaryReader r)
				{
					LowerFrontLeft_X = r.ReadSingle();
					LowerFrontLeft_Y = r.ReadSingle();
					LowerFrontLeft_Z = r.ReadSingle();
					UpperBackRight_X = r.ReadSingle();
					UpperBackRight_Y = r.ReadSingle();
					UpperBackRight_Z = r.ReadSingle();
				}
			}

			/// <summary>
			/// Links a start index and object type to an ID string; the string lives in the
			/// segment's shared table, and only its index is serialized.
			/// </summary>
			public class IDMarkerListElement : ICCFSerializable
			{
				private readonly string[] m_StringTable;
				public int MarkerStartIndex { get; set; }

				public ObjectTypeBits ObjectType { get; set; }

				/// <summary>
				/// Its setter is protected, so outside the class it is only set by Read or by the
				/// constructor that takes an index.
				/// </summary>
				public int IDMarkerStringTableIndex { get; protected set; }


				private IDMarkerListElement()
				{
				}

				public IDMarkerListElement(string[] stringTable)
				{
					m_StringTable = stringTable;
				}

				/// <summary>
				/// Leaves m_StringTable null, so GetIDFromStringTable only works on instances built
				/// with the table.
				/// </summary>
				public IDMarkerListElement(int stringTableIdx)
				{
					IDMarkerStringTableIndex = stringTableIdx;
				}

				/// <summary>
				/// Throws IndexOutOfRangeException for an index outside the table; ConsistencyCheck
				/// catches that case ahead of time.
				/// </summary>
				public string GetIDFromStringTable()
				{
					return m_StringTable[IDMarkerStringTableIndex];
				}

				/// <summary>
				/// Without a table there is nothing to check, so the index is only range-checked
				/// when a table is attached.
				/// </summary>
				public void ConsistencyCheck()
				{
					if (m_StringTable != null)
					{
						if (IDMarkerStringTableIndex < 0 || IDMarkerStringTableIndex >= m_StringTable.Length)
							throw new CCF3ConsistencyException("Invalid string table index");
					}
				}

				/// <summary>
				/// Each marker is a fixed 12-byte record: start index, object type as an integer,
				/// and string index.
				/// </summary>
				public void Write(BinaryWriter w)
				{
					w.Write(MarkerStartIndex);
					int b = Convert.ToInt32(ObjectType);
					w.Write(b);
					w.Write(IDMarkerStringTableIndex);
				}

				public void Read(BinaryReader r)
				{
					MarkerStartIndex = r.ReadInt32();
					int a = r.ReadInt32();
					// The integer is cast to ObjectTypeBits without checking that it is a defined
					// value.
					ObjectType = (ObjectTypeBits)a;
					IDMarkerStringTableIndex = r.ReadInt32();
				}
			}

			/// <summary>
			/// References a segment in another block by block index and segment index; each entry
			/// is 16 bytes in the stream.
			/// </summary>
			public class OtherOverlapsListElement : ICCFSerializable
			{
				public int OtherOverlapBlockIndexX { get; set; }

				public int OtherOverlapBlockIndexY { get; set; }

				public int OtherOverlapSegmentIndexX { get; set; }

				public int OtherOverlapSegmentIndexY { get; set; }

				/// <summary>
				/// Always passes; the only rule for these entries, that the block must differ from
				/// the parent block, is checked by the owning segment.
				/// </summary>
				public void ConsistencyCheck()
				{
				}

				public void Write(BinaryWriter w)
				{
					w.Write(OtherOverlapBlockIndexX);
					w.Write(OtherOverlapBlockIndexY);
					w.Write(OtherOverlapSegmentIndexX);
					w.Write(OtherOverlapSegmentIndexY);
				}

				public void Read(BinaryReader r)
				{
					OtherOverlapBlockIndexX = r.ReadInt32();
					OtherOverlapBlockIndexY = r.ReadInt32();
					OtherOverlapSegmentIndexX = r.ReadInt32();
					OtherOverlapSegmentIndexY = r.ReadInt32();
				}
			}

			/// <summary>
			/// References another segment in the same block by its segment index, an 8-byte record.
			/// </summary>
			public class OwnOverlapsListElement : ICCFSerializable
			{
				public int OwnOverlapSegmentIndexX { get; set; }

				public int OwnOverlapSegmentIndexY { get; set; }

				public void ConsistencyCheck()
				{
				}

				public void Write(BinaryWriter w)
				{
					w.Write(OwnOverlapSegmentIndexX);
					w.Write(OwnOverlapSegmentIndexY);
				}

				public void Read(BinaryReader r)
				{
					OwnOverlapSegmentIndexX = r.ReadInt32();
					OwnOverlapSegmentIndexY = r.ReadInt32();
				}
			}

			/// <summary>
			/// Node in a primitive tree. A node with ChildPrimitivesCount of zero is a leaf; any
			/// other node carries its children inline in the stream. Optional material, opacity and
			/// texture fields appear in the stream only when the matching mask flag is set.
			/// </summary>
			[Serializable]
			[XmlType(AnonymousType = true)]
			[DesignerCategory("code")]
			public class PrimitiveListElement : ICCFSerializable
			{
				public const byte[] PrimitiveDefinitionExtension = null;

				public PrimitiveListElement()
				{
					// Gives every new primitive an empty mask, so ConsistencyCheck and Write have
					// a non-null mask to work with.
					PrimitiveBitMask = new Enum<CCF3.PrimitiveBitMask>();
				}

				public ObjectType PrimitiveType { get; set; }

				/// <summary>
				/// Bits 0 to 5 choose the primitive type, bits 6 and 7 the material source, and
				/// bits 10 and 11 texture wrap modes; ConsistencyCheck rejects bits 17 to 31.
				/// </summary>
				public Enum<PrimitiveBitMask> PrimitiveBitMask { get; set; }

				public int StartIndex { get; set; }

				public int PrimitiveCount { get; set; }

				public int MinIndex { get; set; }

				public int NumVertices { get; set; }

				/// <summary>
				/// Nullable so that absence can be represented: Write emits it only when set, and
				/// Read fills it only when a material flag is present.
				/// </summary>
				public int? MaterialIndex { get; set; }

				public float? Opacity { get; set; }

				public int? TextureIndex { get; set; }

				public int ChildPrimitivesCount { get; set; }

				[XmlElement("Child")] public List<PrimitiveListElement> ChildPrimitives { get; set; }

				public uint PrimitiveDefinitionExtensionLength { get; set; }

				#region debug utilities

				/// <summary>
				/// Formats opacity and material index for debugging, for example "0.5 3", or "NULL
				/// -1" when neither is set.
				/// </summary>
				public override string ToString()
				{
					return (Opacity.HasValue ? Opacity.Value.ToString() : "NULL") + " " +
						   (MaterialIndex.HasValue ? MaterialIndex.Value : -1);
				}

				#endregion

				/// <summary>
				/// Checked recursively, so every node of the tree, not only leaves, must have
				/// exactly one type bit, a non-zero primitive count and a non-zero vertex count.
				/// </summary>
				public void ConsistencyCheck()
				{
					// check for one and only one primitive type
					int l = Convert.ToInt32(PrimitiveBitMask);
					int numOnePrimitives = 0;
					// A mask with bits 0 and 2 set gives a count of 2 and fails, just as a mask
					// with no type bit gives 0.
					for (int i = 0; i <= 5; i++)
						if ((l & (1 << i)) != 0)
							numOnePrimitives++;
					if (numOnePrimitives != 1)
						throw new CCF3ConsistencyException("A leaf primitive must have exactly one primitive type");

					// check for valid material bits
					int numMaterialBits = 0;
					// Bits 6 and 7 are counted directly from the integer mask, and at most one of
					// them may be set.
					for (int i = 6; i <= 7; i++)
						if ((l & (1 << i)) != 0)
							numMaterialBits++;
					if (numMaterialBits > 1)
						throw new
							CCF3ConsistencyException("A leaf primitive must not have both local and global material bits set");

					bool hasMaterial = PrimitiveBitMask.IsTypeSet(CCF3.PrimitiveBitMask.HasGlobalMaterial) ||
						PrimitiveBitMask.IsTypeSet(CCF3.PrimitiveBitMask.HasLocalMaterial);
					// Throws when the flag test and the raw count disagree: a flag reported with
					// neither bit set, or a bit set without either flag.
					if (hasMaterial && numMaterialBits == 0 || numMaterialBits != 0 && !hasMaterial)
						throw new
							CCF3ConsistencyException("Inconsistent material bit and (de-) referene index data for a primitive leave");

					// check num texture bits
					bool hasTexture = PrimitiveBitMask.IsTypeSet(CCF3.PrimitiveBitMask.HasTexture);
					int numTextureBits = 0;
					// Wrap-mode bits 10 and 11 are only allowed together with the texture flag.
					for (int i = 10; i <= 11; i++)
						if ((l & (1 << i)) != 0)
							numTextureBits++;
					if (hasTexture)
					{
						if (numTextureBits > 2)
							throw new CCF3ConsistencyException("Only two texture mapping modes are allowed");
					}
					else
					{
						if (numTextureBits != 0)
							throw new
								CCF3ConsistencyException("Primitive leave has no texture bit set, but a wrap mode bit is set");
					}

					// check that one of the primitive type flags is set
					int primTypeCount = 0;
					for (int i = 0; i <= 5; i++)
						if ((l & (1 << i)) != 0)
							primTypeCount++;
					if (primTypeCount == 0)
						throw new CCF3ConsistencyException("Primitive leave must have a primitive type bit set");

					// check that no undefined bits are set
					for (int i = 17; i <= 31; i++)
						if ((l & (1 << i)) != 0)
							throw new CCF3ConsistencyException("A bit outside the allowed bit range is set");

					// Zero is rejected, but the check does not look at the sign, so a negative
					// count passes.
					if (PrimitiveCount == 0)
						throw new
							CCF3ConsistencyException("Primitive (leaf) must contain at least one primitive, but PrimitiveCount == 0");
					if (NumVertices == 0)
						throw new CCF3ConsistencyException("Primitive (leaf) must contain at least one vertex, but NumVertices==0");

					// Only the absence of a material index is enforced here; a material flag with
					// a null MaterialIndex is not caught, and Write would then leave out the
					// integer that Read expects.
					if (!PrimitiveBitMask.IsTypeSet(CCF3.PrimitiveBitMask.HasGlobalMaterial) &&
						!PrimitiveBitMask.IsTypeSet(CCF3.PrimitiveBitMask.HasLocalMaterial))
					{
						if (MaterialIndex.HasValue)
							throw new CCF3ConsistencyException("Inconsistent material handling in CCF3 class");
					}

					// Opacity and texture must match their flags in both directions, because Read
					// uses the flags to decide whether those values follow in the stream.
					if (PrimitiveBitMask.IsTypeSet(CCF3.PrimitiveBitMask.HasOpacity))
					{
						if (!Opacity.HasValue)
							throw new CCF3ConsistencyException("Found Opacity bit set, but no Opacity information stored");
					}
					else
					{
						if (Opacity.HasValue)
							throw new CCF3ConsistencyException("Found Opacity bit not set, but Opacity information is stored");
					}

					if (PrimitiveBitMask.IsTypeSet(CCF3.PrimitiveBitMask.HasTexture))
					{
						if (!TextureIndex.HasValue)
							throw new CCF3ConsistencyException("Found Texture bit set, but no Texture information stored");
					}
					else
					{
						if (TextureIndex.HasValue)
							throw new CCF3ConsistencyException("Found Texture bit not set, but Texture information is stored");
					}

					// The sign of ChildPrimitivesCount is kept and written back unchanged, and
					// only its absolute value is compared with the list length, so both 2 and -2
					// allow two children.
					if (ChildPrimitivesCount == 0)
					{
						if (ChildPrimitives != null)
							throw new CCF3ConsistencyException("ChildPrimitivesCount is 0, but a list of child primitives exist");
					}
					else
					{
						if (ChildPrimitives == null)
							throw new
								CCF3ConsistencyException("ChildPrimitivesCount is not 0, but a list of child primitives do not exist");
						if (ChildPrimitives.Count != Math.Abs(ChildPrimitivesCount))
							throw new
								CCF3ConsistencyException("ChildPrimitivesCount is not equal to the number of child primitives");
					}

					// For example, children with 12 and 8 vertices need a parent NumVertices of
					// 20; each child is then checked in turn.
					if (ChildPrimitives != null)
					{
						int verticescount = 0;
						foreach (PrimitiveListElement i in ChildPrimitives)
						{
							verticescount += i.NumVertices;
							i.ConsistencyCheck();
						}
						if (verticescount != NumVertices)
							throw new CCF3ConsistencyException("Sum of child NumVertices != parent NumVertices");
					}
				}

				/// <summary>
				/// Field order: type, mask, start index, primitive count, minimum index, vertex
				/// count, optional material, opacity and texture, child count, children in order,
				/// then the zero-filled extension.
				/// </summary>
				public void Write(BinaryWriter w)
				{
					int a = Convert.ToInt32(PrimitiveType);
					w.Write(a);
					int b = Convert.ToInt32(PrimitiveBitMask);
					w.Write(b);
					w.Write(StartIndex);
					w.Write(PrimitiveCount);
					w.Write(MinIndex);
					w.Write(NumVertices);

					// The optional values are written whenever they are set, whatever the mask
					// says; the checks in ConsistencyCheck keep them in step with the flags that
					// Read goes by.
					if (MaterialIndex.HasValue) w.Write(MaterialIndex.Value);
					if (Opacity.HasValue) w.Write(Opacity.Value);
					if (TextureIndex.HasValue) w.Write(TextureIndex.Value);

					// The number of children written comes from the list, while the stored count
					// is written as it is; the two only agree after ConsistencyCheck.
					int childPrimCount = ChildPrimitives == null ? 0 : ChildPrimitives.Count;
					w.Write(ChildPrimitivesCount);
					if (childPrimCount > 0) foreach (PrimitiveListElement i in ChildPrimitives) i.Write(w);
					w.Write(new byte[PrimitiveDefinitionExtensionLength]);
				}

				/// <summary>
				/// The mask decides which optional fields follow, so a mask read wrongly shifts
				/// every later byte in the segment.
				/// </summary>
				public void Read(BinaryReader r)
				{
					int b = r.ReadInt32();
					PrimitiveType = new ObjectType(b);
					int c = r.ReadInt32();
					PrimitiveBitMask = new Enum<CCF3.PrimitiveBitMask>(c);
					StartIndex = r.ReadInt32();
					PrimitiveCount = r.ReadInt32();
					MinIndex = r.ReadInt32();
					NumVertices = r.ReadInt32();

					// A single material index is read when either the global or the local material
					// flag is set.
					if (PrimitiveBitMask.IsTypeSet(CCF3.PrimitiveBitMask.HasGlobalMaterial) ||
						PrimitiveBitMask.IsTypeSet(CCF3.PrimitiveBitMask.HasLocalMaterial))
						MaterialIndex = r.ReadInt32();
					if (PrimitiveBitMask.IsTypeSet(CCF3.PrimitiveBitMask.HasOpacity)) Opacity = r.ReadSingle();
					if (PrimitiveBitMask.IsTypeSet(CCF3.PrimitiveBitMask.HasTexture)) TextureIndex = r.ReadInt32();

					ChildPrimitivesCount = r.ReadInt32();
					// A negative stored count still reads that many children; -3 reads three child
					// records.
					int childPrimCount = Math.Abs(ChildPrimitivesCount);
					if (childPrimCount > 0) ChildPrimitives = new List<PrimitiveListElement>();
					for (int i = 0; i < childPrimCount; i++)
					{
						PrimitiveListElement ple = new PrimitiveListElement();
						ple.PrimitiveDefinitionExtensionLength = PrimitiveDefinitionExtensionLength;
						ple.Read(r);
						ChildPrimitives.Add(ple);
					}
					// Each node skips its own extension after its children, so in the stream a
					// parent's extension follows the whole subtree below it.
					r.BaseStream.Position += PrimitiveDefinitionExtensionLength;
				}

				/// <summary>
				/// Goes by the stored count rather than the list, so a node with a non-zero count
				/// counts as a branch even when its list is missing.
				/// </summary>
				public bool IsLeaf => ChildPrimitivesCount == 0;

				/// <summary>
				/// Copies the scalar and optional fields and creates new type and mask objects from
				/// the source; children, ChildPrimitivesCount and the extension length of the
				/// target are left unchanged.
				/// </summary>
				public void CopyFrom(PrimitiveListElement c)
				{
					PrimitiveType = new ObjectType(c.PrimitiveType);
					PrimitiveBitMask = new Enum<CCF3.PrimitiveBitMask>(c.PrimitiveBitMask);
					StartIndex = c.StartIndex;
					PrimitiveCount = c.PrimitiveCount;
					MinIndex = c.MinIndex;
					NumVertices = c.NumVertices;
					MaterialIndex = c.MaterialIndex;
					Opacity = c.Opacity;
					TextureIndex = c.TextureIndex;
				}

				/// <summary>
				/// Checks two leaf primitives to have the same rendering properties
				/// </summary>
				/// <param name="c"></param>
				/// <param name="bDifferentMaterialsareEqual"></param>
				/// <returns></returns>
				public bool HasSameRenderOptions(PrimitiveListElement c, bool bDifferentMaterialsareEqual)
				{
					// Masks must match exactly, so a different texture wrap bit alone makes the
					// render options differ.
					if (!PrimitiveBitMask.Equals(c.PrimitiveBitMask)) return false;
					// Uses lifted nullable comparison: two null indices are equal, while null and
					// any value are not.
					bool materialDifferent = MaterialIndex != c.MaterialIndex;
					if (!bDifferentMaterialsareEqual)
						if (materialDifferent) return false;
					// Nullable comparison again: two missing opacities count as the same, while a
					// missing and a present one differ.
					if (Opacity != c.Opacity) return false;
					if (TextureIndex != c.TextureIndex) return false;

					return true;
				}

				/// <summary>
				/// Counts the leaves below this node recursively; a node with one leaf child and
				/// one child holding three leaves returns 4.
				/// </summary>
				public int GetPrimitiveListLeaveCount()
				{
					if (IsLeaf) return 1;
					int count = 0;
					foreach (PrimitiveListElement i in ChildPrimitives) count += i.GetPrimitiveListLeaveCount();
					return count;
				}

				/// <summary>
				/// Collects render units depth-first. A leaf is added when there is no filter or
				/// the filter matches its type. A branch is added whole, in place of its leaves,
				/// when there is no restricting filter and either every child has the same render
				/// options as the branch, compared with materials kept strict, or the caller treats
				/// materials as equal and every child has the same opacity.
				/// </summary>
				public void AddLeafsToList(List<PrimitiveListElement> list, ObjectTypeFilter filter, bool bDifferentMaterialsareEqual)
				{
					if (IsLeaf)
					{
						if (filter == null)
						{
							list.Add(this);
							return;
						}
						if (filter.MatchesThisFilter(PrimitiveType))
						{
							list.Add(this);
							return;
						}
					}
					else
					{
						// Requires ChildPrimitives to be non-null, which ConsistencyCheck ensures
						// for every non-zero ChildPrimitivesCount.
						bool hasChildPrimitivesSameRenderOptions = true;
						bool hasChildPrimitivesDifferentTransparency = false;

						// Opacities are compared with the first child's, falling back to the
						// node's own opacity when the list is empty.
						float? transparencyCheck = ChildPrimitives.Count > 0
							? ChildPrimitives[0].Opacity
							: this.Opacity;

						foreach (PrimitiveListElement i in ChildPrimitives)
						{
							// Children are compared against this parent node, not against each
							// other, and always with materials strict; bDifferentMaterialsareEqual
							// only matters in the opacity fallback below.
							if (hasChildPrimitivesSameRenderOptions && !i.HasSameRenderOptions(this, false))
								hasChildPrimitivesSameRenderOptions = false;
							hasChildPrimitivesDifferentTransparency |= (i.Opacity != transparencyCheck);
						}

						// With a filter that restricts types, branches are never merged, and
						// recursion always goes down to the matching leaves.
						if ((filter == null || filter.IsEverything))
							if (hasChildPrimitivesSameRenderOptions ||
								(bDifferentMaterialsareEqual && !hasChildPrimitivesDifferentTransparency))
							{
								list.Add(this);
								return;
							}

						// Reached when merging is not allowed; the children are then visited in
						// list order.
						foreach (PrimitiveListElement i in ChildPrimitives)
							i.AddLeafsToList(list, filter, bDifferentMaterialsareEqual);
					}
				}

				/// <summary>
				/// Like AddLeafsToList, but never merges branches: it only returns leaves that pass
				/// the filter, or every leaf when filter is null.
				/// </summary>
				public void AddFilteredLeafsToList(List<PrimitiveListElement> list, ObjectTypeFilter filter)
				{
					if (IsLeaf)
					{
						if (filter == null)
						{
							list.Add(this);
							return;
						}
						if (filter.MatchesThisFilter(PrimitiveType))
						{
							list.Add(this);
							return;
						}
					}
					else
					{
						foreach (PrimitiveListElement i in ChildPrimitives)
							i.AddFilteredLeafsToList(list, filter);
					}
				}
			}

			/// <summary>
			/// Throws NullReferenceException when PrimitiveList is null, as it is for a segment
			/// without primitives.
			/// </summary>
			public int GetPrimitiveListLeaveCount()
			{
				int count = 0;
				foreach (PrimitiveListElement i in PrimitiveList) count += i.GetPrimitiveListLeaveCount();
				return count;
			}

			/// <summary>
			/// Builds a new list on each call by applying AddLeafsToList to each top-level
			/// primitive, so branches may appear merged as single entries.
			/// </summary>
			public static List<PrimitiveListElement> GetPrimitiveList(List<PrimitiveListElement> primitiveList,
				ObjectTypeFilter filter, bool bDifferentMaterialsareEqual)
			{
				List<PrimitiveListElement> list = new List<PrimitiveListElement>();
				foreach (PrimitiveListElement i in primitiveList) i.AddLeafsToList(list, filter, bDifferentMaterialsareEqual);
				return list;
			}

			/// <summary>
			/// Returns only leaves, depth-first in list order, filtered by object type.
			/// </summary>
			public static List<PrimitiveListElement> GetFilteredLeafs(List<PrimitiveListElement> primitiveList,
				ObjectTypeFilter filter)
			{
				List<PrimitiveListElement> list = new List<PrimitiveListElement>();
				foreach (PrimitiveListElement i in primitiveList) i.AddFilteredLeafsToList(list, filter);
				return list;
			}

			/// <summary>
			/// Returns 0 when there is no primitive list, and only sums top-level nodes, because
			/// each parent's count already covers its children.
			/// </summary>
			public int GetNumVertices()
			{
				int num = 0;
				if (PrimitiveList != null)
					foreach (PrimitiveListElement i in PrimitiveList)
						num += i.NumVertices;
				return num;
			}

			#endregion
		}

		/// <summary>
		/// A tile is a fixed 32-byte record of six integers and two floats, followed by the
		/// zero-filled tile extension whose length is set by the block header.
		/// </summary>
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(AnonymousType = true)]
		public class TileListElement : ICCFSerializable
		{
			public const byte[] TileInformationExtension = null;

			public int TileIndexX { get; set; }

			public int TileIndexY { get; set; }

			public int StartIndex { get; set; }

			public int PrimitiveCount { get; set; }

			public int MinIndex { get; set; }

			public int NumVertices { get; set; }

			public float MinHeight { get; set; }

			public float MaxHeight { get; set; }

			public uint TileInformationExtensionLength { get; set; }

			/// <summary>
			/// The only rule for a tile is a positive primitive count; zero or negative counts are
			/// rejected.
			/// </summary>
			public void ConsistencyCheck()
			{
				if (PrimitiveCount <= 0)
					throw new CCF3ConsistencyException("Tile must contain at least 1 primitive");
			}


			/// <summary>
			/// Must write the same field order that Read expects, because tiles are placed back to
			/// back with no length prefix.
			/// </summary>
			public void Write(BinaryWriter w)
			{
				w.Write(TileIndexX);
				w.Write(TileIndexY);
				w.Write(StartIndex);
				w.Write(PrimitiveCount);
				w.Write(MinIndex);
				w.Write(NumVertices);
				w.Write(MinHeight);
				w.Write(MaxHeight);
				w.Write(new byte[TileInformationExtensionLength]);
			}

			/// <summary>
			/// Reads TileList element from binary stream
			/// </summary>
			/// <param name="r"> BinaryReader object</param>
			public void Read(BinaryReader r)
			{
				// TileInformationExtensionLength must be set before this call, since the extension
				// is skipped after the eight fixed fields.
				TileIndexX = r.ReadInt32();
				TileIndexY = r.ReadInt32();
				StartIndex = r.ReadInt32();
				PrimitiveCount = r.ReadInt32();
				MinIndex = r.ReadInt32();
				NumVertices = r.ReadInt32();
				MinHeight = r.ReadSingle();
				MaxHeight = r.ReadSingle();
				// skip tile information extension
				r.BaseStream.Position += TileInformationExtensionLength;
			}
		}
	}
}
