#pragma warning disable 1591

namespace MELLAZO.LorvaTo.Import
{
    /// <summary>
    /// The values are not in severity order: Other is 0, Unknown is -1 and BugReport is 10. Compare
    /// them by meaning, not by number.
    /// </summary>
    public enum WarningSeverityLevel
    {
        Unknown = -1,

        /// <summary>
        /// Comments and tips are of no importance. These aspects can be ignored.
        /// </summary>
        Unrelevant = 1,

        Info = 2,

        /// <summary>
        /// Minor and cosmetic problems.
        /// </summary>
        Minor = 3,

        /// <summary>
        /// Major compatibility problems. Consistency is corrupt.
        /// </summary>
        Major = 4,

        /// <summary>
        /// Fatal errors.
        /// </summary>
        Fatal = 5,

        /// <summary>
        /// Programming Errors
        /// </summary>
        BugReport = 10,

        Other = 0
    }
}
#pragma warning restore 1591
