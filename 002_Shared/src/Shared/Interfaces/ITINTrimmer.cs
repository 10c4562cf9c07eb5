using System.Collections.Generic;

namespace Shared.Interfaces
{
    /// <summary>
    /// Trimmed triangles and trim regions are both keyed by the same string keys.
    /// </summary>
    public interface ITINTrimmer
    {
        //source of all other projects, all triangles
        Dictionary<string, List<ITriangle>> Trimmed { get; }
        
        Dictionary<string, ITrimmingRegion> TrimRegions { get; }
    }
}
