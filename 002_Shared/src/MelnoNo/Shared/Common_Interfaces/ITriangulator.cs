using System;
using System.Collections.Generic;

namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// Das ITriangulator-Interface ist eine generalisierte Form der Tesselator/GluTesselator-Funktionalitäten (siehe Triangulator in MelnoNo.Mono-Projekt)
    /// </summary>
    public interface ITriangulator : IDisposable
    {
        /// <summary>
        /// Output vertices after EndPolygon, which can be more than were added because the
        /// tesselator may create new vertices at intersections (see GetGeneratedVertexCount).
        /// </summary>
        List<IVector3double> Vertices { get; }
        /// <summary>
        /// Triangle list indices into Vertices, three per triangle.
        /// </summary>
        int[] Indices { get; }

        /// <summary>
        /// Call order: BeginPolygon, then for each ring BeginContour, AddVertex repeatedly and
        /// EndContour, and finally EndPolygon.
        /// </summary>
        void BeginPolygon();
        /// <summary>
        /// Supplies the polygon normal in advance, so the tesselator does not have to derive it
        /// from the vertices.
        /// </summary>
        void BeginPolygon(double normalX, double normalY, double normalZ);
        void BeginContour();

        void AddVertex(double x, double y, double z);

        void EndContour();
        /// <summary>
        /// wrule takes one of the ITriangulatorConstants values, for example GLU_TESS_WINDING_ODD.
        /// </summary>
        void EndPolygon(int wrule);
        /// <summary>
        /// Number of vertices the tesselator added beyond those passed to AddVertex.
        /// </summary>
        int GetGeneratedVertexCount();
    }

    /// <summary>
    /// These values match the GLU tessellator winding-rule constants, so they can be passed on to
    /// GLU unchanged.
    /// </summary>
    public static class ITriangulatorConstants
    {
        /// <summary>
        /// Wird von der Wrule-Methode verwendet: Odd: Alle Flächen mit ungerader Windungszahl werden gezeichnet
        /// </summary>
        public const int GLU_TESS_WINDING_ODD = 100130;
        /// <summary>
        /// Wird von der Wrule-Methode verwendet: Jede Nicht-Null-Fläche wird gezeichnet (Masken und Holes müssen entgegengesetzt zum Outfill-Objekt stehen)
        /// </summary>
        public const int GLU_TESS_WINDING_NONZERO = 100131;
        /// <summary>
        /// Wird von der Wrule-Methode verwendet: Alle Flächen mit einem positiven nomalisierten Winding (den Normals) werden gezeichnet - andere nicht
        /// </summary>
        public const int GLU_TESS_WINDING_POSITIVE = 100132;
        /// <summary>
        /// Wird von der Wrule-Methode verwendet: Alle Flächen mit einem negativen nomalisierten Winding (den Normals) werden gezeichnet - andere nicht
        /// </summary>
        public const int GLU_TESS_WINDING_NEGATIVE = 100133;
        /// <summary>
        /// Wird von der Wrule-Methode verwendet: Alle Flächen, deren Windungszahl betragsmäßig mindestens 2 ist, werden gezeichnet
        /// </summary>
        public const int GLU_TESS_WINDING_ABS_GEQ_TWO = 100134;
    }
}
