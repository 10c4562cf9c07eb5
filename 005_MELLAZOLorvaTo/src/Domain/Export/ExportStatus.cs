/*
 * States of an export job: Pending to Canceled are 1 to 5 and Failed is -1, so zero names no
 * member.
 */
namespace MELLAZO.LorvaTo.Domain.Export
{
    public enum ExportStatus
    {
        Pending = 1,
        Processing = 2,
        Done = 3,
        Canceling = 4,
        Canceled = 5,

        Failed = -1
    }
}
