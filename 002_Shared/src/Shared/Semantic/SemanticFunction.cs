namespace Shared.Semantic
{
    /// <summary>
    /// defines the function a semantic attribute carries in the whole data relation.
    /// NoFunction are basicly all attributes with any function.
    /// The rest is obvious somehow.
    /// </summary>
    public enum SemanticFunction
    {
        NoFunction,
        Link,
        ID,
        AddressStreet,
        AddressHouseNr,
        AddressCity,
        AddressZipCode,
        POIName,
        POIHtmlcode,
        POICategory,
        POITarget
    }
}
