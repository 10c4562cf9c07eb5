/*
 * Lays out a single binary container: a header holding the common part's start and size, a variant
 * count, one start/size pair per variant and an extension length, followed by the common data and
 * then each variant's data. The path and stream constructors parse the header through Read and
 * keep the stream open, so GetVariantStream can hand out bounded views of part 0 (common) or parts
 * 1..n (variants). Building uses the count constructor, then AddCommon once, then AddVariant per
 * declared variant, tracking the running end offset in m_curPosition. Write then emits the header
 * and copies the source files in that same order.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using Shared.Core.Common;
using Shared.Core;
using Shared.MemoryMapping;
using Shared.Classes;
using Shared.Formats.TriagonalMatrix;

namespace Shared.CCF3
{
    /// <summary>
    /// Helper class to store and access .ccf files.
    /// Use ICCFSerializable interface to read/write your files.
    /// </summary>
    public class Container : ICCFSerializable, IDisposable
    {
        public const uint HeaderExtensionLength = 0;

        /// <summary>
        /// Common data begins immediately after the header, so its offset depends on the declared
        /// variant count.
        /// </summary>
        public long CommonStart => HeaderLength;
        public long CommonSize { get; private set; }
        public int VariantCount { get; private set; }
        /// <summary>
        /// V1 is the absolute offset of a variant in the container and V2 its length in bytes;
        /// entry k describes variant index k+1.
        /// </summary>
        public List<Pair<long>> VariantStart_Size { get; private set; }
        
        private readonly string m_Path;
        private readonly List<string> m_PathVariant;
        private string m_PathCommon;
        private Stream m_PathStream;
        /// <summary>
        /// Absolute end offset of the data added so far; -1 means nothing has been added yet, which
        /// is the only state in which AddCommon is accepted.
        /// </summary>
        private long m_curPosition;

        /// <summary>
        /// Number of variants the header reserves room for; while building, VariantCount counts
        /// those actually added.
        /// </summary>
        private int m_iTotalVariants;

        /// <summary>
        /// 8 bytes common start, 8 bytes common size, 4 bytes count, 16 bytes per variant and 4
        /// bytes extension length; with 3 variants that is 20 + 48 + 4 = 72 bytes.
        /// </summary>
        public long HeaderLength => 20 + m_iTotalVariants * 16 + 4;


        public Container(string containerPath)
        {
            m_Path = containerPath;
            m_PathStream = FileStreamFactory.GetNewFileStream(
                containerPath, FileMode.Open, FileAccess.Read, FileShare.Read);
            BinaryReader r = new BinaryReader(m_PathStream);
            Read(r);
        }

        public Container(Stream fs)
        {
            m_Path = null;
            // For a non-file stream m_Path stays null, so the stream cannot later be reopened from
            // a path.
            if (fs is FileStream)
            {
                m_Path = ((FileStream)fs).Name;
            }
            m_PathStream = fs;
            BinaryReader r = new BinaryReader(m_PathStream);
            Read(r);
        }

        public Container(int variantCount)
        {
            m_iTotalVariants = variantCount;
            VariantStart_Size = new List<Pair<long>>(variantCount);
            m_PathVariant = new List<string>(variantCount);
            m_curPosition = -1;
        }

        public void Read(BinaryReader r)
        {
            long tmp = r.ReadInt64();
            CommonSize = r.ReadInt64();
            VariantCount = m_iTotalVariants = r.ReadInt32();

            VariantStart_Size = new List<Pair<long>>(VariantCount);

            for (int v = 0; v < VariantCount; v++)
            {
                long start = r.ReadInt64();
                long size = r.ReadInt64();
                VariantStart_Size.Add(new Pair<long>(start, size));
            }

            // Extension bytes are skipped unread, leaving the stream just past the header.
            uint ext = r.ReadUInt32();
            r.BaseStream.Position += ext;

            // The stored common start must equal the length computed from the variant count,
            // otherwise the header is rejected.
            if (tmp != CommonStart)
            {
                throw new Exception("Read ERR, diff start pointer");
            }
        }

        public void ConsistencyCheck()
        {
        }

        public void Write(BinaryWriter w)
        {
            // Every variant declared in the count constructor must have been added before writing.
            if (VariantCount != m_iTotalVariants)
            {
                throw new Exception(
                    "Write ERR, for this Container are these Variants assigned (probably because Read was called but not Add afterwards)");
            }
            w.Write(CommonStart);
            w.Write(CommonSize);
            w.Write(VariantCount);

            foreach (var sp in VariantStart_Size)
            {
                long start = sp.V1;
                long size = sp.V2;
                w.Write(start);
                w.Write(size);
            }

            w.Write((uint) 0);
            // Flush before copying so the header bytes reach the base stream ahead of the copied
            // data.
            w.Flush();

            // write Common Data
            if (m_PathCommon != null)
            {
                using (FileStream fs =
                    new FileStream(m_PathCommon, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    CoreTools.CopyStream(fs, w.BaseStream);
                }
            }

            // write Addon Data
            foreach (string path in m_PathVariant)
            {
                if (path == null)
                {
                    continue;
                }
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    CoreTools.CopyStream(fs, w.BaseStream);
                }
            }
            // m_curPosition holds offsets from the container start, so this check also requires
            // the writer to begin at position 0.
            if (w.BaseStream.Position != m_curPosition)
            {
                throw new Exception("Write ERR, different amount data writen than saved in Header");
            }
        }

        public void Dispose()
        {
            if (m_PathStream != null)
            {
                CoreTools.SaveDispose(ref m_PathStream);
            }
        }

        public Stream GetVariantStream(int iVariant)
        {
            if (m_PathStream == null)
            {
                m_PathStream = FileStreamFactory.GetNewFileStream(
                    m_Path, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            // Index 0 is the common block and index n maps to VariantStart_Size[n-1]; every
            // returned view wraps the same shared stream, positioned here at the part's start.
            if (iVariant == 0)
            {
                m_PathStream.Position = CommonStart;
                return new StreamPartOfStream(m_PathStream, CommonSize);
            }
            var p = VariantStart_Size[iVariant - 1];
            m_PathStream.Position = p.V1;
            return new StreamPartOfStream(m_PathStream, p.V2);
        }
        public long GetAbsolutVariantStreamOffset(int iVariant)
        {
            if (m_PathStream == null)
            {
                m_PathStream = FileStreamFactory.GetNewFileStream(
                    m_Path, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            if (iVariant == 0)
            {
                return CommonStart;
            }
            // An out-of-range index triggers a debugger break before the list lookup.
            if ((iVariant - 1) >= VariantStart_Size.Count || (iVariant - 1) < 0)
            {
                Debugger.Break();
            }
            var p = VariantStart_Size[iVariant - 1];
            return p.V1;
        }

        public void AddCommon(string path, long commonSize)
        {
            // Common data must be added first, before any variant.
            if (m_curPosition != -1)
            {
                throw new Exception("Already Data added");
            }
            m_PathCommon = path;
            CommonSize = commonSize;
            // Example: 2 variants give a 56-byte header, and a 100-byte common part moves the end
            // to 156.
            m_curPosition = CommonStart + CommonSize;
        }

        public void AddVariant(string path, long variantSize)
        {
            // Without AddCommon, variants start right after the header and the common size stays
            // 0.
            if (m_curPosition == -1)
            {
                m_curPosition = CommonStart;
            }
            // Throws once more variants are added than the count constructor declared; the counter
            // has already been incremented by then.
            if (++VariantCount > m_iTotalVariants)
            {
                throw new Exception();
            }
            m_PathVariant.Add(path);
            // A null path records start 0 and is skipped by Write, so no bytes are copied for it.
            if (path == null)
            {
                VariantStart_Size.Add(new Pair<long>(0, variantSize));
            }
            else
            {
                VariantStart_Size.Add(new Pair<long>(m_curPosition, variantSize));
            }
            // Continuing the AddCommon example, a 40-byte variant starts at 156 and the next one
            // at 196.
            m_curPosition += variantSize;
        }
    }
}
