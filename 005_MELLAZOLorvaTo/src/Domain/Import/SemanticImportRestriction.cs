/*
 * Limits a semantic import to all attributes or only links.
 */
namespace MELLAZO.LorvaTo.Domain.Import
{
    public enum SemanticImportRestriction
    {
        All,
        OnlyLinks
    }
}
