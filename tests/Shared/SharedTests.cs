/*
 * Checks that Location maps geo coordinates to model coordinates through the static
 * Location.Transformation offset and back without drift, that negation and binary serialization
 * keep the geo value, and that Converter.NamedLinksToList yields Pair<string> values with ordered
 * value equality, so they work as dictionary keys.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using MelnoNo.Shared;
using MelnoNo.Shared.Common_Classes;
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
            // Transformation is static, so it is set before the Location is built. These
            // assertions expect model X = -(1010 - 1000) = -10, model Y = 25 - 20 = 5 and model Z
            // = 5030 - 5000 = 30, so geo Y and Z swap places.
            Location loc = new Location(1010m, 5030m, 25m);
            Assert.Equal(-10f, loc.ModelX);
            Assert.Equal(5f, loc.ModelY);
            Assert.Equal(30f, loc.ModelZ);
            Assert.Equal(new GeoVector3(1010m, 5030m, 25m), loc.Geo);
            // Building from loc.Model must recover the exact decimal geo values.
            Assert.Equal(new GeoVector3(1010m, 5030m, 25m), new Location(loc.Model).Geo);

            // negation leaves its operand; a location kept as Geo only keeps it through serialization
            Assert.Equal(10f, (-loc).ModelX);
            // Checked after the negation to show that unary minus returned a new value and did not
            // flip loc.
            Assert.Equal(-10f, loc.ModelX);
            var formatter = new BinaryFormatter();
            var stream = new MemoryStream();
            formatter.Serialize(stream, new Location(1010m, 5030m, 25m));
            stream.Position = 0;
            Assert.Equal(new GeoVector3(1010m, 5030m, 25m), ((Location)formatter.Deserialize(stream)).Geo);
        }

        [Fact]
        public void NamedLinksAreValuePairsUsableAsKeys()
        {
            IList<Pair<string>> links = Converter.NamedLinksToList("<Home><http://a><Map><http://b>");
            Assert.Equal(2, links.Count);
            var dic = new Dictionary<Pair<string>, int> { { links[1], 1 } };
            Assert.True(dic.ContainsKey(new Pair<string>("Map", "http://b")));
            // Swapping the two parts must not match, so equality depends on order.
            Assert.False(dic.ContainsKey(new Pair<string>("http://b", "Map")));
        }
    }
}
