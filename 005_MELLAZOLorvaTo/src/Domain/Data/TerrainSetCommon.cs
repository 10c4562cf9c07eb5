using System;
using System.Text;

using MELLAZO.LorvaTo.Domain.Administration;
using MELLAZO.LorvaTo.Import.GeometryClasses;
using MelnoNo.Shared;
using MelnoNo.Shared.Common_Interfaces;

using GeoAPI.Geometries;

namespace MELLAZO.LorvaTo.Domain.Data
{
    /// <summary>
    /// Represents a TerrainSet in the MELLAZO service.
    /// </summary>
    [Serializable]
    public class TerrainSetCommon : AbstractSet
    {
        /// <summary>
        /// Default constructor for a TerrainSet. pkId is not assigned to the
        /// parent object, this is only done when the set is saved in the
        /// database.
        /// </summary>
        public TerrainSetCommon()
        {
            // The set type is fixed before anything else, so every constructor chained through
            // this one yields a terrain set with zero counts and no bounding box.
            Type = AbstractSet.SetType.TerrainSet;
            ResetEmptyValues();
        }

        /// <summary>
        /// Constructor for a TerrainSet. pkId is not assigned to the parent
        /// object, this is only done when the set is saved in the
        /// database.
        /// </summary>
        public TerrainSetCommon(string strName) : this()
        {
            Name = strName;
        }

        /// <summary>
        /// Copies every persisted value, including pkId, so the copy and the source refer to the
        /// same stored set.
        /// </summary>
        public TerrainSetCommon(TerrainSetCommon set) : this()
        {
            Update(set);
        }

        /// <summary>
        /// Throws for any set that is not a TerrainSetCommon. BoundingBox is copied by reference,
        /// so both sets share one geometry instance afterwards.
        /// </summary>
        public override void Update(AbstractSet terrainSetCommon)
        {
            if (!(terrainSetCommon is TerrainSetCommon))
            {
                throw new Exception("Set must be a TerrainSetCommon");
            }

            var set = (TerrainSetCommon)terrainSetCommon;
            pkId = set.pkId;
            Type = set.Type;
            Name = set.Name;
            Status = set.Status;
            TotalTriangles = set.TotalTriangles;
            TotalPoints = set.TotalPoints;
            SquareMeters = set.SquareMeters;
            BoundingBox = set.BoundingBox;
            SRID = set.SRID;
        }

        /// <summary>
        /// Only the computed values are cleared. Name, Status, SRID and pkId keep their values.
        /// </summary>
        public override void ResetEmptyValues()
        {
            TotalTriangles = 0;
            TotalPoints = 0;
            SquareMeters = 0;
            BoundingBox = null;
        }

        /// <summary>
        /// Gets/Sets the total triangles in this TerrainSet.
        /// </summary>
        public virtual int TotalTriangles { get; set; }

        /// <summary>
        /// Gets/Sets the total points in this TerrainSet.
        /// </summary>
        public virtual int TotalPoints { get; set; }

        /// <summary>
        /// Gets/Sets the total square meters covered by this TerrainSet.
        /// </summary>
        public virtual int SquareMeters { get; set; }

        /// <summary>
        /// Gets/Sets the boundingbox for this terrain set. This is calclulated
        /// from the latitude and longitude coordinates when read from file.
        /// </summary>
        public override IGeometry BoundingBox { get; set; }

        /// <summary>
        /// Gets/Sets the spatial reference id of this terrain set.
        /// </summary>
        public override int SRID { get; set; }

        public override string GetDescriptionString()
        {
            var strb = new StringBuilder();
            strb.Append("pkId: ").Append(pkId).Append(" (").Append(Status).Append(")")
                .Append(Environment.NewLine);
            strb.AppendLine();

            strb.Append("TotalTriangles: ").Append(TotalTriangles)
                .Append(Environment.NewLine);

            strb.Append("TotalPoints: ").Append(TotalPoints)
                .Append(Environment.NewLine);

            strb.Append("SquareMeters: ").Append(SquareMeters)
                .Append(Environment.NewLine);

            strb.Append("BoundingBox: ")
                .Append(BoundingBox != null ? BoundingBox.ToString() : "empty")
                .Append(Environment.NewLine);

            // The extents are printed only when a box exists. Each value is the width max minus
            // min on that axis, e.g. 10..35 gives 25.
            if (BoundingBox != null)
            {
                IVertex min, max;
                Tools.Geomtry.GetBoundingBox(BoundingBox, out min, out max);
                strb.Append("\tX: ").Append(max.X - min.X).Append(Environment.NewLine)
                    .Append("\tY: ").Append(max.Y - min.Y).Append(Environment.NewLine)
                    .Append("\tZ: ").Append(max.Z - min.Z).Append(Environment.NewLine);
            }

            strb.Append("SRID: ").Append(SRID).Append(Environment.NewLine);

            return strb.ToString();
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Goes through the copy constructor, so the clone keeps pkId and shares the BoundingBox
        /// instance.
        /// </summary>
        public override AbstractSet CloneForSerialisation()
        {
            var cpy = new TerrainSetCommon(this);
            return cpy;
        }

        /// <summary>
        /// Accumulates the counts, area and bounding box of one import run. UpdateSetValues then
        /// adds them onto a set.
        /// </summary>
        public class TerrainSetInfo
        {
            /// <summary>
            /// Area is summed as decimal so that fractional triangle areas add up before the result
            /// is truncated to int. For example, 12.9 gives 12.
            /// </summary>
            private decimal m_dSquareMeters = 0;

            private bool m_bSetBBUpdated = false;
            private IVertex m_SetMin = null;
            private IVertex m_SetMax = null;

            #region Properties
            public int TotalPoints { get; private set; }
            public int TotalTriangles { get; private set; }
            public int SquareMeters
            {
                get { return (int)m_dSquareMeters; }
            }
            #endregion

            /// <summary>
            /// A set with a box starts from that box, so the box written back also covers the old
            /// extent. A set without a box starts inverted (min at maximum, max at minimum), so the
            /// first point sets both corners.
            /// </summary>
            public TerrainSetInfo(TerrainSetCommon set)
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
            } // constructor

            #region Import values

            public void Update(Triangle t)
            {
                TotalTriangles++;
                // Area uses the 2D cross product in XY and ignores Z. For (0,0), (4,0), (0,3):
                // pp=(4,0), pq=(0,3), 4*3-0*0=12, halved 6. Abs makes winding order irrelevant.
                IVertex pp = new GeoVector3(t[1].X - t[0].X, t[1].Y - t[0].Y, 0);
                IVertex pq = new GeoVector3(t[2].X - t[0].X, t[2].Y - t[0].Y, 0);
                decimal cpa = (pp.X * pq.Y - pq.X * pp.Y) / 2;
                m_dSquareMeters += Math.Abs(cpa);
            }

            public void Update(GeomTinPoint p)
            {
                // The flag is OR-ed, so it stays true once any point has enlarged the box.
                m_bSetBBUpdated |= MelnoNo.Shared.Tools.UpdateBoundinBoxSize(m_SetMin, m_SetMax,
                    p.Position.X, p.Position.Y, p.Position.Z);
                TotalPoints++;
            }

            /// <summary>
            /// The box is written only if a point changed it. The counts are added to the set's
            /// existing totals, so calling this twice with the same info counts the import twice.
            /// </summary>
            public void UpdateSetValues(NHibernate.ISession session, TerrainSetCommon set)
            {
                if (m_bSetBBUpdated)
                {
                    IGeometry bb = Tools.Geomtry.GetPolygon3D(m_SetMin, m_SetMax);
                    set.BoundingBox = bb;
                }
                set.TotalTriangles += TotalTriangles;
                set.TotalPoints += TotalPoints;
                // The truncated area is added, so fractions are dropped once per call, not once
                // per triangle.
                set.SquareMeters += SquareMeters;
            } // UpdateValues

            #endregion

        } // class TerrainSetInfo
    }
}
