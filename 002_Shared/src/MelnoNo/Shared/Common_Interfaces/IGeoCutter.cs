using System;
using System.Collections.Generic;
using MelnoNo.Shared.Common_Classes;

namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// Ein Interface, um Ausschnitte aus einer Liste von GeoImages zu machen
    /// </summary>
    public interface IGeoCutter : IDisposable
    {
        /// <summary>
        /// Initializes the GeoCutter (sets the source files for this GeoCutter), and loads the Metadata (from sidecar files like *.rgb.bpw for Germany).
        /// </summary>
        /// <param name="files">A list of filenames for the GeoImages. First: Filename, Second: An optional restriction (*.jpg, *.rgb, etc). If this restriction 
        /// has value &quot;jpg&quot;, only *.jpg files will be accepted! Furthermore all paths must be filenames only (no full path) - this is to ensure nice
        /// performance when using a device (no remote path resolving must be performed!)</param>
        void Init(IList<Pair<string>> files);

        /// <summary>
        /// Löscht alle GeoImages aus der aktuellen Instanz und mach sie bereit fir eine neue Initialisierung
        /// </summary>
        void Clear();
        /// <summary>
        /// The main function: Creates a geo-metadatable image in the area of the &quot;box&quot; parameter. The real coordinates of the image (as written
        /// into the &quot;filename&quot; file) is in the &quot;box&quot; parameter!
        /// </summary>
        /// <param name="box">The real coordinates used.</param>
        /// <param name="filename">The filename the resulting image will be saved to.</param>
        /// <param name="width">The width (in pixels) of the resulting image</param>
        /// <param name="height">The height (in pixels) of the resulting image</param>
        /// <returns>True, if the operation was successful, else false (most often the reason for that is that no suitable image was found)</returns>
        bool CreateGeoImage(IGeoBox box, string filename, out int width, out int height);

        /// <summary>
        /// Resolution of the loaded GeoImages, kept as decimal like the real-world coordinates in
        /// IGeoBox.
        /// </summary>
        decimal GetResolution();
    }
}
