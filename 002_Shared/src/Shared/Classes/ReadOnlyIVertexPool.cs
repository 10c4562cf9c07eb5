/*
 * Interns vertices by value: GetVertex copies the coordinates of the given vertex into an
 * immutable ReadOnlyVertex. It then returns the first stored instance with equal X, Y and Z, so
 * repeated coordinates share one object. Equality and hashing come from ReadOnlyVertex itself,
 * which compares against any IVertex. Its setters break into an attached debugger and then throw
 * NotSupportedException.
 */
namespace Shared.Classes
{
    using Shared.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;

    public class ReadOnlyIVertexPool
    {
        public ReadOnlyIVertexPool()
        {
        }

        /// <summary>
        /// Each call allocates a new snapshot, even when an existing instance is returned. Later
        /// changes to v never reach the pool.
        /// </summary>
        public IVertex GetVertex(IVertex v)
        {
            _counter++;
            ReadOnlyVertex newVertex = new ReadOnlyVertex(v);

            // The lookup uses ReadOnlyVertex.GetHashCode and Equals. Decimals such as 1.0 and 1.00
            // compare equal and hash alike, so they share the instance stored first.
            if (_dic.TryGetValue(newVertex, out ReadOnlyVertex oldVertext))
            {
                return oldVertext;
            }
            _dic[newVertex] = newVertex;

            return newVertex;
        }

        /// <summary>
        /// Each key is its own value, which lets the stored instance be fetched back by an equal
        /// probe.
        /// </summary>
        readonly Dictionary<IVertex, ReadOnlyVertex> _dic = new Dictionary<IVertex, ReadOnlyVertex>();
        /// <summary>
        /// Counts GetVertex calls, hits included.
        /// </summary>
        int _counter = 0;

        class ReadOnlyVertex : IVertex, IEquatable<IVertex>
        {
            public ReadOnlyVertex(IVertex v)
            {
                _x = v.X;
                _y = v.Y;
                _z = v.Z;
            }

            public override bool Equals(object obj)
            {
                // A null obj makes GetType throw NullReferenceException instead of returning
                // false.
                if (!typeof(IVertex).IsAssignableFrom(obj.GetType()))
                {
                    return false;
                }
                return Equals((IVertex)obj);
            }

            public override int GetHashCode()
            {
                // Combines the three coordinate hashes with a multiplier of 29, so equal
                // coordinates always produce equal hashes.
                int result = X.GetHashCode();
                result = 29 * result + Y.GetHashCode();
                result = 29 * result + Z.GetHashCode();

                return result;
            }

            /// <summary>
            /// The comparison is by value against any IVertex, so a mutable vertex with the same
            /// coordinates also counts as equal.
            /// </summary>
            public bool Equals(IVertex vertex)
            {
                if (X != vertex.X)
                {
                    return false;
                }
                if (Y != vertex.Y)
                {
                    return false;
                }
                if (Z != vertex.Z)
                {
                    return false;
                }

                return true;
            }

            decimal _x;
            decimal _y;
            decimal _z;

            /// <summary>
            /// Only Getter
            /// </summary>
            public decimal X
            {
                get
                {
                    return _x;
                }
                set
                {
                    // Breaks first when a debugger is attached, so the offending write is seen at
                    // its caller before the exception unwinds.
                    if (Debugger.IsAttached)
                    {
                        Debugger.Break();
                    }
                    throw new NotSupportedException();
                }
            }

            /// <summary>
            /// Only Getter
            /// </summary>
            public decimal Y
            {
                get
                {
                    return _y;
                }
                set
                {
                    if (Debugger.IsAttached)
                    {
                        Debugger.Break();
                    }
                    throw new NotSupportedException();
                }
            }

            /// <summary>
            /// Only Getter
            /// </summary>
            public decimal Z
            {
                get
                {
                    return _z;
                }
                set
                {
                    if (Debugger.IsAttached)
                    {
                        Debugger.Break();
                    }
                    throw new NotSupportedException();
                }
            }

            /// <summary>
            /// Applies the given numeric format to each coordinate in invariant culture, separated
            /// by single spaces.
            /// </summary>
            public string ToString(string format)
            {
                return X.ToString(format, CultureInfo.InvariantCulture) + " " +
                        Y.ToString(format, CultureInfo.InvariantCulture) + " " +
                        Z.ToString(format, CultureInfo.InvariantCulture);
            }
            public override string ToString()
            {
                return ToString(false);
            }
            /// <summary>
            /// Normalize drops trailing zeros, so 1.500 prints as 1.5. With bChangeXY the output
            /// order is X Z Y.
            /// </summary>
            public string ToString(bool bChangeXY)
            {
                if (!bChangeXY)
                    return X.Normalize().ToString(CultureInfo.InvariantCulture) + " " +
                            Y.Normalize().ToString(CultureInfo.InvariantCulture) + " " +
                            Z.Normalize().ToString(CultureInfo.InvariantCulture);
                else
                    return X.Normalize().ToString(CultureInfo.InvariantCulture) + " " +
                            Z.Normalize().ToString(CultureInfo.InvariantCulture) + " " +
                            Y.Normalize().ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
