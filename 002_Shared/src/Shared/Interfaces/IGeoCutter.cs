/*
 * A disposable cutter: Init takes a list of file pairs, the resolution can be set and read, and
 * CreateGeoImage writes an image for a box to a file and reports its width and height.
 */
using MelnoNo.Shared.Common_Classes;
using System;
using System.Collections.Generic;

namespace Shared.Interfaces
{
    public interface IGeoCutter : IDisposable
    {
        void Init(IList<Pair<string>> files);
        void Clear();
        bool CreateGeoImage(IGeoBox box, bool Z_is_Up, string filename, out int width, out int height);
        void SetResolution(decimal res);
        decimal GetResolution();
    }
}
