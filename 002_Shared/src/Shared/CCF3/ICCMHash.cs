/*
 * Pairs a settable CCM string and Hash with read-only Url and ModelUrl accessors.
 */
namespace Shared.CCF3
{
    public interface ICCMHash
    {
        string CCM { get; set; }
        string Hash { get; set; }
        string Url { get; }
        ModelUrl ModelUrl { get; }
    }
}
