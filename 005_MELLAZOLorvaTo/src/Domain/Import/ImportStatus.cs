/*
 * States of an import job, with the same values as the export states: 1 to 5, and -1 for Failed.
 */
namespace MELLAZO.LorvaTo.Domain.Import
{
    public enum ImportStatus
    {
        Pending = 1,
        Processing = 2,
        Done = 3,
        Canceling = 4,
        Canceled = 5,

        Failed = -1
    }
}
