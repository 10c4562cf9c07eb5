/*
 * Describes a compact city model: identity and description strings, with Version marked to
 * serialise as an XML attribute; the block index range as minimum and maximum on X and Z; its CCM
 * heaps; an optional start position and direction; and a list of overlay names.
 */
using System;
using System.Collections.Generic;
using Shared.Geo.Common;
using SlimMath;

namespace Shared.CCF3
{
    public interface ICompactCityModel
    {
        [System.Xml.Serialization.XmlAttribute]
        string Version { get; set; }
        string Owner { get; set; }
        string UUID { get; set; }
        string ConversionDateTime { get; set; }
        string CityModelName { get; set; }
        string CityModelDescription { get; set; }


        int BlocksMaxX { get; set; }
        int BlocksMinX { get; set; }
        int BlocksMaxZ { get; set; }
        int BlocksMinZ { get; set; }

        bool HasCCMHeaps();
        IEnumerable<ICCMHash> GetCCMHeaps();

        bool HasStartLocation();

        Location GetStartPosition();
        Vector3 GetStartDirection();
        string GetStartDirectionString();
        List<string> GetOverlays();
    }
}
