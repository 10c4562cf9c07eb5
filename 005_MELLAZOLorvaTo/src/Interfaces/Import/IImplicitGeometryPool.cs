/*
 * Declares a pool of implicit geometry prototypes keyed by string identifier. Prototypes are added
 * from a raw group with a default transform. They can be looked up or tested by identifier, and
 * expanded into an explicit group by a transform matrix and reference point.
 */
namespace MELLAZO.LorvaTo.Interfaces.Import
{
    using MELLAZO.LorvaTo.Domain.Data;
    using MELLAZO.LorvaTo.Import.GeometryClasses;

    public interface IImplicitGeometryPool : IImplicitPrototypGetter
    {
        IPrototype AddImplicitGeometryPrototype(string identifier, string importDescription, IAbstractGeomGroup rawPrototype, double[][] defaultTransform, bool bDoTriangleOptimize);

        bool TryGetImplicitGeometryPrototype(string identifier, out IPrototype prototype);

        bool ContainsGeometryPrototype(string identifier);

        bool TransformImplicitGeometriesToExplicit { get; }

        GeomGroup TransformFromPrototype(IPrototype prototype, decimal[] transformationMatrix, MelnoNo.Shared.Common_Interfaces.IVertex referencePoint, string newId);
    }
}
