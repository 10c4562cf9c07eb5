using System;
using System.Collections.Generic;
using System.Linq;
using MELLAZO.LorvaTo.Domain.Administration;
using MELLAZO.LorvaTo.Domain.Data;
using MELLAZO.LorvaTo.Import.GeometryClasses;
using MELLAZO.Triangulation;
using MelnoNo.Shared;
using MelnoNo.Shared.Common_Interfaces;
using Xunit;

namespace Tests.LorvaTo
{
    public class LorvaToTests
    {
        [Fact]
        public void TriangulatorFillsSquareAroundHole()
        {
            double[][] outer = { new double[] { 0, 0 }, new double[] { 10, 0 }, new double[] { 10, 10 }, new double[] { 0, 10 } };
            double[][] hole = { new double[] { 3, 3 }, new double[] { 3, 7 }, new double[] { 7, 7 }, new double[] { 7, 3 } };
            using (ITriangulator t = new Triangulator())
            {
                t.BeginPolygon();
                foreach (double[][] ring in new[] { outer, hole })
                {
                    t.BeginContour();
                    foreach (double[] p in ring)
                        t.AddVertex(p[0], p[1], 5);
                    t.EndContour();
                }
                t.EndPolygon(ITriangulatorConstants.GLU_TESS_WINDING_ODD);

                Assert.Equal(0, t.GetGeneratedVertexCount());
                Assert.Equal(8, t.Indices.Length / 3);
                double area = 0;
                for (int i = 0; i < t.Indices.Length; i += 3)
                {
                    IVector3double a = t.Vertices[t.Indices[i]], b = t.Vertices[t.Indices[i + 1]], c = t.Vertices[t.Indices[i + 2]];
                    area += Math.Abs((b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X)) / 2;
                    double cx = (a.X + b.X + c.X) / 3, cy = (a.Y + b.Y + c.Y) / 3;
                    Assert.False(cx > 3 && cx < 7 && cy > 3 && cy < 7, "triangle inside the hole");
                }
                Assert.Equal(100 - 16, area, 6);
            }
        }

        [Fact]
        public void TransformFromPrototypePlacesACopy()
        {
            BuildingSet set = new BuildingSet(new ModelOwner(), "set");
            GeomGroup prototype = new GeomGroup(set, "proto", "CityFurniture");
            IUnpreparedSurface surface = prototype.NewUnpreparedSurfaceImpl("s1", "Wall");
            surface.Exterior = new Ring("r1") { Vertices = new List<IVertex> { new GeoVector3(0, 0, 0), new GeoVector3(1, 0, 0), new GeoVector3(0, 1, 1) } };
            prototype.Surfaces.Add(surface.pkId, surface);

            // quarter turn about z, scaled by 2, moved by (1,0,0); then put at the reference point
            decimal[] m = { 0, -2, 0, 1, 2, 0, 0, 0, 0, 0, 2, 0, 0, 0, 0, 1 };
            GeomGroup placed = AbstractGeomGroup.TransformFromPrototype(prototype, m, new GeoVector3(100, 200, 10), "instance", 2, set);

            Assert.Equal("instance", placed.Id);
            Assert.Equal(2, placed.Lod);
            IList<IVertex> v = placed.Surfaces.Values.Single().Exterior.Vertices;
            Assert.Equal(new IVertex[] { new GeoVector3(101, 200, 10), new GeoVector3(101, 202, 10), new GeoVector3(99, 200, 12) }, v);
            Assert.Equal(new GeoVector3(1, 0, 0), prototype.Surfaces.Values.Single().Exterior.Vertices[1]);
        }
    }
}
