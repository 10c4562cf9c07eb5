/*
 * Base for two-part grid indices whose X and Y have an IConvertible type, with value equality,
 * ordering and an "X_Y" text form. THIS is the concrete subclass, so Equals and CompareTo take the
 * exact derived type. Parsing reads each part as an int and then converts it to T with the
 * invariant culture. As a result, ToString output of whole-number coordinates parses back to the
 * same index, for example (3, 4) gives "3_4".
 */
using System;

namespace Shared.CCF3
{
    [Serializable]
    public abstract class IdxBase<T, THIS> : IComparable, IComparable<THIS>, IEquatable<THIS>
        where T : IConvertible
        where THIS : IdxBase<T, THIS>
    {
        public readonly T X;
        public readonly T Y;

        public static bool operator ==(IdxBase<T, THIS> c1, IdxBase<T, THIS> c2)
        {
            if (ReferenceEquals(c1, null) || ReferenceEquals(c2, null))
                return ReferenceEquals(c1, null) && ReferenceEquals(c2, null);
            return c1.Equals(c2);
        }
        public static bool operator !=(IdxBase<T, THIS> c1, IdxBase<T, THIS> c2)
        {
            return !(c1 == c2);
        }

        protected IdxBase(T x, T y)
        {
            this.X = x;
            this.Y = y;
        }

        protected IdxBase(string parse)
        {
            var split = parse.Split('_');
            // With exactly two parts, anything after a '.' in the second part is dropped, so
            // "12_34.tif" gives (12, 34). With three or more parts, the second part is parsed
            // whole and the rest is ignored, so "1_2_3" gives (1, 2). A string with a single part
            // throws.
            IConvertible temp = int.Parse(parse.Split('_')[0]);
            IConvertible temp2 = null;
            if (split.Length == 2)
                temp2 = int.Parse(parse.Split('_')[1].Split('.')[0]);
            else
                temp2 = int.Parse(parse.Split('_')[1]);

            X = (T)temp.ToType(typeof(T), System.Globalization.CultureInfo.InvariantCulture);
            Y = (T)temp2.ToType(typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }

        protected IdxBase() { }

        /// <summary>
        /// Any argument that is not a THIS, including null, makes this instance sort first with -1.
        /// </summary>
        public Int32 CompareTo(Object obj)
        {
            var temp = obj as THIS;
            if (temp == null)
                return -1;
            return CompareTo(temp);
        }

        public Int32 CompareTo(THIS other)
        {
            if (this.Equals(other))
                return 0;

            // Orders by X first, then by Y, reading both through Convert.ToInt32. If X and Y
            // convert to the same ints but Equals is false, the result is 1.
            var tx = Convert.ToInt32(X);
            var ox = Convert.ToInt32(other.X);
            if (tx < ox) return -1;
            if (tx > ox) return 1;

            var ty = Convert.ToInt32(Y);
            var oy = Convert.ToInt32(other.Y);
            if (ty < oy) return -1;

            return 1;
        }

        public bool Equals(THIS other)
        {
            if (!other.X.Equals(X))
                return false;
            if (!other.Y.Equals(Y))
                return false;
            return true;
        }

        public override bool Equals(Object obj)
        {
            var other = obj as THIS;
            if (other == null)
                return base.Equals(obj);
            return Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                // Seeded with the runtime type, so the same (1, 2) in two different subclasses
                // usually hashes differently.
                int hash = GetType().GetHashCode();
                hash = (hash * 23) + X.GetHashCode();
                hash = (hash * 23) + Y.GetHashCode();

                return hash;
            }
        }

        public override string ToString() { return X + "_" + Y; }
    }
} // Shared.CCF3
