/*
 * Holds fixed folder and file names for a project's data layout and combines the extras folder
 * with two of those file names into relative paths.
 */
using System.IO;
using SlimMath;
using System.Runtime.CompilerServices;

namespace Shared.CCF3
{
    public static class CCF3Helper
    {
        /// <summary>
        /// Format string: {0} is filled in, e.g. via string.Format with a name "city", giving
        /// "city_CityViewerProjectData".
        /// </summary>
        public const string ProjectPath = "{0}_CityViewerProjectData";
        public const string VectorData = "vectordata";
        public const string Symbols = "symbols";
        public const string OverlayPath = "overlays";
        public const string OverlayUserPath = "overlays_user";
        public const string OverlayName = "overlays.cco";
        public const string OverlayTemp = "Temp";
        public const string ExtrasPath = "extras";
        public const string LegendFile = "legend.png";
        public const string CompassFile = "compass.png";
        public const string PointCloudFile = "pointcloud.metadata";
        public const string PointCloudFileZipped = "pointcloud.zmetadata";
        public const string PanoramaFile = "panorama.metadata";
        public const string PanoramaFileZipped = "panorama.zmetadata";

        /// <summary>
        /// These are static fields, not constants, so they can be reassigned at run time.
        /// </summary>
        public static string PointCloudPath = "pointcloud";
        public static string PanoramaPath = "panorama";
        public static string PanoramaPathRedirectFile = "panorama.redirect";

        public static string LegendPath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return System.IO.Path.Combine(ExtrasPath, LegendFile); }
        }
        public static string CompassPath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return System.IO.Path.Combine(ExtrasPath, CompassFile); }
        }
    }
}
