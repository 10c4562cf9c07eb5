using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MelnoNo.Shared;
using MelnoNo.Shared.Common_Interfaces;

namespace MELLAZO.Triangulation
{
    /// <summary>
    /// ITriangulator over the GLU tessellator (glu32.dll; on Mono mapped to libGLU.so.1 by
    /// MELLAZO.LorvaTo.dll.config). The contours are kept until EndPolygon and then handed to GLU
    /// with the given winding rule. The edge flag callback makes GLU emit separate triangles only,
    /// so Indices is a triangle list into Vertices.
    /// </summary>
    public class Triangulator : ITriangulator
    {
        private const int GLU_TESS_BEGIN = 100100;
        private const int GLU_TESS_VERTEX = 100101;
        private const int GLU_TESS_ERROR = 100103;
        private const int GLU_TESS_EDGE_FLAG = 100104;
        private const int GLU_TESS_COMBINE = 100105;
        private const int GLU_TESS_WINDING_RULE = 100140;

        private delegate void TessIntCallback(int value);
        private delegate void TessDataCallback(IntPtr data);
        private delegate void TessCombineCallback(IntPtr coords, IntPtr vertexData, IntPtr weight, IntPtr outData);

        [DllImport("glu32.dll")] private static extern IntPtr gluNewTess();
        [DllImport("glu32.dll")] private static extern void gluDeleteTess(IntPtr tess);
        [DllImport("glu32.dll")] private static extern void gluTessCallback(IntPtr tess, int which, IntPtr fn);
        [DllImport("glu32.dll")] private static extern void gluTessProperty(IntPtr tess, int which, double data);
        [DllImport("glu32.dll")] private static extern void gluTessNormal(IntPtr tess, double x, double y, double z);
        [DllImport("glu32.dll")] private static extern void gluTessBeginPolygon(IntPtr tess, IntPtr data);
        [DllImport("glu32.dll")] private static extern void gluTessBeginContour(IntPtr tess);
        [DllImport("glu32.dll")] private static extern void gluTessVertex(IntPtr tess, double[] location, IntPtr data);
        [DllImport("glu32.dll")] private static extern void gluTessEndContour(IntPtr tess);
        [DllImport("glu32.dll")] private static extern void gluTessEndPolygon(IntPtr tess);

        private IntPtr m_Tess;
        // kept as fields so the collector does not free the thunks GLU calls
        private readonly Delegate[] m_Callbacks;
        private readonly List<List<int>> m_Contours = new List<List<int>>();
        private readonly List<int> m_Indices = new List<int>();
        private double[] m_Normal;
        private int m_InputCount;
        private bool m_Failed;

        /// <summary>
        /// Called when GLU creates a vertex where edges cross or meet: the indices of the (up to)
        /// four vertices it mixes, their weights and the index of the new vertex in Vertices.
        /// Unused slots have weight 0 and index 0.
        /// </summary>
        public Action<int[], float[], int> AddTextureCoodinatesCallback { get; set; }

        public List<IVector3double> Vertices { get; private set; }
        public int[] Indices { get; private set; }

        public Triangulator()
        {
            Vertices = new List<IVector3double>();
            Indices = new int[0];
            m_Tess = gluNewTess();
            m_Callbacks = new Delegate[]
            {
                new TessIntCallback(type => { }),
                new TessDataCallback(data => m_Indices.Add(ToIndex(data))),
                new TessIntCallback(errno => m_Failed = true),
                new TessIntCallback(flag => { }),
                new TessCombineCallback(OnCombine)
            };
            int[] which = { GLU_TESS_BEGIN, GLU_TESS_VERTEX, GLU_TESS_ERROR, GLU_TESS_EDGE_FLAG, GLU_TESS_COMBINE };
            for (int i = 0; i < which.Length; i++)
                gluTessCallback(m_Tess, which[i], Marshal.GetFunctionPointerForDelegate(m_Callbacks[i]));
        }

        private static int ToIndex(IntPtr data)
        {
            // vertex data carries index + 1, so that a missing vertex (null) maps to 0
            return data == IntPtr.Zero ? 0 : (int)data - 1;
        }

        private void OnCombine(IntPtr coords, IntPtr vertexData, IntPtr weight, IntPtr outData)
        {
            double[] xyz = new double[3];
            IntPtr[] data = new IntPtr[4];
            float[] weights = new float[4];
            Marshal.Copy(coords, xyz, 0, 3);
            Marshal.Copy(vertexData, data, 0, 4);
            Marshal.Copy(weight, weights, 0, 4);

            int newIndex = Vertices.Count;
            Vertices.Add(new Vector3double(xyz[0], xyz[1], xyz[2]));
            if (AddTextureCoodinatesCallback != null)
                AddTextureCoodinatesCallback(Array.ConvertAll(data, ToIndex), weights, newIndex);
            Marshal.WriteIntPtr(outData, new IntPtr(newIndex + 1));
        }

        public void BeginPolygon()
        {
            Vertices = new List<IVector3double>();
            Indices = new int[0];
            m_Contours.Clear();
            m_Normal = null;
        }

        public void BeginPolygon(double normalX, double normalY, double normalZ)
        {
            BeginPolygon();
            m_Normal = new double[] { normalX, normalY, normalZ };
        }

        public void BeginContour()
        {
            m_Contours.Add(new List<int>());
        }

        public void AddVertex(double x, double y, double z)
        {
            m_Contours[m_Contours.Count - 1].Add(Vertices.Count);
            Vertices.Add(new Vector3double(x, y, z));
        }

        public void EndContour()
        {
        }

        public void EndPolygon(int wrule)
        {
            m_InputCount = Vertices.Count;
            m_Indices.Clear();
            m_Failed = false;

            gluTessProperty(m_Tess, GLU_TESS_WINDING_RULE, wrule);
            // a zero normal lets GLU derive it from the vertices
            double[] n = m_Normal ?? new double[3];
            gluTessNormal(m_Tess, n[0], n[1], n[2]);
            gluTessBeginPolygon(m_Tess, IntPtr.Zero);
            foreach (List<int> contour in m_Contours)
            {
                gluTessBeginContour(m_Tess);
                foreach (int i in contour)
                    gluTessVertex(m_Tess, new double[] { Vertices[i].X, Vertices[i].Y, Vertices[i].Z }, new IntPtr(i + 1));
                gluTessEndContour(m_Tess);
            }
            gluTessEndPolygon(m_Tess);

            Indices = m_Failed ? new int[0] : m_Indices.ToArray();
        }

        public int GetGeneratedVertexCount()
        {
            return Vertices.Count - m_InputCount;
        }

        public void Dispose()
        {
            if (m_Tess != IntPtr.Zero)
            {
                gluDeleteTess(m_Tess);
                m_Tess = IntPtr.Zero;
            }
        }
    }
}
