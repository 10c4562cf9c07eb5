/*
 * Combinable import options stored as bit flags. The values are 2, 4, 8 and 16, so bit value 1 is
 * unused and None is 0.
 */
using System;

namespace MELLAZO.LorvaTo.Domain.Import
{
    [Flags]
    public enum MelnoNoMakeExplicitImplicitModes
    {
        None = 0,
        MakeVegetationObjectImplicit = 1 << 1,
        MakeCityFurnitureImplicit = 1 << 2,
        MakeImplicitGeometryExplicit = 1 << 3,
        StrictlyPolygonSet = 1 << 4
    }
}
