/*
 * Holds the aggregate statistics of an inventory set and keeps them in step with the items added
 * to or removed from it: the item count, which LOD levels occur, the bounding box, the SRID and a
 * per-link item tally. The tally is stored as one pipe-delimited string in LinkIDs. GetLinkIDs and
 * the InventorySetInfo constructor parse that string back into pairs. InventorySetInfo is built
 * from a set, receives Update and RemoveItem calls for each item, and then writes the accumulated
 * values back onto a set through SetBuildingSetValues. Update and the copy constructor copy field
 * by field, and CloneForSerialisation uses them to make a detached copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MelnoNo.Shared;
using MelnoNo.Shared.Common_Classes;
using MelnoNo.Shared.Common_Interfaces;
using GeoAPI.Geometries;

namespace MELLAZO.LorvaTo.Domain.Data
{
    /// <summary>
    /// Shared set of inventory styles
    /// </summary>
    [Serializable]
    public class InventorySetCommon : AbstractSet
    {
        #region public constructors

        /// <summary>
        /// Creates a new common inventory set
        /// </summary>
        public InventorySetCommon()
        {
            // The type tag is fixed before the statistics are cleared. ResetEmptyValues leaves
            // Type, Name, Status and SRID alone, so SRID keeps whatever value it already had.
            Type = SetType.InventorySet;
            ResetEmptyValues();
        }

        /// <summary>
        /// Creates a new common inventory set with the given name
        /// </summary>
        public InventorySetCommon(string strName)
            : this()
        {
            Name = strName;
        }

        /// <summary>
        /// Copy constructor: this() first sets the type and empty statistics, then Update
        /// overwrites every copied field from the source, pkId included.
        /// </summary>
        public InventorySetCommon(InventorySetCommon set)
            : this()
        {
            Update(set);
        }
        #endregion

        /// <summary>
        /// Updates the values of the current set to the values of the 
        /// given set except its primary key and the given name 
        /// </summary>
        /// <param name="inventorySetCommon">The set which contains the new values</param>
        public override void Update(AbstractSet inventorySetCommon)
        {
            // Any other AbstractSet subtype raises a plain Exception before any field is touched,
            // and so does null, for which the is test is false. A failed call therefore leaves
            // this set unchanged.
            if (!(inventorySetCommon is InventorySetCommon))
                throw new Exception("Set must be a InventorySetCommon");

            InventorySetCommon set = (InventorySetCommon) inventorySetCommon;

            // Every listed field is copied, pkId and Name included. BoundingBox is assigned by
            // reference, so both sets share the same geometry object afterwards.
            pkId = set.pkId;
            Type = set.Type;
            Name = set.Name;
            Status = set.Status;

            TotalItems = set.TotalItems;

            // LinkIDs and LinkIDsCount are copied as a pair. GetDescriptionString calls GetLinkIDs
            // whenever LinkIDsCount is above zero, so the two must stay consistent.
            LinkIDs = set.LinkIDs;
            LinkIDsCount = set.LinkIDsCount;

            HasLod1 = set.HasLod1;
            HasLod2 = set.HasLod2;
            HasLod3 = set.HasLod3;
            HasLod4 = set.HasLod4;
            HasUnspecifiedLod = set.HasUnspecifiedLod;

            BoundingBox = set.BoundingBox;
            SRID = set.SRID;
        }

        /// <summary>
        /// Overwrites all values in the set with empty values
        /// </summary>
        public override void ResetEmptyValues()
        {
            // Clears the statistics that InventorySetInfo later recomputes. LinkIDs becomes null,
            // so GetLinkIDs returns null until a tally is written.
            TotalItems = 0;
            HasLod1 = HasLod2 = HasLod3 = HasLod4 = HasUnspecifiedLod = false;
            LinkIDs = null;
            LinkIDsCount = 0;
            BoundingBox = null;
        }

        /// <summary>
        /// Accumulator for one editing pass. The constructor loads the set's current statistics,
        /// Update and RemoveItem adjust them per item, and SetBuildingSetValues writes them back.
        /// It keeps no reference to the set it was built from, so the caller passes the target set
        /// again at the end.
        /// </summary>
        public class InventorySetInfo
        {
            /// <summary>
            /// Maps each link pkId to its item count. It is filled from LinkIDs and kept current by
            /// Update and RemoveItem.
            /// </summary>
            private readonly Dictionary<string, int> m_dicKnownTypes =
                    new Dictionary<string, int>();

            /// <summary>
            /// Becomes true once any reference-point vertex reports a change to the corners.
            /// SetBuildingSetValues replaces BoundingBox only when it is true.
            /// </summary>
            private bool m_bSetBBUpdated;
            private IVertex m_SetMin, m_SetMax;

            /// <summary>
            /// True after any tally change. It guards the rewrite of LinkIDs, so an untouched tally
            /// leaves the stored string as it was.
            /// </summary>
            private bool m_bKnownTypesUpdated;

            public int TotalItems { get; internal set; }

            public bool HasLod1 { get; internal set; }

            public bool HasLod2 { get; internal set; }

            public bool HasLod3 { get; internal set; }

            public bool HasLod4 { get; internal set; }

            public bool HasUnspecifiedLod { get; internal set; }

            /// <summary>
            /// Private. It is copied from the source set and read only in SetBuildingSetValues.
            /// </summary>
            private int SRID { get; set; }

            public InventorySetInfo(InventorySetCommon set)
            {
                // With a null set, all counters stay zero, the tally stays empty and both corner
                // fields stay null.
                if (set != null)
                {
                    if (set.BoundingBox != null)
                    {
                        // An existing box is split into its two corner vertices, which later
                        // Update calls widen in place.
                        Tools.Geomtry.GetBoundingBox(set.BoundingBox, out m_SetMin, out m_SetMax);
                    }
                    else
                    {
                        // Without a box, the minimum corner starts from CreateMax and the maximum
                        // corner from CreateMin, so the corners begin reversed until reference
                        // points are added.
                        m_SetMin = GeoVector3.CreateMax();
                        m_SetMax = GeoVector3.CreateMin();
                    }

                    SRID = set.SRID;
                    TotalItems = set.TotalItems;

                    HasLod1 = set.HasLod1;
                    HasLod2 = set.HasLod2;
                    HasLod3 = set.HasLod3;
                    HasLod4 = set.HasLod4;
                    HasUnspecifiedLod = set.HasUnspecifiedLod;

                    if (set.LinkIDs != null)
                    {
                        // LinkIDs alternates id and count; for example, "a|2|c|1" gives a→2 and
                        // c→1. The loop condition i + 1 < items.Length drops a final item that has
                        // no partner. A non-numeric count makes Int32.Parse throw FormatException,
                        // and a repeated id makes Dictionary.Add throw ArgumentException.
                        string[] items = set.LinkIDs.Split('|');

                        for (int i = 0; i + 1 < items.Length; i += 2)
                        {
                            string pkId = items[i];
                            int count = Int32.Parse(items[i + 1]);

                            m_dicKnownTypes.Add(pkId, count);
                        }
                    }
                }
            }

            public void RemoveItem(ImplicitGeometry b)
            {
                // The counter falls with no floor. The LOD flags and the box are not touched here,
                // so within one pass they can only grow.
                --TotalItems;

                int count;
                // For an unknown overlay id, TryGetValue yields 0, and the debugger breaks only if
                // one is attached. The entry is then stored as -1; SetBuildingSetValues skips
                // entries at zero or below.
                if (!m_dicKnownTypes.TryGetValue(b.Overlay.pkId, out count) &&
                    System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();

                m_dicKnownTypes[b.Overlay.pkId] = --count;
                m_bKnownTypesUpdated = true;
            }

            public void Update(ImplicitGeometry b)
            {
                ++TotalItems;

                int count;
                // Both branches mark the tally as changed. A new overlay id starts at 1 and a
                // known one is incremented.
                if (!m_dicKnownTypes.TryGetValue(b.Overlay.pkId, out count))
                {
                    m_dicKnownTypes.Add(b.Overlay.pkId, 1);
                    m_bKnownTypesUpdated = true;
                }
                else
                {
                    m_dicKnownTypes[b.Overlay.pkId] = ++count;
                    m_bKnownTypesUpdated = true;
                }

                // Lod values 1 to 4 set the matching flag, and any other value, such as 0, sets
                // HasUnspecifiedLod. Flags are only ever set to true here.
                switch (b.Lod)
                {
                    case 1: HasLod1 = true; break;
                    case 2: HasLod2 = true; break;
                    case 3: HasLod3 = true; break;
                    case 4: HasLod4 = true; break;
                    default: HasUnspecifiedLod = true; break;
                }

                // An item without a reference point changes the counts and flags but not the box.
                // The |= keeps m_bSetBBUpdated true once any vertex has reported a change.
                if (b.ReferencePoint != null)
                {
                    foreach (GeoAPI.Geometries.ICoordinate vertex in b.ReferencePoint.Coordinates)
                    {
                        m_bSetBBUpdated |= MelnoNo.Shared.Tools.UpdateBoundinBoxSize(m_SetMin, m_SetMax, vertex.X, vertex.Y, vertex.Z);
                    }
                }
            }

            public void SetBuildingSetValues(InventorySetCommon set)
            {
                if (m_bSetBBUpdated)
                {
                    // Builds a box polygon from the two accumulated corners and replaces the set's
                    // box with it.
                    IGeometry bb = Tools.Geomtry.GetPolygon3D(m_SetMin, m_SetMax);
                    set.BoundingBox = bb;
                }

                if (m_bKnownTypesUpdated)
                {
                    // Serialises the tally back into the id|count form read by the constructor and
                    // by GetLinkIDs. Entries at zero or below are dropped and not counted; for
                    // example, {a:2, c:1} gives "a|2|c|1" and LinkIDsCount 2.
                    var sb = new StringBuilder();
                    int itemNo = 0, ignored = 0;

                    foreach (var type in m_dicKnownTypes)
                    {
                        var type_pkId = type.Key;
                        var count = type.Value;
                        if (count <= 0)
                        {
                            ++ignored;
                            continue;
                        }
                        sb.Append(type_pkId).Append('|').Append(count);
                        if (++itemNo < m_dicKnownTypes.Count) //avoid trailing pipe
                            sb.Append('|'); //item separator
                    }
                    set.LinkIDs = sb.ToString();
                    set.LinkIDsCount = m_dicKnownTypes.Count - ignored;
                }

                // The set's SRID is filled in only while it is still SRID_INVALID and this object
                // holds a valid one. A valid SRID already on the set is never overwritten.
                if ((set.SRID == SRID_INVALID) && (SRID != SRID_INVALID))
                    set.SRID = SRID;

                // Counts and LOD flags are written back unconditionally, replacing whatever the
                // set held.
                set.TotalItems = TotalItems;
                set.HasLod1 = HasLod1;
                set.HasLod2 = HasLod2;
                set.HasLod3 = HasLod3;
                set.HasLod4 = HasLod4;
                set.HasUnspecifiedLod = HasUnspecifiedLod;
            }
        }

        #region public properties

        public virtual int TotalItems { get; set; }

        /// <summary>
        /// The raw encoded tally. It is protected, so outside code reads it through GetLinkIDs and
        /// LinkIDsCount.
        /// </summary>
        protected virtual string LinkIDs { get; set; }

        /// <summary>
        /// Number of tally entries with a positive count, as written by SetBuildingSetValues or
        /// copied by Update.
        /// </summary>
        public virtual int LinkIDsCount { get; protected set; }

        /// <summary>
        /// True, if the set contains LOD 1, otherwise false
        /// </summary>
        public virtual bool HasLod1 { get; set; }

        /// <summary>
        /// True, if the set contains LOD 2, otherwise false
        /// </summary>
        public virtual bool HasLod2 { get; set; }

        /// <summary>
        /// True, if the set contains LOD 3, otherwise false
        /// </summary>
        public virtual bool HasLod3 { get; set; }

        /// <summary>
        /// True, if the set contains LOD 4, otherwise false
        /// </summary>
        public virtual bool HasLod4 { get; set; }
        
        /// <summary>
        /// True, if the set contains unspecified LOD. This has to be exclusively set of the inventory uses MelnoNo 0.4.0 or older, 
        /// otherwise false
        /// </summary>
        public virtual bool HasUnspecifiedLod { get; set; }

        /// <summary>
        /// The bounding box of the set (not yet in use)
        /// </summary>
        public override IGeometry BoundingBox { get; set; }

        /// <summary>
        /// The Spacial Reference Identifier
        /// </summary>
        public override int SRID { get; set; }
        #endregion

        public virtual MelnoNo.Shared.Common_Classes.Pair<string, int>[] GetLinkIDs()
        {
            if (LinkIDs != null)
            {
                string[] items = LinkIDs.Split('|');
                // The array is sized items.Length / 2, so the four items of "a|2|c|1" give two
                // pairs. The method returns null, not an empty array, when LinkIDs is null.
                var result = new MelnoNo.Shared.Common_Classes.Pair<string, int>[items.Length / 2];

                int itemNo = 0;
                for (int i = 0; i + 1 < items.Length; i += 2)
                {
                    string name = items[i];
                    int count = Int32.Parse(items[i + 1]);

                    result[itemNo++] = new MelnoNo.Shared.Common_Classes.Pair<string, int>(name, count);
                }
                return result;
            }
            return null;
        }

        public override string GetDescriptionString()
        {
            var sb = new StringBuilder();
            sb.Append("pkId: ").Append(pkId).Append(" (").Append(Status).Append(")").Append(Environment.NewLine);
            sb.AppendLine();


            sb.Append("TotalItems: ").Append(TotalItems).Append(Environment.NewLine);
            sb.Append("HasLod1: ").Append(HasLod1).Append(Environment.NewLine);
            sb.Append("HasLod2: ").Append(HasLod2).Append(Environment.NewLine);
            sb.Append("HasLod3: ").Append(HasLod3).Append(Environment.NewLine);
            sb.Append("HasLod4: ").Append(HasLod4).Append(Environment.NewLine);
            sb.Append("HasUnspecifiedLod: ").Append(HasUnspecifiedLod).Append(Environment.NewLine);

            sb.Append("BoundingBox: ").Append(BoundingBox != null ? BoundingBox.ToString() : "empty").Append(
                Environment.NewLine);
            sb.Append("SRID: ").Append(SRID).Append(Environment.NewLine);
            sb.Append(Environment.NewLine);

            sb.Append("LinkIDs: ").Append(LinkIDsCount).Append(Environment.NewLine);

            // Guarded by LinkIDsCount because GetLinkIDs returns null when LinkIDs is null. Update
            // and SetBuildingSetValues set the two together.
            if (LinkIDsCount > 0)
            {
                foreach (var type in GetLinkIDs())
                {
                    sb.Append("\t").Append(type.value1).Append("\t(").Append(type.value2).Append(" items)");
                    sb.Append(Environment.NewLine);
                }
            }

            return sb.ToString();
        }
        /// <summary>
        /// Returns Name, which is null for a set built with the parameterless constructor until a
        /// name is assigned.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        public override AbstractSet CloneForSerialisation()
        {
            // The copy is made through the copy constructor, so it shares the BoundingBox
            // reference with this set.
            InventorySetCommon setDest = new InventorySetCommon(this);

            return setDest;
        }
    }
}
