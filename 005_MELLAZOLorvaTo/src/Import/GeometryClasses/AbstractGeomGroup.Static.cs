/*
 * Works on whole geometry groups. It places copies of a prototype by a matrix and reference point,
 * measures extents, hashes a group's appearance, merges triangle-only groups into indexed
 * surfaces, and writes a group into bytes and reads it back. PrepareAndSerialize optionally merges
 * triangles first, then prepares each surface and writes ids, buffers, texture image and material
 * in a fixed order. GetDeserialized must read the same fields in the same order, and it keeps the
 * texture images it writes until the returned IDisposable is disposed. The object hash and the
 * triangle merge group surfaces by the same key of type, texture path and material id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using MelnoNo.Shared;
using MelnoNo.Shared.Common_Interfaces;
using MELLAZO.LorvaTo.Domain.Data;
using MELLAZO.LorvaTo.Domain.Data.Components;

namespace MELLAZO.LorvaTo.Import.GeometryClasses
{
    /// <summary>
    /// Helpers on whole geometry groups of any set: implicit geometry, prototype hashing and
    /// storage, triangle patch merging.
    /// </summary>
    public static class AbstractGeomGroup
    {
        /// <summary>
        /// A copy of the prototype under newId (see IAbstractGeomGroup.Clone), placed by the
        /// transformation: every vertex becomes M * v + referencePoint, M the 4x4 matrix given row
        /// by row (null: no transformation).
        /// </summary>
        public static IAbstractGeomGroup TransformFromPrototype(IAbstractGeomGroup prototype, decimal[] transformationMatrix, IVertex referencePoint, string newId)
        {
            // Transform rewrites the clone's ring vertices in place. With a null matrix and a null
            // reference point, every vertex is rebuilt with its old coordinates.
            IAbstractGeomGroup group = prototype.Clone(newId);
            Transform(group, transformationMatrix, referencePoint);
            return group;
        }

        /// <summary>
        /// As above, but the copy is a building of the given set and LOD.
        /// </summary>
        public static GeomGroup TransformFromPrototype(IAbstractGeomGroup prototype, decimal[] transformationMatrix, IVertex referencePoint, string newId, int lod, BuildingSetCommon set)
        {
            // Unlike the other overload, the group is built anew rather than cloned. Its set, id
            // and LOD come from the arguments; only the type and the surfaces come from the
            // prototype.
            GeomGroup group = new GeomGroup(set, newId, prototype.Type, (sbyte)lod);
            foreach (IUnpreparedSurface surface in prototype.Surfaces.Values)
            {
                // Each surface is cloned against the new group and stored under the clone's pkId.
                IUnpreparedSurface s = surface.Clone(group);
                group.Surfaces.Add(s.pkId, s);
            }
            Transform(group, transformationMatrix, referencePoint);
            return group;
        }

        /// <summary>
        /// Applies the transformation to the exterior ring and every interior ring of every
        /// surface; a null interior list is skipped.
        /// </summary>
        private static void Transform(IAbstractGeomGroup group, decimal[] m, IVertex r)
        {
            foreach (IUnpreparedSurface surface in group.Surfaces.Values)
            {
                Transform(surface.Exterior, m, r);
                if (surface.Interiors != null)
                {
                    foreach (Ring ring in surface.Interiors)
                    {
                        Transform(ring, m, r);
                    }
                }
            }
        }

        private static void Transform(Ring ring, decimal[] m, IVertex r)
        {
            if (ring == null || ring.Vertices == null)
                return;
            for (int i = 0; i < ring.Vertices.Count; i++)
            {
                IVertex v = ring.Vertices[i];
                decimal x = v.X, y = v.Y, z = v.Z;
                if (m != null)
                {
                    // The first three rows of the row-major matrix, so it needs at least 12
                    // entries, and m[12..15] are never read. Example: a matrix that is identity
                    // except m[3] = 10 moves (1,2,3) to (11,2,3).
                    x = m[0] * v.X + m[1] * v.Y + m[2] * v.Z + m[3];
                    y = m[4] * v.X + m[5] * v.Y + m[6] * v.Z + m[7];
                    z = m[8] * v.X + m[9] * v.Y + m[10] * v.Z + m[11];
                }
                if (r != null)
                {
                    // The reference point is added after the matrix, so it is not rotated or
                    // scaled: with r = (100,0,0), the example point (11,2,3) becomes (111,2,3).
                    x += r.X;
                    y += r.Y;
                    z += r.Z;
                }
                // The list entry gets a new vertex object; the old vertex object itself is not
                // changed.
                ring.Vertices[i] = new GeoVector3(x, y, z);
            }
            // the given normals no longer fit a rotated or scaled ring; they are computed anew
            // when the surface is prepared
            if (m != null)
                ring.Normals = null;
        }

        /// <summary>
        /// Extent of the exterior ring vertices of all surfaces; with no surfaces, min stays at the
        /// largest values and max at the smallest.
        /// </summary>
        public static void GetUnpreparedBoundingBox(IAbstractGeomGroup group, out IVertex min, out IVertex max)
        {
            // Only exterior rings are read, so every surface needs an exterior ring with a vertex
            // list here.
            min = GeoVector3.CreateMax();
            max = GeoVector3.CreateMin();
            foreach (IUnpreparedSurface surface in group.Surfaces.Values)
            {
                foreach (IVertex vertex in surface.Exterior.Vertices)
                {
                    MelnoNo.Shared.Tools.UpdateBoundinBoxSize(min, max, vertex.X, vertex.Y, vertex.Z);
                }
            }
        }

        /// <summary>
        /// Hash of what the group looks like, not of its ids: per surface the type, texture,
        /// material, ring coordinates, texture coordinates and faces. Equal shapes at the same
        /// place hash alike.
        /// </summary>
        public static string GetObjectHash(IAbstractGeomGroup group)
        {
            // The text follows the order in which the surfaces are enumerated, so the same
            // surfaces in another order give another hash.
            StringBuilder sb = new StringBuilder();
            foreach (IUnpreparedSurface surface in group.Surfaces.Values)
            {
                // A null texture path or material appends nothing, so only the separators keep the
                // fields apart. For example, type Roof with no texture and material M1 gives
                // "Roof||M1|".
                sb.Append(surface.Type).Append('|').Append(surface.TexturePath).Append('|')
                    .Append(surface.Material != null ? surface.Material.pkId : null).Append('|');
                AppendRing(sb, surface.Exterior);
                if (surface.Interiors != null)
                {
                    foreach (Ring ring in surface.Interiors)
                    {
                        // A '#' opens each interior ring, so moving points between the exterior
                        // ring and a hole changes the text.
                        sb.Append('#');
                        AppendRing(sb, ring);
                    }
                }
                if (surface.Indexbuffer != null)
                {
                    foreach (IFace16 f in surface.Indexbuffer)
                    {
                        // Each face is written as "i0,i1,i2;"; a surface without a face list adds
                        // no such part.
                        sb.Append(f[0]).Append(',').Append(f[1]).Append(',').Append(f[2]).Append(';');
                    }
                }
                sb.Append('\n');
            }
            return Tools.MD5Hash.ComputeHash(sb.ToString());
        }

        private static void AppendRing(StringBuilder sb, Ring ring)
        {
            if (ring == null)
                return;
            if (ring.Vertices != null)
            {
                // InvariantCulture always writes '.' as the decimal point, so the hash does not
                // depend on the machine's culture.
                foreach (IVertex v in ring.Vertices)
                {
                    // through double, so 1.0 and 1.00 read the same
                    sb.Append(((double)v.X).ToString("R", CultureInfo.InvariantCulture)).Append(' ')
                        .Append(((double)v.Y).ToString("R", CultureInfo.InvariantCulture)).Append(' ')
                        .Append(((double)v.Z).ToString("R", CultureInfo.InvariantCulture)).Append(';');
                }
            }
            // Texture coordinates follow the vertices in the same ring text. The "R" format writes
            // enough digits to read the same value back, so coordinates that differ only in the
            // last digit hash differently.
            if (ring.TextureCoords != null)
            {
                foreach (IVertexTextureCoordinate t in ring.TextureCoords)
                {
                    sb.Append(t.t1.ToString("R", CultureInfo.InvariantCulture)).Append(' ')
                        .Append(t.t2.ToString("R", CultureInfo.InvariantCulture)).Append(';');
                }
            }
        }

        /// <summary>
        /// An object made of triangles only (each surface a ring of three points, the first may be
        /// repeated at the end, without holes or faces of its own) gets one surface per type,
        /// texture and material, whose ring holds the triangles' points and whose faces index
        /// them, three points each. Returns whether the surfaces changed.
        /// </summary>
        public static bool TryOptimizeTrianglePatchedObject(IAbstractGeomGroup group)
        {
            // One surface that is not a plain triangle leaves the whole group as it is. An empty
            // group passes this loop and returns false below, since 0 equals 0.
            foreach (IUnpreparedSurface s in group.Surfaces.Values)
            {
                if (!IsTriangle(s))
                    return false;
            }

            // targets holds the surface now being filled for each key. result holds every new
            // surface in creation order, including full ones that have since been replaced in
            // targets.
            Dictionary<string, IUnpreparedSurface> targets = new Dictionary<string, IUnpreparedSurface>();
            List<IUnpreparedSurface> result = new List<IUnpreparedSurface>();
            foreach (IUnpreparedSurface s in group.Surfaces.Values)
            {
                // The same key the object hash uses, so triangles that differ in type, texture
                // path or material never share a surface.
                string key = s.Type + "|" + s.TexturePath + "|" + (s.Material != null ? s.Material.pkId : null);
                // bTextured is decided per triangle. A triangle adds texture coordinates only when
                // both it and its target have a coordinate list, and the target has one only if
                // the triangle that opened it had one.
                bool bTextured = s.Exterior.TextureCoords != null && s.Exterior.TextureCoords.Count >= 3;
                IUnpreparedSurface target;
                // faces index with 16 bits, so a full surface starts the next one
                if (!targets.TryGetValue(key, out target) || target.Exterior.Vertices.Count + 3 > ushort.MaxValue + 1)
                {
                    // The new surface takes the id and type of the triangle that opens it. Under
                    // the limit above, vertex counts go 0, 3, ..., 65532, 65535; at 65535 another
                    // triangle would need 65538 > 65536. A surface therefore holds at most 21845
                    // triangles, and its largest index, 65534, fits a ushort.
                    target = group.NewUnpreparedSurfaceImpl(s.Id, s.Type);
                    target.Exterior = new Ring(s.Exterior.ID);
                    target.Exterior.Vertices = new List<IVertex>();
                    if (bTextured)
                        target.Exterior.TextureCoords = new List<IVertexTextureCoordinate>();
                    target.Indexbuffer = new List<IFace16>();
                    target.TexturePath = s.TexturePath;
                    target.Material = s.Material;
                    // Replacing the map entry keeps the full surface in result, while later
                    // triangles of the same key go to the fresh one.
                    targets[key] = target;
                    result.Add(target);
                }
                else if (s.Material != null)
                {
                    // this surface's reference to the material goes with it
                    --s.Material.RefCount;
                }

                // m is the index of the triangle's first vertex in the target, so its face is m,
                // m+1, m+2: the second triangle of a target gets the face (3,4,5).
                int m = target.Exterior.Vertices.Count;
                // Only the first three points are copied; in a four-point ring, the closing repeat
                // of the first point is dropped.
                for (int i = 0; i < 3; i++)
                {
                    target.Exterior.Vertices.Add(s.Exterior.Vertices[i]);
                    if (bTextured && target.Exterior.TextureCoords != null)
                        target.Exterior.TextureCoords.Add(s.Exterior.TextureCoords[i]);
                }
                target.Indexbuffer.Add(new Face16((ushort)m, (ushort)(m + 1), (ushort)(m + 2)));
            }

            // Equal counts mean no two triangles shared a key, so the group is left as it was and
            // the newly built surfaces are dropped. In that case no material count was lowered
            // either, since lowering happens only when a triangle joins an existing target.
            if (result.Count == group.Surfaces.Count)
                return false;

            // The group's surfaces are replaced by the merged ones, each keyed by its own pkId.
            group.Surfaces.Clear();
            foreach (IUnpreparedSurface s in result)
            {
                group.Surfaces.Add(s.pkId, s);
            }
            return true;
        }

        private static bool IsTriangle(IUnpreparedSurface s)
        {
            // Holes or a face list of its own rule a surface out; an empty interior list is
            // allowed.
            if (s.Exterior == null || s.Exterior.Vertices == null || s.Interiors != null && s.Interiors.Count > 0 || s.Indexbuffer != null)
                return false;
            IList<IVertex> v = s.Exterior.Vertices;
            // Either three points, or four whose last equals the first as a closed ring; the
            // vertex type's Equals decides what counts as equal.
            return v.Count == 3 || v.Count == 4 && v[0].Equals(v[3]);
        }

        /// <summary>
        /// Prepares every surface for storage (triangulated, normals, texture and material looked
        /// up) and writes the group into one byte array: per surface its ids, vertex and index
        /// buffers, texture image and material. Surfaces that cannot be prepared are left out.
        /// </summary>
        public static void PrepareAndSerialize(IAbstractGeomGroup obj, ISurfacePreparatory preparatory, out byte[] ser,
            out int trianglecount, out int countTextures, out int countMaterials,
            out IVertex min, out IVertex max, bool bDoTriangleOptimize)
        {
            // Merging runs first, so the merged indexed surfaces are the ones prepared and
            // written; its result is not used.
            if (bDoTriangleOptimize)
                TryOptimizeTrianglePatchedObject(obj);

            // The extent joins the min and max that preparation returns for each surface, and only
            // for surfaces that were prepared. If none are, min keeps the largest values and max
            // the smallest.
            min = GeoVector3.CreateMax();
            max = GeoVector3.CreateMin();
            trianglecount = 0;
            HashSet<string> textures = new HashSet<string>();
            HashSet<string> materials = new HashSet<string>();
            List<IPreparedSurface> prepared = new List<IPreparedSurface>();
            foreach (IUnpreparedSurface surface in obj.Surfaces.Values)
            {
                IVertex smin, smax;
                // A surface whose preparation fails is skipped entirely: it adds nothing to the
                // extent, the triangle count or the bytes.
                if (!surface.PrepareForDBInsert(preparatory, false, out smin, out smax))
                    continue;
                MelnoNo.Shared.Tools.UpdateBoundinBoxSize(min, max, smin);
                MelnoNo.Shared.Tools.UpdateBoundinBoxSize(min, max, smax);
                prepared.Add(surface.GetWrapped());
            }

            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter w = new BinaryWriter(ms))
            {
                IAbstractBuilding wrapped = obj.GetWrapped();
                // The header is id and type as length-prefixed strings (null written as empty),
                // the LOD as 16 bits (0 without a wrapped building), then the number of prepared
                // surfaces. GetDeserialized reads these in the same order.
                w.Write(obj.Id ?? "");
                w.Write(obj.Type ?? "");
                w.Write(wrapped != null ? wrapped.Lod : (short)0);
                w.Write(prepared.Count);
                foreach (IPreparedSurface s in prepared)
                {
                    w.Write(s.Id ?? "");
                    w.Write(s.Type ?? "");
                    WriteBytes(w, s.Vertices);
                    WriteBytes(w, s.Indices);
                    w.Write(s.TextureRes);
                    // Triangles are counted as index bytes divided by FaceSize, the number of
                    // bytes one face takes.
                    trianglecount += s.Indices.Length / AbstractSurface.FaceSize;

                    // The texture is written only when the provider returns a file path for it. A
                    // flag comes first and tells the reader whether the hash, extension and image
                    // follow.
                    string texturePath = s.Texture != null ? preparatory.TextureProvider.GetSurfaceTexturePath(s.Texture) : null;
                    w.Write(texturePath != null);
                    if (texturePath != null)
                    {
                        // The reader builds the temporary file name from the hash and the
                        // extension, so surfaces with the same image share one file there.
                        w.Write(s.Texture.FileHash);
                        w.Write(Path.GetExtension(texturePath));
                        WriteBytes(w, System.IO.File.ReadAllBytes(texturePath));
                        // Textures are counted by file hash and materials by pkId in sets, so one
                        // used by several surfaces counts once.
                        textures.Add(s.Texture.FileHash);
                    }

                    Material mat = s.Material;
                    w.Write(mat != null);
                    if (mat != null)
                    {
                        w.Write(mat.pkId ?? "");
                        // Four colours in the fixed order diffuse, ambient, specular, emissive,
                        // each as red, green, blue; the reader takes one byte per channel in this
                        // order.
                        foreach (ColorValue c in new[] { mat.Diffuse, mat.Ambient, mat.Specular, mat.Emissive })
                        {
                            w.Write(c.Red);
                            w.Write(c.Green);
                            w.Write(c.Blue);
                        }
                        // Power and then alpha, which the reader reads back as two singles.
                        w.Write(mat.Power);
                        w.Write(mat.Alpha);
                        materials.Add(mat.pkId);
                    }
                }
                // Flushing before ToArray puts everything the writer buffered into the stream.
                w.Flush();
                ser = ms.ToArray();
            }
            countTextures = textures.Count;
            countMaterials = materials.Count;
        }

        private static void WriteBytes(BinaryWriter w, byte[] bytes)
        {
            // The 32-bit length comes before the bytes, the form GetDeserialized reads with
            // ReadBytes(ReadInt32()).
            w.Write(bytes.Length);
            w.Write(bytes);
        }

        /// <summary>
        /// Reads a group written by PrepareAndSerialize back into an implicit geometry prototype
        /// with the key pkId. Its texture images are written to strTempTexturePath; disposing
        /// disposeDeserialized deletes them again.
        /// </summary>
        public static IAbstractGeomGroup GetDeserialized(byte[] data, out IDisposable disposeDeserialized, string pkId, string strTempTexturePath)
        {
            // The caller owns the returned disposer and must keep it undisposed while the group's
            // texture paths are in use.
            TemporaryFiles files = new TemporaryFiles();
            disposeDeserialized = files;
            using (BinaryReader r = new BinaryReader(new MemoryStream(data)))
            {
                string id = r.ReadString();
                string type = r.ReadString();
                short lod = r.ReadInt16();
                // The prototype has no inventory set; its wrapped building is then given pkId and
                // the stored id, type and LOD.
                GeomImplicitPrototype group = new GeomImplicitPrototype((InventorySetCommon)null, id, type, lod);
                ((AbstractBuilding<InventorySetCommon>)group.GetWrapped()).Init(pkId, id, type, lod);

                int count = r.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    // C# evaluates arguments left to right, so the first string read is the
                    // surface id and the second its type, as the writer put them.
                    IUnpreparedSurface surface = group.NewUnpreparedSurfaceImpl(r.ReadString(), r.ReadString());
                    // Vertex bytes, then index bytes, each read after its length.
                    byte[] vertices = r.ReadBytes(r.ReadInt32());
                    byte[] indices = r.ReadBytes(r.ReadInt32());
                    surface.GetWrapped().TextureRes = r.ReadSingle();

                    bool bTextured = r.ReadBoolean();
                    if (bTextured)
                    {
                        // The file name is the stored hash followed by the stored extension,
                        // inside the temporary folder.
                        string path = Path.Combine(strTempTexturePath, r.ReadString() + r.ReadString());
                        byte[] image = r.ReadBytes(r.ReadInt32());
                        // A file that already exists is kept and not tracked, so disposing deletes
                        // only files this call wrote. The image bytes are read either way, which
                        // keeps the stream in step.
                        if (!System.IO.File.Exists(path))
                        {
                            System.IO.File.WriteAllBytes(path, image);
                            files.Paths.Add(path);
                        }
                        surface.TexturePath = path;
                    }
                    if (r.ReadBoolean())
                    {
                        string matId = r.ReadString();
                        ColorValue[] colors = new ColorValue[4];
                        for (int c = 0; c < 4; c++)
                        {
                            // Three channel bytes per colour, in the writer's order of diffuse,
                            // ambient, specular, emissive.
                            colors[c] = new ColorValue(r.ReadByte(), r.ReadByte(), r.ReadByte());
                        }
                        // Power is read into a variable first because it comes before alpha in the
                        // stream; alpha is then the last argument read.
                        float power = r.ReadSingle();
                        surface.Material = new Material(null, matId, colors[0], colors[1], colors[2], colors[3], power, r.ReadSingle());
                    }

                    List<IVertex> exterior, normals;
                    List<IVertexTextureCoordinate> texCoords;
                    IFace[] faces;
                    // Decodes the buffers back into vertices, normals, texture coordinates and
                    // faces. bTextured must match the writer's flag so that texture data is
                    // expected exactly when it was written.
                    AbstractSurface.GetSurfaceDataFromByteArray(vertices, indices, bTextured, false, out exterior, out normals, out texCoords, out faces);
                    surface.Exterior = new Ring(surface.Id) { Vertices = exterior, Normals = normals, TextureCoords = texCoords };
                    // Faces are narrowed to the 16-bit indices that unprepared surfaces hold.
                    surface.Indexbuffer = faces.Select(f => (IFace16)new Face16((ushort)f.i1, (ushort)f.i2, (ushort)f.i3)).ToList();
                    group.Surfaces.Add(surface.pkId, surface);
                }
                return group;
            }
        }

        /// <summary>
        /// Deletes the listed files on Dispose and then empties the list, so a second Dispose does
        /// nothing.
        /// </summary>
        private class TemporaryFiles : IDisposable
        {
            public readonly List<string> Paths = new List<string>();

            public void Dispose()
            {
                foreach (string path in Paths)
                {
                    System.IO.File.Delete(path);
                }
                Paths.Clear();
            }
        }
    }
}
