/*
 * Per-block flags, one bit each, combined with OR; 0x06 means both geometry tiles and geometry
 * segments.
 */
namespace Shared.CCF3
{

    [System.Flags]
    public enum BlockBitMask
    {
        Has32BitIndices = 0x01,
        HasGeometryTiles = 0x02,
        HasGeometrySegments = 0x04,
        HasOverlapsOtherBlock = 0x08,
        HasGhostSegments = 0x10,
        HasImaginarySegments = 0x20,
    };
}
