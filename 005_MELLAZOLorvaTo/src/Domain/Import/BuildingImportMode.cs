/*
 * Ways to import buildings or prototypes: standard, as one object, or split.
 */
namespace MELLAZO.LorvaTo.Domain.Import
{
    public enum BuildingImportMode   
    {
        StandardBuildingsImport,
        AsOneObject,
        SplitObjects,

        StandardPrototypesImport,
        AsOnePrototype
    }
}
