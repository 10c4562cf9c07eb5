/*
 * Resolves paths for a model owner, given either as an object or by name: a relative path becomes
 * absolute, and each owner has a map root.
 */
using MELLAZO.LorvaTo.Domain.Administration;

namespace MELLAZO.LorvaTo.Cluster
{
    public interface IOwnerPathProvider
    {
        string GetAsAbsolutePathFromOwner(ModelOwner owner, string relativePath);
        string GetAsAbsolutePathFromOwner(string ownerName, string relativePath);
        string GetMapRoot(ModelOwner owner);
        string GetMapRoot(string ownerName);
    }
}
