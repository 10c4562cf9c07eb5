/*
 * Gives the placement transforms of a prototype as jagged double matrices, an identity and a
 * default one, whether a default exists, an offset vector, and its extent.
 */
namespace MELLAZO.LorvaTo.Domain.Data
{
    public interface IPrototypeTransformation
    {
        double[][] GetIdentityTransformation();
        double[][] GetDefaultTransformation();
        bool HasDefaultTransformation();
        MelnoNo.Shared.Common_Interfaces.IVector3double OffsetTransformation();

        double DimensionX { get; }
        double DimensionY { get; }
        double DimensionZ { get; }

        double LowerFrontLeftX { get; }
        double LowerFrontLeftY { get; }
        double LowerFrontLeftZ { get; }
    }
}
