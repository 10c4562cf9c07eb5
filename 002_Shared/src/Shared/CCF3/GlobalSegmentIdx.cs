using System;

namespace Shared.CCF3
{
    /// <summary>
    /// Global reference system for Segments in the project - from 5x5 km to 10 km.  <br/>
    /// Elements are instances of BlockSegment. <br/>
    /// NOTE: the borders are left pointing front & right. 
    /// <example>
    /// _12___________________________________________11_
    /// |2913_3013_3113_3213_3313_3413_3513_3613_3713_3813| 
    /// |2813_2913_3013_3113_3213_3313_3413_3513_3613_3713| 
    /// |2713_2813_2913_3013_3113_3213_3313_3413_3513_3613| 
    /// |2613_2713_2813_2913_3013_3113_3213_3313_3413_3513| 
    /// |2513_2613_2713_2813_2913_3013_3113_3213_3313_3413| 
    /// |2413_2513_2613_2713_2813_2913_3013_3113_3213_3313| 
    /// |2313_2413_2513_2613_2713_2813_2913_3013_3113_3213| 
    /// |2213_2313_2413_2513_2613_2713_2813_2913_3013_3113| 
    /// |2113_2213_2313_2413_2513_2613_2713_2813_2913_3013| 
    /// |2013_2113_2213_2313_2413_2513_2613_2713_2813_2913| <br/>
    /// 10______________________________________41_____40
    /// </example>
    /// 
    /// </summary>
    public class GlobalSegmentIdx : GlobalIdxBase<GlobalSegmentIdx>
    {
        /// <summary>
        /// Adds nothing to GlobalIdxBase; being a separate type keeps segment indices apart from
        /// tile and square indices with the same numbers.
        /// </summary>
        public GlobalSegmentIdx(Int32 x, Int32 y) : base(x, y) {}
        /// <summary>
        /// The string form is interpreted entirely by GlobalIdxBase.
        /// </summary>
        public GlobalSegmentIdx(String x_y) :
            base (x_y) { }

    }
} // Shared.CCF3
