using Shared.Classes.Tools;
using System;

namespace Shared.CCF3
{
    public partial class ObjectType : Enum<ObjectTypeBits>
    {
        /// <summary>
        /// Holds every sub-level flag of every category, without any bit that belongs only to
        /// Building, Terrain, Vegetation, Water, Transportation or CityFurniture and to none of
        /// their sub-flags.
        /// </summary>
        static readonly int SubLevelBits;

        /// <summary>
        /// Each category adds its sub-flags first and then clears those bits of its category flag
        /// that no sub-flag holds. The clear must come after the additions, since a sub-flag shares
        /// bits with its category flag.
        /// </summary>
        static ObjectType()
        {
            SubLevelBits |= System.Convert.ToInt32(ObjectTypeBits.Building_GroundSurface);
            SubLevelBits |= System.Convert.ToInt32(ObjectTypeBits.Building_WallSurface);
            SubLevelBits |= System.Convert.ToInt32(ObjectTypeBits.Building_RoofSurface);
            SubLevelBits |= System.Convert.ToInt32(ObjectTypeBits.Building_Lod_1);
            SubLevelBits |= System.Convert.ToInt32(ObjectTypeBits.Building_Lod_2);
            SubLevelBits |= System.Convert.ToInt32(ObjectTypeBits.Building_Lod_3);
            SubLevelBits |= System.Convert.ToInt32(ObjectTypeBits.Building_Lod_4);
            SubLevelBits &= ~(System.Convert.ToInt32(ObjectTypeBits.Building) & ~SubLevelBits);

            SubLevelBits |= System.Convert.ToInt32(ObjectTypeBits.Terrain_Regular);
            SubLevelBits |= System.Convert.ToInt32(ObjectTypeBits.Terrain_Irregular);
            SubLevelBits &= ~(System.Convert.ToInt32(ObjectTypeBits.Terrain) & ~SubLevelBits);

            SubLevelBits |= System.Convert.ToInt32(ObjectTypeBits.Vegetation_DeciduousTree);
            SubLevelBits |= System.Convert.ToInt32(ObjectTypeBits.Vegetation_ConiferTree);
            SubLevelBits |= System.Convert.ToInt32(ObjectTypeBits.Vegetation_Bush);
            SubLevelBits |= System.Convert.ToInt32(ObjectTypeBits.Vegetation_Area);
            SubLevelBits &= ~(System.Convert.ToInt32(ObjectTypeBits.Vegetation) & ~SubLevelBits);

            SubLevelBits |= System.Convert.ToInt32(ObjectTypeBits.Water_River);
            SubLevelBits |= System.Convert.ToInt32(ObjectTypeBits.Vegetation_Area);
            SubLevelBits |= System.Convert.ToInt32(ObjectTypeBits.Water_Lake);
            SubLevelBits |= System.Convert.ToInt32(ObjectTypeBits.Water_Sea);
            SubLevelBits &= ~(System.Convert.ToInt32(ObjectTypeBits.Water) & ~SubLevelBits);

            SubLevelBits |= System.Convert.ToInt32(ObjectTypeBits.Transportation_Road);
            SubLevelBits |= System.Convert.ToInt32(ObjectTypeBits.Transportation_Pedestrian);
            SubLevelBits |= System.Convert.ToInt32(ObjectTypeBits.Transportation_Tunnel);
            SubLevelBits |= System.Convert.ToInt32(ObjectTypeBits.Transportation_Bridge);
            SubLevelBits |= System.Convert.ToInt32(ObjectTypeBits.Transportation_Railroad);
            SubLevelBits &= ~(System.Convert.ToInt32(ObjectTypeBits.Transportation) & ~SubLevelBits);

            SubLevelBits |= System.Convert.ToInt32(ObjectTypeBits.CityFurniture_StreetLight);
            SubLevelBits |= System.Convert.ToInt32(ObjectTypeBits.CityFurniture_Bench);
            SubLevelBits &= ~(System.Convert.ToInt32(ObjectTypeBits.CityFurniture) & ~SubLevelBits);
        }

        /// <summary>
        /// True only when no bit is set at all, including the interpretation flags.
        /// </summary>
        public bool IsNothing
        {
            get { return bitmsk == 0; }
        }

        public bool IsEverything
        {
            // Requires an exact match with EVERYTHING; a value that holds only some of those flags
            // is not everything.
            get { return E == ObjectTypeBits.EVERYTHING; }
        }

        public bool IsStringIndex
        {
            get { return IsTypeSet(ObjectTypeBits.INTERPRET_STRINGINDEX); }
        }

        public bool IsNumber
        {
            get { return IsTypeSet(ObjectTypeBits.INTERPRET_NUMBER); }
        }

        /// <summary>
        /// A value is typed only when neither interpretation flag is set. Only then are its bits
        /// read as category and sub-level flags.
        /// </summary>
        public bool IsTyped
        {
            get { return !IsNumber && !IsStringIndex; }
        }

        /// <summary>
        /// Bits 12 to 23 hold the group index, in the range 0 to 4095. For example, low 24 bits of
        /// 0x003005 give group 3.
        /// </summary>
        public int GroupStringIndex
        {
            get
            {
                return (bitmsk >> 12) & 4095;   //shift LSB to index 0 of 28 bit ObjectTypeBits and remove index 28, 29, 30 and 31 bits!
            }
        }

        /// <summary>
        /// Bits 0 to 11 hold the sub-group index. With the same 0x003005 this gives 5.
        /// </summary>
        public int SubGroupStringIndex
        {
            get
            {
                return (bitmsk) & 4095;         //remove index 28, 29, 30 and 31 bits!
            }
        }

        public ObjectType()
        {
        }

        public ObjectType(ObjectTypeBits objectTypeBits)
            : base(objectTypeBits)
        {
        }

        public ObjectType(ObjectType objectType)
            : base(objectType)
        {
        }

        public ObjectType(int iPrimitiveType)
            : base(iPrimitiveType)
        {
        }

        /// <summary>
        /// With bSetEverySignificantBit every type flag is set (EVERYTHING), else none.
        /// </summary>
        public ObjectType(bool bSetEverySignificantBit)
        {
            if (bSetEverySignificantBit)
                Add(ObjectTypeBits.EVERYTHING);
        }
    }
}
