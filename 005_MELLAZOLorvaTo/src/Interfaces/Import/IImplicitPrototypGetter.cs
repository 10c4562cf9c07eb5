/*
 * Declares one call that yields a geometry group from a path, a MIME type and a library object.
 */
namespace MELLAZO.LorvaTo.Interfaces.Import
{
    using MELLAZO.LorvaTo.Import.GeometryClasses;

    public interface IImplicitPrototypGetter
    {
        GeomGroup GetGeometryPrototypeFromLibraryObject(string path, string mimeType, string libraryObject);
    }
}
