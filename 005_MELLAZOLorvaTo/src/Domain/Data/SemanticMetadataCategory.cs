/*
 * Roles a semantic attribute can take, such as id, link, address part, position or POI field;
 * Uncategorized is zero.
 */
namespace MELLAZO.LorvaTo.Domain.Data
{
    public enum SemanticMetadataCategory
    {
        Uncategorized,
        ID,
        BasicLink,
        AddressStreet,
        AddressHouseNr,
        PosX,
        PosY,
        PosZ,
        POIName,
        POIHtmlcode,
        AddressCity,
        AddressZipCode
    }
}
