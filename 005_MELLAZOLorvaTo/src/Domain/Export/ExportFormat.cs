/*
 * Target formats for an export, with fixed integer values 0 to 4.
 */
namespace MELLAZO.LorvaTo.Domain.Export
{
    public enum ExportFormat
    {
        CCF = 0,
        MelnoNo = 1,
        AnotherSet = 2,
        PDF = 3,
        TINCoarsen = 4
    }
}
