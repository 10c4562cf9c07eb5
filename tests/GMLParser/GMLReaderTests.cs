/*
 * Imports the sample GML file through GMLReader.StartImport and records what reaches the 3D data
 * receiver: geometry groups, TIN parts, per-group semantics and the end of the model. Recorder
 * overrides those four callbacks and sets its Receiver to a Null3DDataReceiver.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MELLAZO.GMLReading;
using MELLAZO.LorvaTo;
using MELLAZO.LorvaTo.Domain.Administration;
using MELLAZO.LorvaTo.Domain.Data;
using MELLAZO.LorvaTo.Domain.Import;
using MELLAZO.LorvaTo.Import.GeometryClasses;
using MELLAZO.LorvaTo.Interfaces.Import;
using Xunit;
using ISemantic = MelnoNo.Shared.Common_Interfaces.ISemantic;

namespace Tests.GMLParser
{
    public class GMLReaderTests
    {
        class Recorder : Forwarding3DDataReceiver
        {
            public readonly List<GeomGroup> Groups = new List<GeomGroup>();
            public readonly List<GeomTinPart> Tins = new List<GeomTinPart>();
            public readonly Dictionary<string, ISemantic> Semantics = new Dictionary<string, ISemantic>();
            public bool Ended;
            public Recorder() { Receiver = new Null3DDataReceiver(); }
            public override void OnNewGroup(List<GeomGroup> groups) { Groups.AddRange(groups); }
            public override void OnAddTIN(GeomTinPart tin) { Tins.Add(tin); }
            /// <summary>
            /// Dictionary.Add throws on a repeated group id, so a second semantic for the same
            /// group fails the test.
            /// </summary>
            public override void OnNewGroupSemantic(string groupID, ISemantic semantic) { Semantics.Add(groupID, semantic); }
            public override void OnEndModel() { Ended = true; }
        }

        [Fact]
        public void StartImportHandsGeometryTinAndSemanticToReceiver()
        {
            var owner = new ModelOwner();
            var param = new DBDataSourceParams(new NullSession(), owner, null, new BuildingSet(owner, "dummy"), null, new MetadataSet(owner, "dummy"), null);
            var rec = new Recorder();
            new GMLReader(new MelnoNoImportParams()).StartImport(new List<string> { GMLParserTests.Sample }, param, rec);

            Assert.True(rec.Ended);
            var b1 = Assert.Single(rec.Groups);
            Assert.Equal("B1", b1.Id);
            // The textured surface is picked as the only one with exactly one interior ring.
            // Exactly one surface must have a material, and the TIN parts must hold 2 items in
            // all.
            var p1 = b1.Surfaces.Values.Single(s => s.Interiors != null && s.Interiors.Count == 1);
            Assert.Equal("wall.jpg", p1.TexturePath);
            Assert.Single(b1.Surfaces.Values, s => s.HasMaterial());
            Assert.Equal(2, rec.Tins.Sum(t => t.Count));

            var stream = new MemoryStream();
            // B1's semantic is serialized to UTF-8 XML to check that it keeps the generic
            // attribute value and the texture's image URI.
            rec.Semantics["B1"].SerializeToStream(stream, out _);
            string xml = System.Text.Encoding.UTF8.GetString(stream.ToArray());
            Assert.Contains("<gen:value>Town</gen:value>", xml);
            Assert.Contains("<app:imageURI>wall.jpg</app:imageURI>", xml);
        }
    }
}
