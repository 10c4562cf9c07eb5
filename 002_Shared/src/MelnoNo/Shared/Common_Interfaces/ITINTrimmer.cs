using System.Collections.Generic;

namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// A simple Tin trimmer
    /// </summary>
    public interface ITINTrimmer
    {
        /// <summary>
        /// This is a collection IDs and trimmed TIN data
        /// </summary>
        Dictionary<string, List<ITriangle>> Trimmed { get; }

        /// <summary>
        /// The input is the input data to be trimmed by the TINTrimmer, the output is a collection of IDs and trimming regions
        /// </summary>
        Dictionary<string, ITrimmingRegion> TrimRegions { get; }
    }
}
