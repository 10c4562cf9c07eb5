/*
 * Holds the stored description of a terrain texture set on top of the shared AbstractSet fields:
 * orthophoto count, ground resolution, covered square meters, a bounding polygon and its SRID.
 * Update copies every field from another set, including pkId, and the copy constructors and
 * CloneForSerialisation build detached copies through it. The nested TerrainTextureSetInfo gathers
 * counts, areas and extents while textures are processed, then adds them to a set in one
 * UpdateSetValues call. TerrainTextureSet extends the common part with an owner and a history
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NHibernate;
using GeoAPI.Geometries;
using MELLAZO.LorvaTo.Domain.Administration;
using MelnoNo.Shared.Common_Interfaces;
using MelnoNo.Shared;

namespace MELLAZO.LorvaTo.Domain.Data
{
    [Serializable]
    public class TerrainTextureSetCommon : AbstractSet
    {
        public TerrainTextureSetCommon()
            : base()
        {
            Type = AbstractSet.SetType.TerrainTextureSet;

            // Runs after Type is set, so a new set starts with zero counts, no bounding box and a
            // NaN resolution.
            ResetEmptyValues();
        }

        public TerrainTextureSetCommon(string strName) : this()
        {
            Name = strName;
        }

        public TerrainTextureSetCommon(TerrainTextureSetCommon set)
            : this()
        {
            // Goes through Update, so the copy also takes the source's pkId and Type.
            Update(set);
        }

        #region Logic

        public override void Update(AbstractSet terrainTextureSetCommon)
        {
            // Any other AbstractSet subtype is rejected with an exception rather than partly
            // copied.
            if (!(terrainTextureSetCommon is TerrainTextureSetCommon))
            {
                throw new Exception("Set must be a TerrainTextureSetCommon");
            }

            TerrainTextureSetCommon t = (TerrainTextureSetCommon)terrainTextureSetCommon;
            // The identifier is copied too, so the target afterwards carries the same pkId as the
            // source.
            this.pkId = t.pkId;
            Type = t.Type;
            Name = t.Name;
            Status = t.Status;
            TotalOrthophotos = t.TotalOrthophotos;
            GeoResolution = t.GeoResolution;
            SquareMeters = t.SquareMeters;
            BoundingBox = t.BoundingBox;
            SRID = t.SRID;
        }

        public override void ResetEmptyValues()
        {
            TotalOrthophotos = 0;
            // NaN, not zero, marks a resolution that has not been set; zero counts and a null box
            // mark the other values as empty.
            GeoResolution = Single.NaN;
            SquareMeters = 0;
            BoundingBox = null;
        }

        public virtual int TotalOrthophotos { get; set; }
        public virtual float GeoResolution { get; set; }
        public virtual int SquareMeters { get; set; }

        public override string GetDescriptionString()
        {
            StringBuilder bld = new StringBuilder();
            bld.Append("pkId: ").Append(pkId).Append(" (").Append(Status.ToString()).Append(")").Append(Environment.NewLine);
            bld.AppendLine();
            bld.Append("TotalOrthophotos: ").Append(TotalOrthophotos).Append(Environment.NewLine);
            bld.Append("GeoResolution: ").Append(GeoResolution).Append(Environment.NewLine);
            bld.Append("SquareMeters: ").Append(SquareMeters).Append(Environment.NewLine);
            bld.Append("BoundingBox: ").Append(BoundingBox != null ? BoundingBox.ToString() : "empty").Append(Environment.NewLine);
            // Extents are printed only when a box exists; with min (10, 20, 0) and max (110, 70,
            // 5) taken from the box, the lines read X: 100, Y: 50, Z: 5.
            if (BoundingBox != null)
            {
                IVertex bbMin, bbMax;
                Tools.Geomtry.GetBoundingBox(BoundingBox, out bbMin, out bbMax);
                bld.Append("\tX: ").Append(bbMax.X - bbMin.X).Append(Environment.NewLine)
                    .Append("\tY: ").Append(bbMax.Y - bbMin.Y).Append(Environment.NewLine)
                    .Append("\tZ: ").Append(bbMax.Z - bbMin.Z).Append(Environment.NewLine);
            }
            bld.Append("SRID: ").Append(SRID).Append(Environment.NewLine);
            return bld.ToString();
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Accumulator used while the textures of one set are processed: each Update adds one
        /// texture and its area and widens the extent, and UpdateSetValues then writes the totals
        /// into a set once.
        /// </summary>
        public class TerrainTextureSetInfo
        {
            bool m_bSetBBUpdated;
            int m_TerrainTextureCount;

            IVertex m_SetMin;
            IVertex m_SetMax;

            int m_SquareMeters;

            /// <summary>
            /// Starts from the set's current box so new textures only widen it; without a box it
            /// starts from the extreme vertices that the first texture replaces. With a null set
            /// both extent vertices stay unassigned.
            /// </summary>
            public TerrainTextureSetInfo(TerrainTextureSetCommon set)
            {
                if (set != null)
                {
                    if (set.BoundingBox != null)
                    {
                        Tools.Geomtry.GetBoundingBox(set.BoundingBox, out m_SetMin, out m_SetMax);
                    }
                    else
                    {
                        m_SetMin = GeoVector3.CreateMax();
                        m_SetMax = GeoVector3.CreateMin();
                    }
                }
            }

            public int TerrainTextureCount
            {
                get
                {
                    return m_TerrainTextureCount;
                }
            }

            public void Update(TerrainTexture texture, IVertex min, IVertex max, int squareMeters)
            {
                m_TerrainTextureCount++;
                // Both corners go through the helper and the results are OR-ed, so the flag stays
                // true once any corner reported a change.
                m_bSetBBUpdated |= MelnoNo.Shared.Tools.UpdateBoundinBoxSize(m_SetMin, m_SetMax, min);
                m_bSetBBUpdated |= MelnoNo.Shared.Tools.UpdateBoundinBoxSize(m_SetMin, m_SetMax, max);

                m_SquareMeters += squareMeters;
            }

            public void UpdateSetValues(ISession session, TerrainTextureSetCommon set)
            {
                // The set's box is replaced only when some corner changed the extent, so a set
                // whose textures all lie inside its old box keeps its polygon.
                if (m_bSetBBUpdated)
                {
                    IGeometry bbpoly = Tools.Geomtry.GetPolygon2D(m_SetMin, m_SetMax);
                    set.BoundingBox = bbpoly;
                }
                // Totals are added, not assigned: a set with 5 orthophotos that gets 3 counted
                // here ends with 8, and a second call would add the 3 again.
                set.TotalOrthophotos += m_TerrainTextureCount;
                set.SquareMeters += m_SquareMeters;
            }
        }

        #endregion

        #region Getter Setter

        public override IGeometry BoundingBox { get; set; }

        public override int SRID { get; set; }

        public override AbstractSet CloneForSerialisation()
        {
            TerrainTextureSetCommon clone = new TerrainTextureSetCommon(this);

            return clone;
        }

        #endregion
    }

    /// <summary>
    /// TerrainTextureSet
    /// </summary>
    [Serializable]
    public class TerrainTextureSet : TerrainTextureSetCommon
    {
        public TerrainTextureSet() : base()
        {

            HistoryEntries = new List<SetHistoryEntry>();
        }

        public TerrainTextureSet(ModelOwner owner, string strName) : base(strName)
        {
            HistoryEntries = new List<SetHistoryEntry>();
            Owner = owner;
        }

        public TerrainTextureSet(ModelOwner owner, string strName, int iSrid)
            : this(owner, strName)
        {
            SRID = iSrid;
        }

        /// <summary>
        /// Chains to the parameterless constructor for a fresh history list, then copies; because
        /// the argument is a TerrainTextureSet, overload resolution picks
        /// Update(TerrainTextureSet), so the owner is copied as well.
        /// </summary>
        private TerrainTextureSet(TerrainTextureSet set)
            : this()
        {
            Update(set);
        }

        #region Logic

        /// <summary>
        /// This is an overload, not an override: a call through an AbstractSet or
        /// TerrainTextureSetCommon reference runs only the base Update and leaves Owner unchanged.
        /// </summary>
        public virtual void Update(TerrainTextureSet set)
        {
            base.Update(set);

            Owner = set.Owner;
        }

        #endregion

        #region Getter Setter
        public virtual ModelOwner Owner { get; protected set; }

        public virtual IList<SetHistoryEntry> HistoryEntries { get; protected set; }

        public override AbstractSet CloneForSerialisation()
        {
            TerrainTextureSet clone = new TerrainTextureSet(this);
            // The owner taken over by the copy is replaced by its own serialisation clone; the
            // clone's history list stays empty.
            clone.Owner = Owner == null ? null : Owner.CloneForSerialisation();

            return clone;
        }

        #endregion
    }
}
