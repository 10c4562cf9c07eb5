/*
 * Combines a block index, which is handed to the non-generic base, with a local index of type T,
 * and compares the pair by value. The local index is either passed in or parsed from text, where T
 * is created through reflection from two short values. ToString writes both parts as four numbers
 * joined by underscores, and the parsing constructor reads that form back. Equality, hashing and
 * the operators all require the exact same runtime type.
 */
using System;

namespace Shared.CCF3
{
    public abstract class BlockRasterIdx<T> : BlockRasterIdx where T : LocalIdxBase<T>
    {
        private readonly T m_local;

        public static bool operator ==(BlockRasterIdx<T> c1, BlockRasterIdx<T> c2)
        {
            if (ReferenceEquals(c1, null) || ReferenceEquals(c2, null))
                return ReferenceEquals(c1, null) && ReferenceEquals(c2, null);
            return c1.Equals(c2);
        }
        public static bool operator !=(BlockRasterIdx<T> c1, BlockRasterIdx<T> c2) { return !(c1 == c2); }

        protected BlockRasterIdx(BlockIdx idx, T local) : base(idx)
        {
            this.m_local = local;
        }

        /// <summary>
        /// The text gives only the local part, and the block always comes from idx. For example,
        /// "3_4_10_20" and "10_20" both give local (10, 20), while any other number of parts
        /// throws. T needs a constructor that accepts two shorts.
        /// </summary>
        protected BlockRasterIdx(BlockIdx idx, string parse) : base(idx)
        {
            var split = parse.Split('_');
            switch (split.Length)
            {
                case 4:
                    m_local = (T)Activator.CreateInstance(typeof(T), short.Parse(split[2]), short.Parse(split[3]));
                    break;
                case 2:
                    m_local = (T)Activator.CreateInstance(typeof(T), short.Parse(split[0]), short.Parse(split[1]));
                    break;
                default:
                    throw new Exception("Could not parse Index from " + parse);
            }
        }

        public T LocalIdx { get { return m_local; } }

        public int X { get { return m_local.X; } }
        public int Y { get { return m_local.Y; } }

        public override string ToString()
        {
            return block.X + "_" + block.Y + "_" + m_local.X + "_" + m_local.Y;
        }

        public bool Equals(BlockRasterIdx<T> other)
        {
            if (other.GetType() != GetType())
                return false;
            return this.block.Equals(other.block) && this.m_local.Equals(other.m_local);
        }

        public override bool Equals(object obj)
        {
            if (obj.GetType() != GetType())
                return false;
            
            var temp = obj as BlockRasterIdx<T>;
            if (temp != null)
                return Equals(temp);
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                // Mixes the block and local hashes, then adds the hash of the runtime type, so
                // equal coordinates in different subclasses usually hash differently.
                int hash = (block != null ? block.GetHashCode() : 0) * 397;
                hash = hash ^ (m_local != null ? m_local.GetHashCode() : 0);

                return GetType().GetHashCode() + hash;
            }
        }
    }
} // Shared.CCF3
