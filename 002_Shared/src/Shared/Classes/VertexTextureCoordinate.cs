/*
 * Stores a two-component float texture coordinate, with exact-value equality against both the
 * struct and its interface. Range helpers scan a list for the smallest and largest value of each
 * component. GetMixMaxOut seeds the bounds and delegates to GetMixMax, which only widens the
 * bounds it receives.
 */
namespace MelnoNo.Shared
{
    using MelnoNo.Shared.Common_Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    [Serializable]
    public struct VertexTextureCoordinate : IVertexTextureCoordinate
    {
        private float m_t1;
        private float m_t2;
        public VertexTextureCoordinate(float t1, float t2)
        {
            this.m_t1 = t1;
            this.m_t2 = t2;
        }

        public VertexTextureCoordinate(IVertexTextureCoordinate copy)
        {
            this.m_t1 = copy.t1;
            this.m_t2 = copy.t2;
        }

        public float t1
        {
            get
            {
                return this.m_t1;
            }
            set
            {
                this.m_t1 = value;
            }
        }

        public float t2
        {
            get
            {
                return this.m_t2;
            }
            set
            {
                this.m_t2 = value;
            }
        }

        public static void GetMixMaxOut(IList<IVertexTextureCoordinate> list, out float t1_min, out float t1_max, out float t2_min, out float t2_max)
        {
            // These seeds let the first element set every bound. For an empty list the seeds come
            // back unchanged, so the min exceeds the max.
            t2_min = t1_min = float.MaxValue;
            t2_max = t1_max = float.MinValue;
            GetMixMax(list, ref t1_min, ref t1_max, ref t2_min, ref t2_max);
        }

        /// <summary>
        /// The existing bounds are widened, not reset, so calling this repeatedly accumulates over
        /// several lists. NaN components fail every comparison and are skipped.
        /// </summary>
        public static void GetMixMax(IList<IVertexTextureCoordinate> list, ref float t1_min, ref float t1_max, ref float t2_min, ref float t2_max)
        {
            foreach (IVertexTextureCoordinate tc in list)
            {
                if (tc.t1 < t1_min)
                {
                    t1_min = tc.t1;
                }
                if (tc.t2 < t2_min)
                {
                    t2_min = tc.t2;
                }
                if (tc.t1 > t1_max)
                {
                    t1_max = tc.t1;
                }
                if (tc.t2 > t2_max)
                {
                    t2_max = tc.t2;
                }
            }
        }

        public override string ToString()
        {
            return this.t1.ToString(CultureInfo.InvariantCulture) + " " + this.t2.ToString(CultureInfo.InvariantCulture);
        }

        public static bool operator ==(VertexTextureCoordinate te1, VertexTextureCoordinate te2)
        {
            return ((te1.t1 == te2.t1) && (te1.t2 == te2.t2));
        }

        public static bool operator ==(VertexTextureCoordinate te1, IVertexTextureCoordinate te2)
        {
            return ((te1.t1 == te2.t1) && (te1.t2 == te2.t2));
        }

        public static bool operator !=(VertexTextureCoordinate te1, VertexTextureCoordinate te2)
        {
            return !(te1 == te2);
        }

        /// <summary>
        /// This gives the same result as negating the interface == overload.
        /// </summary>
        public static bool operator !=(VertexTextureCoordinate te1, IVertexTextureCoordinate te2)
        {
            return ((te1.t1 != te2.t1) || !(te1.t2 == te2.t2));
        }

        public bool Equals(VertexTextureCoordinate other)
        {
            // The cast boxes the struct, so the comparison goes through the interface overload.
            return this.Equals((IVertexTextureCoordinate)other);
        }

        public bool Equals(IVertexTextureCoordinate other)
        {
            return ((other.t1 == this.t1) && (other.t2 == this.t2));
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // A boxed VertexTextureCoordinate also passes this check, so the branch below is only
            // reached for other types, where it returns false.
            if (obj is IVertexTextureCoordinate)
            {
                return this.Equals((IVertexTextureCoordinate)obj);
            }
            return ((obj is VertexTextureCoordinate) && this.Equals((VertexTextureCoordinate)obj));
        }

        public override int GetHashCode()
        {
            // Equal components give equal hashes. A NaN component never equals itself under these
            // comparisons, though.
            return this.t1.GetHashCode() * 0x17 + this.t2.GetHashCode();
        }
    }
}
