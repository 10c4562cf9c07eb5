/*
 * Keeps a combination of flags of enum T as the int bits of its underlying value, so flags can be
 * added, tested, compared and converted as numbers. Constructors take a T, an int or another
 * instance. Add ORs more bits in, IsTypeSet tests them, and E and ToString turn the bits back into
 * T. Equality and the hash code depend only on the bits, and the IConvertible part hands the bits
 * to Convert and similar callers.
 */
using System;

namespace Shared.Classes.Tools
{
    /// <summary>
    /// A set of flags of the enum T kept as its int bits (bitmsk); Convert.ToInt32 on it gives them.
    /// </summary>
    [Serializable]
    public class Enum<T> : IConvertible where T : struct, IConvertible
    {
        /// <summary>
        /// The flags as bits; it stays 0, meaning no flag set, when the parameterless constructor
        /// is used.
        /// </summary>
        protected int bitmsk;

        public Enum()
        {
        }

        public Enum(T bits)
        {
            // Enum's IConvertible.ToInt32 gives the underlying value; a value outside the int
            // range throws OverflowException.
            bitmsk = bits.ToInt32(null);
        }

        public Enum(Enum<T> copy)
        {
            bitmsk = copy.bitmsk;
        }

        /// <summary>
        /// Takes the bits as they are, with no check that they name values of T.
        /// </summary>
        public Enum(int bits)
        {
            bitmsk = bits;
        }

        public T E
        {
            // Enum.ToObject also accepts bits that match no named value; it throws
            // ArgumentException if T is not an enum type.
            get { return (T)System.Enum.ToObject(typeof(T), bitmsk); }
        }

        public bool IsTypeSet(T bits)
        {
            int b = bits.ToInt32(null);
            // Every bit of the argument must be set, not just one. With bitmsk 5 (0101), bits 4
            // gives true and bits 6 (0110) gives false; a zero argument always gives true.
            return (bitmsk & b) == b;
        }

        public void Add(T bits)
        {
            bitmsk |= bits.ToInt32(null);
        }

        public override bool Equals(object obj)
        {
            Enum<T> other = obj as Enum<T>;
            // An instance of another closed type, such as Enum of a different enum, fails the cast
            // and is never equal, even with the same bits.
            return other != null && other.bitmsk == bitmsk;
        }

        public override int GetHashCode()
        {
            return bitmsk;
        }

        public override string ToString()
        {
            return E.ToString();
        }

        #region IConvertible: the bits as a number
        public TypeCode GetTypeCode() { return TypeCode.Int32; }
        public int ToInt32(IFormatProvider provider) { return bitmsk; }
        public bool ToBoolean(IFormatProvider provider) { return bitmsk != 0; }
        public char ToChar(IFormatProvider provider) { return Convert.ToChar(bitmsk); }
        /// <summary>
        /// Convert's narrowing conversions throw OverflowException when the bits do not fit, for
        /// example 300 in ToByte or a negative value in ToChar.
        /// </summary>
        public sbyte ToSByte(IFormatProvider provider) { return Convert.ToSByte(bitmsk); }
        public byte ToByte(IFormatProvider provider) { return Convert.ToByte(bitmsk); }
        public short ToInt16(IFormatProvider provider) { return Convert.ToInt16(bitmsk); }
        public ushort ToUInt16(IFormatProvider provider) { return Convert.ToUInt16(bitmsk); }
        public uint ToUInt32(IFormatProvider provider) { return unchecked((uint)bitmsk); }
        public long ToInt64(IFormatProvider provider) { return bitmsk; }
        public ulong ToUInt64(IFormatProvider provider) { return unchecked((uint)bitmsk); }
        public float ToSingle(IFormatProvider provider) { return bitmsk; }
        public double ToDouble(IFormatProvider provider) { return bitmsk; }
        public decimal ToDecimal(IFormatProvider provider) { return bitmsk; }
        public DateTime ToDateTime(IFormatProvider provider) { throw new InvalidCastException(); }
        public string ToString(IFormatProvider provider) { return ToString(); }
        /// <summary>
        /// Any other target type goes through Convert.ChangeType on the int bits.
        /// </summary>
        public object ToType(Type conversionType, IFormatProvider provider) { return Convert.ChangeType(bitmsk, conversionType, provider); }
        #endregion
    }
}
