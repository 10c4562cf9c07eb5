/*
 * Tessellation winding rules whose values equal the GLU tessellator constants of the same names.
 */
namespace Shared.Classes
{
    public enum WindingRule
    {
        GLU_TESS_WINDING_ODD = 100130,
        GLU_TESS_WINDING_NONZERO = 100131,
        GLU_TESS_WINDING_POSITIVE = 100132,
        GLU_TESS_WINDING_NEGATIVE = 100133,
        GLU_TESS_WINDING_ABS_GEQ_TWO = 100134
    };
}
