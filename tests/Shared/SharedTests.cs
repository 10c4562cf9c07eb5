using System.Collections.Generic;
using MelnoNo.Shared;
using MelnoNo.Shared.Common_Classes;
using MelnoNo.Shared.Common_Interfaces;
using Xunit;

namespace Tests.Shared
{
    public class SharedTests
    {
        [Fact]
        public void LocationConvertsBetweenGeoAndModelWithoutChangingGeo()
        {
            // the example in Location.TransformModel: offset (1000, 20, 5000), geo (1010, 5030, 25)
            Location.Transformation = new GeoVector3(1000m, 20m, 5000m);
            Location loc = new Location(1010m, 5030m, 25m);
            Assert.Equal(-10f, loc.ModelX);
            Assert.Equal(5f, loc.ModelY);
            Assert.Equal(30f, loc.ModelZ);
            Assert.Equal(new GeoVector3(1010m, 5030m, 25m), loc.Geo);
            Assert.Equal(new GeoVector3(1010m, 5030m, 25m), new Location(loc.Model).Geo);
        }

        [Fact]
        public void NamedLinksAreValuePairsUsableAsKeys()
        {
            IList<Pair<string>> links = Converter.NamedLinksToList("<Home><http://a><Map><http://b>");
            Assert.Equal(2, links.Count);
            var dic = new Dictionary<Pair<string>, int> { { links[1], 1 } };
            Assert.True(dic.ContainsKey(new Pair<string>("Map", "http://b")));
            Assert.False(dic.ContainsKey(new Pair<string>("http://b", "Map")));
        }

        [Fact]
        public void VerticesAsKeysAndInPlaceMath()
        {
            IVertex v = new GeoVector3("3 4 1.2E1");   // exponent notation switches the parse mode
            Tools.ResetParseMode();
            var dic = new Dictionary<IVertex, int> { { v, 1 } };
            Assert.True(dic.ContainsKey(new GeoVector3(3m, 4m, 12m)));
            GeoVector3.Sub(v, new GeoVector3(3m, 4m, 0m));
            Assert.True(GeoVector3.Normalize(v));
            Assert.Equal(new GeoVector3(0m, 0m, 1m), v);
            Assert.False(GeoVector3.Normalize(new GeoVector3()));
            Assert.Equal(System.Math.PI / 2, GeoVector3.Angle_double(new GeoVector3(1m, 0m, 0m), new GeoVector3(0m, 2m, 0m)), 9);
        }

        [Fact]
        public void BoundingBoxGrowsFromInvertedStart()
        {
            IVertex min = GeoVector3.CreateMax(), max = GeoVector3.CreateMin();
            Assert.True(Tools.UpdateBoundinBoxSize(min, max, new GeoVector3(5m, -1m, 2m)));
            Assert.True(Tools.UpdateBoundinBoxSize(min, max, 1m, 3m, 2m));
            Assert.False(Tools.UpdateBoundinBoxSize(min, max, 2m, 0m, 2m));
            Assert.Equal(new GeoVector3(1m, -1m, 2m), min);
            Assert.Equal(new GeoVector3(5m, 3m, 2m), max);
        }

        [Fact]
        public void FileNamesLoseUmlautsAndForbiddenCharacters()
        {
            Assert.Equal("Mueller_Strasse_3_Oel", Tools.MakeValidFilenameWithoutUmlauts("Müller/Straße:3?Öl"));
        }
    }
}
