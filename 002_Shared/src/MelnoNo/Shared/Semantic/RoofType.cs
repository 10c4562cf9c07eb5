/*
 * Roof shapes with explicit codes from 1000 to 1130 in steps of ten; UNKNOWN is 0, so an unset
 * RoofType reads as UNKNOWN.
 */
namespace MelnoNo.Shared.Semantic
{
    public enum RoofType
    {
        FLAT = 1000,
        MONOPITCH = 1010,
        SKIP_PENT = 1020,
        GABLED = 1030,
        HIPPED = 1040,
        HALF_HIPPED = 1050,
        MANSARD = 1060,
        PAVILION = 1070,
        CONE = 1080,
        COPULA = 1090,
        SHED = 1100,
        ARCH = 1110,
        PYRAMIDAL_BROAC = 1120,
        COMBINATION = 1130,
        UNKNOWN = 0
    }
}
