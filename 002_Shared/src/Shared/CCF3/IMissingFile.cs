/*
 * Describes a file tied to a block position, with settable name, size and cchash plus a read-only
 * ModelUrl.
 */
namespace Shared.CCF3
{
    public interface IMissingFile
    {
        int BlockX { get; }
        int BlockY { get; }

        string name { get; set; }
        long size { get; set; }
        string cchash { get; set; }
        ModelUrl Url { get; }
    }
}
