/*
 * Triangulates a 10 by 10 square with a 4 by 4 square hole under the odd winding rule and checks
 * for no added vertices, eight triangles, none centred in the hole, and a total area of 84.
 */
using System;
using MELLAZO.Triangulation;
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
                // Under the odd rule the hole stays empty whatever its ring's orientation, since
                // points there lie inside both rings.
                t.EndPolygon(ITriangulatorConstants.GLU_TESS_WINDING_ODD);

                Assert.Equal(0, t.GetGeneratedVertexCount());
                // Eight ring vertices with one hole give 8 + 2 − 2 = 8 triangles.
                Assert.Equal(8, t.Indices.Length / 3);
                double area = 0;
                for (int i = 0; i < t.Indices.Length; i += 3)
                {
                    IVector3double a = t.Vertices[t.Indices[i]], b = t.Vertices[t.Indices[i + 1]], c = t.Vertices[t.Indices[i + 2]];
                    // Half the absolute cross product of two edges is the triangle's area.
                    area += Math.Abs((b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X)) / 2;
                    double cx = (a.X + b.X + c.X) / 3, cy = (a.Y + b.Y + c.Y) / 3;
                    Assert.False(cx > 3 && cx < 7 && cy > 3 && cy < 7, "triangle inside the hole");
                }
                Assert.Equal(100 - 16, area, 6);
            }
        }
    }
}
