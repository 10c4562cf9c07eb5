/*
 * Implements the implicit geometry pool and the prototype getter as no-ops. Adding a prototype
 * stores nothing and returns null, every lookup reports it absent, library and transform requests
 * return null, and implicit geometries are never turned into explicit ones. Callers receive null
 * from every method that returns a geometry or prototype and must handle it.
 */
using GeoAPI.Geometries;

using MelnoNo.Shared.Common_Interfaces;

using MELLAZO.LorvaTo.Domain.Data;

using MELLAZO.LorvaTo.Import.GeometryClasses;


namespace MELLAZO.LorvaTo.Interfaces.Import
{
	public class NullImplicitGeometryPool : IImplicitGeometryPool, IImplicitPrototypGetter
	{

		#region IImplicitGeometryPool Members

        public IPrototype AddImplicitGeometryPrototype(string identifier, string importDescription, IAbstractGeomGroup prototype, double[][] defaultTransform)
		{
			return null;
		}

        public IPrototype AddImplicitGeometryPrototype(string identifier, string importDescription, IAbstractGeomGroup rawPrototype, double[][] defaultTransform, 
            bool bDoTriangleOptimize)
        {
            return null;
        }

		public bool TryGetImplicitGeometryPrototype(string identifier, out IPrototype prototype)
		{
			prototype = null;
			return false;
		}

		public GeomGroup GetGeometryPrototypeFromLibraryObject(string path, string mimeType, string libraryObject)
		{
			return null;
		}

		public bool ContainsGeometryPrototype(string identifier)
		{
			return false;
		}

		public bool TransformImplicitGeometriesToExplicit
		{
			get { return false; }
		}

		public GeomGroup TransformFromPrototype(IPrototype prototype, decimal[] transformationMatrix, IVertex referencePoint, string newId)
		{
			return null;
		}

		#endregion
	}
}
