/*
 * Wraps a MelnoNo document in a zip archive that holds one entry, named after the identifier plus
 * .gml. Writing compresses either the inherited stream or the text the base class renders. Reading
 * is done by the temp-path constructor through SerializeFromStream, which extracts that single
 * entry into memory or, for large entries, into a temporary file. GetAsMelnoNoStream exposes the
 * extracted data, and Dispose closes it and deletes any temporary file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ionic.Zip;
using MelnoNo.Shared;
using MelnoNo.Shared.Common_Interfaces;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Shared.Classes
{
    /// <summary>
    /// Class extending MelnoNoSemantic with ZIPPYGML feature. Uses IONIC.zip library.
    /// </summary>
    public class MelnoNozipSemantic : MelnoNoSemantic
    {
        /// <summary>
        /// Before reading, this is the folder for large extractions. After reading, it holds the
        /// temporary file's path, or null when extraction went to memory, which is what Dispose
        /// checks.
        /// </summary>
        private string _tempPath;

        private Stream m_DecompressedStream;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MelnoNozipSemantic(MelnoNoSemantic gml)
        {
            if (gml.m_XML != null)
            {
                // The copy keeps only the text produced by the source object's ToString, not the
                // object itself. A stream, by contrast, is shared by reference.
                m_XML = gml.XML;
            }

            if (gml.m_XmlStream != null)
            {
                m_XmlStream = gml.m_XmlStream;
            }

            m_ID = gml.GetID();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MelnoNozipSemantic(string xml, string id)
            : base(xml, id)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MelnoNozipSemantic(Stream s, string id, SemanticType type, string tempPath)
        {
            // This must be set before SerializeFromStream runs, because it decides where
            // extraction goes.
            _tempPath = tempPath;
            SerializeFromStream(s, id, type);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Stream GetAsMelnoNoStream()
        {
            if (m_DecompressedStream == null)
                throw new Exception(MethodInfo.GetCurrentMethod().ToString());

            return m_DecompressedStream;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override SemanticType GetSemanticType()
        {
            return SemanticType.ZippyGML;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SerializeToStream(Stream stream, out List<Warning> occuredWarnings)
        {
            Stream inStream;
            if (m_XmlStream == null)
            {
                inStream = new MemoryStream();
                base.SerializeToStream(inStream, out occuredWarnings);
                inStream.Position = 0;
            }
            else
            {
                // A caller-supplied stream is rewound when it can seek, so the zip entry reads it whole.
                inStream = m_XmlStream;
                if (inStream.CanSeek)
                    inStream.Position = 0;
                occuredWarnings = null;
            }


            ZipFile f = new ZipFile();
            // The open delegate hands over inStream, and the empty close delegate keeps the
            // library from closing it, so a caller-supplied stream stays usable.
            f.AddEntry(m_ID + ".gml", (a) => { return inStream; }, (a, b) => { });
            f.Save(stream);
            f.Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SerializeFromStream(Stream s, string id, SemanticType type)
        {
            this.m_ID = id;

            using (ZipFile f = ZipFile.Read(s))
            {
                m_DecompressedStream = null;
                foreach (ZipEntry e in f)
                {
                    if (e.FileName != m_ID + ".gml")
                        throw new Exception("Filename of object in .zip file has different ID, perhaps multiple objects in semantic?");

                    if (m_DecompressedStream != null)
                        throw new Exception("Already decompressed?");

                    // 5 << 20 is 5,242,880 bytes. With a temp folder given, an entry compressed to
                    // 6 MiB goes to a file, while one of 1 MiB stays in memory.
                    if (_tempPath != null && e.CompressedSize > 5 << 20)
                    {
                        if (!Directory.Exists(_tempPath))
                            Directory.CreateDirectory(_tempPath);

                        string tmp = Path.Combine(_tempPath, id + ".tmp");
                        // The folder is overwritten with the file's full path, so Dispose later
                        // deletes exactly this file.
                        _tempPath = tmp;

                        m_DecompressedStream = new FileStream(tmp, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                    }
                    else
                    {
                        m_DecompressedStream = new MemoryStream();
                        _tempPath = null;
                    }
                    e.Extract(m_DecompressedStream);
                }
            }

            // Rewound so readers of GetAsMelnoNoStream start at the first byte.
            m_DecompressedStream.Position = 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Dispose()
        {
            if (m_DecompressedStream != null)
            {
                // Closed before the delete below, since an open FileStream would still hold the
                // temporary file.
                m_DecompressedStream.Close();
                m_DecompressedStream.Dispose();
                m_DecompressedStream = null;
            }

            if (_tempPath != null && File.Exists(_tempPath))
                File.Delete(_tempPath);
        }
    }
}
