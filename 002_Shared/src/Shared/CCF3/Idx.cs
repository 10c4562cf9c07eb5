/*
 * Defines two-dimensional index types whose coordinates and parsing are handled by the shared
 * IdxBase. CCM, block and in-block local indices use short coordinates, and global grid indices
 * use int. BlockRasterIdx holds the block that a tile or segment index belongs to, and the tile
 * and segment types are built from a block plus a local index. BlockIdx equality also accepts a
 * BlockRasterIdx by comparing against its block, and GlobalGridIdx adds a variant to equality and
 * hashing.
 */
namespace Shared.CCF3
{
    public class CCMIdx : IdxBase<short, CCMIdx>
    {
        public CCMIdx(short x, short y) : base(x, y)
        {
        }
    }


    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class BlockIdx : IdxBase<short, BlockIdx>, System.IEquatable<BlockRasterIdx>
    {
        private BlockIdx()
        {
        }

        public BlockIdx(BlockRasterIdx idx) :
            base(idx.Block.X, idx.Block.Y)
        {
        }

        public BlockIdx(string parse) : base(parse)
        {
        }

        public BlockIdx(short x, short y) : base(x, y)
        {
        }

        /// <summary>
        /// The int overload narrows with a plain cast, so callers must keep values within the short
        /// range.
        /// </summary>
        public BlockIdx(int x, int y) : base((short) x, (short) y)
        {
        }

        public bool Equals(BlockRasterIdx other)
        {
            // Compares against the other index's block, so its local position plays no part.
            return Equals(other.Block);
        }

        public override bool Equals(object obj)
        {
            BlockIdx block = obj as BlockIdx;
            // Casting to object makes the null test a reference comparison, so any == overload on
            // the index types is not involved.
            if ((object) block == null)
            {
                BlockRasterIdx local = obj as BlockRasterIdx;
                // Falls back to the base comparison when obj is neither a BlockIdx nor a
                // BlockRasterIdx.
                return local == null ? base.Equals(obj) : Equals(local);
            }
            return Equals(block);
        }

        public override int GetHashCode()
        {
            // Overridden alongside Equals; the hash comes from the base alone.
            return base.GetHashCode();
        }
    }

    public abstract class BlockRasterIdx
    {
        protected readonly BlockIdx block;

        protected BlockRasterIdx(BlockIdx block)
        {
            this.block = block;
        }

        public BlockIdx Block
        {
            get { return block; }
        }
    }

    public class BlockTileIdx : BlockRasterIdx<LocalTileIdx>
    {
        public BlockTileIdx(BlockIdx idx, LocalTileIdx local) : base(idx, local)
        {
        }

        public BlockTileIdx(BlockIdx idx, int x, int y) :
            this(idx, new LocalTileIdx((short) x, (short) y))
        {
        }

        /// <summary>
        /// Both coordinate overloads build the LocalTileIdx through its int constructor, so short
        /// arguments widen there and are narrowed back.
        /// </summary>
        public BlockTileIdx(BlockIdx idx, short x, short y) : this(idx, new LocalTileIdx(x, y))
        {
        }

        public BlockTileIdx(BlockIdx idx, string parse) : base(idx, parse)
        {
        }
    }

    public class BlockSegmentIdx : BlockRasterIdx<LocalSegmentIdx>
    {
        public BlockSegmentIdx(BlockIdx idx, LocalSegmentIdx local) : base(idx, local)
        {
        }

        public BlockSegmentIdx(BlockIdx idx, int x, int y) :
            this(idx, new LocalSegmentIdx((short) x, (short) y))
        {
        }

        public BlockSegmentIdx(BlockIdx idx, short x, short y) : this(idx, new LocalSegmentIdx(x, y))
        {
        }

        public BlockSegmentIdx(BlockIdx idx, string parse) : base(idx, parse)
        {
        }
    }

    /// <summary>
    /// THIS is the concrete subclass, which lets IdxBase work with the derived type; local indices
    /// use short coordinates, while GlobalIdxBase uses int.
    /// </summary>
    public abstract class LocalIdxBase<THIS> : IdxBase<short, THIS> where THIS : LocalIdxBase<THIS>
    {
        protected LocalIdxBase(short x, short y) : base(x, y)
        {
        }

        protected LocalIdxBase(string parse) : base(parse)
        {
        }
    }

    public class LocalSegmentIdx : LocalIdxBase<LocalSegmentIdx>
    {
        public LocalSegmentIdx(int x, int y) : base((short) x, (short) y)
        {
        }

        public LocalSegmentIdx(string parse) : base(parse)
        {
        }
    }

    public class LocalTileIdx : LocalIdxBase<LocalTileIdx>
    {
        public LocalTileIdx(int x, int y) : base((short) x, (short) y)
        {
        }

        public LocalTileIdx(string parse) : base(parse)
        {
        }
    }

    public abstract class GlobalIdxBase<THIS> : IdxBase<int, THIS> where THIS : GlobalIdxBase<THIS>
    {
        protected GlobalIdxBase(int x, int y) : base(x, y)
        {
        }

        protected GlobalIdxBase(string parse) : base(parse)
        {
        }
    }

    public class GlobalGridIdx : GlobalIdxBase<GlobalGridIdx>
    {
        /// <summary>
        /// -1 marks a grid index without a variant, and IsNoVariant compares against this value.
        /// </summary>
        public static int NoVariant = -1;

        public GlobalGridIdx(int x, int y, int iVariant) : base(x, y)
        {
            Variant = iVariant;
        }

        public int Variant { get; private set; }

        public bool IsNoVariant
        {
            get { return Variant == NoVariant; }
        }

        public override bool Equals(object obj)
        {
            // The base compares the coordinates, and Variant must also match, so (3,4) with
            // variant 0 differs from (3,4) with variant 1.
            return base.Equals(obj) && Variant == ((GlobalGridIdx) obj).Variant;
        }

        public override int GetHashCode()
        {
            int num = base.GetHashCode();
            // Mixes the variant into the base hash; Int32.GetHashCode returns the value itself, so
            // a base hash of 7 with Variant -1 gives 29*7-1 = 202.
            return 29 * num + Variant.GetHashCode();
        }
    }
}
