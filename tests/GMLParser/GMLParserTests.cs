/*
 * Runs GMLParser with a PreParserHandler over a sample CityGML file and over broken temp copies of
 * it. The tests check what the pre-parse collects, and how a syntax error or an unexpected root
 * element shows up in GMLStatistics. PreParse is the shared entry point, and each temp copy is
 * deleted in finally.
 */
using System;
using System.IO;
using System.Linq;
using MELLAZO.GMLParser;
using Xunit;

namespace Tests.GMLParser
{
    public class GMLParserTests
    {
        /// <summary>
        /// Resolved two folders above the test binaries' directory; GMLReaderTests reuses it.
        /// </summary>
        internal static readonly string Sample = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "GMLParser", "data", "building.gml"));

        static PreParserHandler PreParse(string file, out MELLAZO.GMLParser.GMLParser parser)
        {
            // Buildings are read and TIN surfaces skipped; the three trailing nulls leave the
            // other arguments of Parse unset.
            parser = new MELLAZO.GMLParser.GMLParser { ReadBuildings = true, ReadTIN = false };
            var pre = new PreParserHandler("");
            parser.Parse(file, pre, null, null, null);
            return pre;
        }

        [Fact]
        public void PreParseCollectsThemesSurfacesAndSrsName()
        {
            var pre = PreParse(Sample, out var parser);
            Assert.Empty(parser.GMLStatistics.Warnings);
            Assert.Equal(new[] { "EPSG:31467" }, pre.SrsNames);
            Assert.Equal(new[] { "rgbTexture" }, pre.AppearanceThemesWithoutNoTheme);
            Assert.True(pre.bIsModelTextured);

            // Surface data is keyed by polygon id. P1 holds a texture whose target has 5 texture
            // coordinates for ring R1, P2 holds a material, and ring id R1 has no entry of its
            // own.
            Assert.True(pre.TryGetData("P1", out SurfaceMemberCollectionWithTheme[] tex));
            var pair = tex.Single(m => m != null).Single();
            var target = Assert.IsType<ParameterizedTexture.Target>(pair.value2);
            Assert.Equal("wall.jpg", pair.value1.Texture.ImageURI);
            Assert.Equal(5, target.TargetTextureCoordinates["R1"].Count);
            Assert.True(pre.TryGetData("P2", out SurfaceMemberCollectionWithTheme[] mat));
            Assert.IsType<X3DMaterial>(mat.Single(m => m != null).Single().value2);
            Assert.False(pre.TryGetData("R1", out _));

            // the building's local appearance is rebuilt from the global one over its surface ids
            Assert.True(pre.TryGetBuildingAppearances("B1", out var apps));
            var local = apps.Single(a => a != null);
            Assert.Equal("rgbTexture", local.Theme);
            // In the rebuilt local appearance only P2 is a material target, and DEM1 gets no
            // building appearance.
            Assert.Equal(new[] { "P2" }, local.Single(p => p.value1.HasMaterial()).value1.Material.Targets);
            Assert.False(pre.TryGetBuildingAppearances("DEM1", out _));
        }

        [Fact]
        public void MalformedFileGivesParserWarning()
        {
            string file = Path.GetTempFileName();
            // Dropping the closing Building tag makes the XML malformed. Parse does not throw: the
            // SAX error becomes one warning carrying its line and column, and no SRS name is kept.
            File.WriteAllText(file, File.ReadAllText(Sample).Replace("</bldg:Building>", ""));
            try
            {
                var pre = PreParse(file, out var parser);
                var warning = Assert.Single(parser.GMLStatistics.Warnings).Key;
                Assert.StartsWith("Error while Parsing. SaxParseException: ", warning);
                Assert.Contains("in LineNumber 28 and ColumnNumber 5.", warning);
                Assert.Empty(pre.SrsNames);
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void RootOtherThanCityModelStopsTheParse()
        {
            string file = Path.GetTempFileName();
            // Renaming the root stops the parse at the first element, with no warning and no
            // element counted.
            File.WriteAllText(file, File.ReadAllText(Sample).Replace("core:CityModel", "core:Other"));
            try
            {
                var pre = PreParse(file, out var parser);
                Assert.Empty(parser.GMLStatistics.Warnings);
                Assert.Equal(0, parser.GMLStatistics.XMLElements);
                Assert.Empty(pre.SrsNames); // no EndDocument after Abort, so no OnModelReady
            }
            finally { File.Delete(file); }
        }
    }
}
