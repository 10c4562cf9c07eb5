/*
 * Reads and writes a binary mesh file that has a 16-byte header (vertex count, face count, an
 * index-width flag byte, three zero bytes, an extension length), optional extension bytes, a
 * vertex buffer and then an index buffer. To write, GetVBAndIBWriter creates the file and writes a
 * placeholder header, the caller writes both buffers, and WriteHeader then goes back to the start
 * and patches the counts. To read, InitReadBuffer reads and checks the header once from a supplied
 * stream, and the GetRawBufferArrays methods read the two buffers after it. Close flushes any
 * writer before disposing the stream.
 */
using System.IO;
using System;
using System.Runtime.CompilerServices;

namespace Shared.CCF3
{
    public class CCB : IDisposable
    {
        /// <summary>
        /// Used only on the write path; nothing is opened until GetVBAndIBWriter runs.
        /// </summary>
        private readonly string m_Path;
        private readonly long m_StreamStartPos;
        /// <summary>
        /// Count of extra bytes after the fixed 16 header bytes; set only by ReadHeader, so a new
        /// writer writes 0 here.
        /// </summary>
        private uint HeaderExtensionLength;
        private BinaryReader m_Reader;
        /// <summary>
        /// Owned by this object: Close disposes it, including a stream passed to the constructor.
        /// </summary>
        private Stream m_Stream;
        private BinaryWriter m_Writer;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CCB(string path)
        {
            m_Path = path;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CCB(Stream readStream)
        {
            // The stream is expected to be positioned at the header, because ReadHeader starts
            // reading from the current position.
            m_Stream = readStream;
            m_StreamStartPos = m_Stream.Position;
        }

        private int vertexCount;

        public int VertexCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return vertexCount; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { vertexCount = value; }
        }

        private int faceCount;

        public int FaceCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return faceCount; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { faceCount = value; }
        }

        private bool has32BitIndices;
        public bool Has32BitIndices
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return has32BitIndices; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { has32BitIndices = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Close()
        {
            // Nulling the stream below turns a second Close or Dispose into a no-op.
            if (m_Stream != null)
            {
                // if we wrote something then be sure to flush stream first! otherwise CCB data could be corrupt
                if (m_Writer != null)
                    m_Writer.Flush();

                m_Stream.Dispose();
                m_Stream = null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteHeader(int iVertexCount, int iFaceCount, bool bNeed32BitIndexbuffer)
        {
            VertexCount = iVertexCount;
            FaceCount = iFaceCount;
            Has32BitIndices = bNeed32BitIndexbuffer;

            //write actual header
            m_Writer.Flush();
            m_Stream.Position = 0;


            m_Writer.Write(iVertexCount);
            m_Writer.Write(iFaceCount);
            // When false, the flag byte is not rewritten and keeps the value the placeholder
            // header gave it.
            if (bNeed32BitIndexbuffer)
                m_Writer.Write((byte)1);
            m_Writer.Flush();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BinaryWriter GetVBAndIBWriter()
        {
            // FileMode.Create replaces any existing file at the path.
            if (m_Stream == null)
                m_Stream = new FileStream(m_Path, FileMode.Create);

            if (m_Writer == null)
            {
                m_Writer = new BinaryWriter(m_Stream);
                // The placeholder reserves the header bytes so buffer data lands after them; it
                // runs only once, when the writer is first created.
                WriteFakeHeader();
            }

            return m_Writer;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public long GetFileLength()
        {
            if (m_Stream != null)
                return m_Stream.Length;
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteFakeHeader()
        {
            // Uses the current property values, which are zero on a fresh instance until
            // WriteHeader sets them.
            m_Writer.Write(VertexCount);
            m_Writer.Write(FaceCount);
            m_Writer.Write((byte)(Has32BitIndices ? 1 : 0));
            m_Writer.Write((byte)0);
            m_Writer.Write((byte)0);
            m_Writer.Write((byte)0);
            m_Writer.Write(HeaderExtensionLength);
        }

        public int HeaderSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return 4 + 4 + 4 + 4 + (int)HeaderExtensionLength; }
        }

        /// <summary>
        /// AFTER initialization of header/vertexcount/etc.
        /// </summary>
        public int VBSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return VertexCount * ((4 * 3) + (4 * 3) + (4 * 2)); }
        }
        /// <summary>
        /// AFTER initialization of header/vertexcount/etc.
        /// </summary>
        public int IBSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return FaceCount * 3 * (Has32BitIndices ? 4 : 2); }
        }

        /// <summary>
        /// AFTER initialization of header/vertexcount/etc.
        /// </summary>
        public long TotalVariantFileLength
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return HeaderSize + VBSize + IBSize; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetRawBufferArrays(out byte[] VB, out int VBLength, out byte[] IB, out int IBLenght)
        {
            // Header is read on the first call only; a second call reads the next bytes of the
            // stream instead of the same buffers.
            InitReadBuffer();
            VB = m_Reader.ReadBytes(VBSize);
            IB = m_Reader.ReadBytes(IBSize);
            VBLength = VBSize;
            IBLenght = IBSize;
        }

        /// <summary>
        /// Static, so every instance shares and overwrites these arrays.
        /// </summary>
        private static byte[] biggestVB;
        private static byte[] biggestIB;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DisposeHeapFragmentationArrays()
        {
            biggestIB = null;
            biggestVB = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetRawBufferArrays_HeapFragmentationFriendly(out byte[] VB, out int VBLength, out byte[] IB, out int IBLenght)
        {
            // Returned arrays are these shared ones, so their contents change on the next call,
            // and they may be longer than VBLength or IBLength, with stale bytes past those
            // lengths.
            InitReadBuffer();
            // store the biggest IB array and VB array and force GC to throw them away whenever a new array with bigger size is requested

            if (biggestVB == null && biggestIB == null)
            {
                VB = biggestVB = m_Reader.ReadBytes(VBSize);
                IB = biggestIB = m_Reader.ReadBytes(IBSize);
                VBLength = VBSize;
                IBLenght = IBSize;
                return;
            }

            // Assumes both arrays were set by an earlier call; sizes equal to or below the stored
            // length reuse the existing array.
            int oldVBSize = biggestVB.Length;
            int oldIBSize = biggestIB.Length;
            bool bShouldWarn = false;
            if (VBSize > oldVBSize)
            {
                // reference to the only array now allows GC collector to free the memory
                biggestVB = null;
                // 5242880 is 5 × 1024 × 1024 bytes of growth.
                bShouldWarn |= (VBSize - oldVBSize > 5242880);
            }
            if (IBSize > oldIBSize)
            {
                // reference to the only array now allows GC collector to free the memory
                biggestIB = null;
                bShouldWarn |= (IBSize - oldIBSize > 5242880);
            }
            // New arrays are sized exactly to the request, so a VB growing from 32000 to 64000
            // bytes gets a 64000-byte array.
            if (VBSize > oldVBSize)
            {
                biggestVB = new byte[VBSize];
            }
            if (IBSize > oldIBSize)
            {
                biggestIB = new byte[IBSize];
            }
            ReadFully(biggestVB, VBSize);
            ReadFully(biggestIB, IBSize);
            VB = biggestVB;
            VBLength = VBSize;
            IB = biggestIB;
            IBLenght = IBSize;
        }

        private void ReadFully(byte[] buffer, int count)
        {
            int offset = 0;
            // Stream.Read may return fewer bytes than asked, so it loops; at end of stream it
            // stops and leaves the rest of the buffer unchanged.
            while (offset < count)
            {
                int read = m_Stream.Read(buffer, offset, count - offset);
                if (read <= 0)
                    break;
                offset += read;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitReadBuffer()
        {
            if (m_Reader == null)
            {
                if (m_Stream == null)
                    throw new Exception("this.Path not yet created; only a neverending file would work ;)");
                m_Reader = new BinaryReader(m_Stream);
                ReadHeader();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadHeader()
        {
            VertexCount = m_Reader.ReadInt32();
            FaceCount = m_Reader.ReadInt32();
            var hasProps = m_Reader.ReadByte();
            Has32BitIndices = (hasProps != 0);
            m_Reader.ReadByte();
            m_Reader.ReadByte();
            m_Reader.ReadByte();
            HeaderExtensionLength = m_Reader.ReadUInt32();

            // Negative counts would make the size products negative and pass the range checks
            // below.
            if (VertexCount < 0 || FaceCount < 0)
                throw new CCF3ConsistencyException("CCB header contains a negative vertex or face count");

            // Computed as long so large counts cannot overflow: 100,000,000 vertices give
            // 3,200,000,000 bytes, which exceeds int.MaxValue and throws.
            long vbSize = (long)VertexCount * ((4 * 3) + (4 * 3) + (4 * 2));
            long ibSize = (long)FaceCount * 3 * (Has32BitIndices ? 4 : 2);
            // Capping the extension at int.MaxValue - 16 keeps the int cast in HeaderSize plus the
            // 16 fixed bytes from overflowing.
            if (vbSize > int.MaxValue || ibSize > int.MaxValue || HeaderExtensionLength > int.MaxValue - 16)
                throw new CCF3ConsistencyException("CCB header sizes exceed the supported range");

            // Only seekable streams expose Length, so non-seekable ones skip this check.
            if (m_Stream.CanSeek)
            {
                long remaining = m_Stream.Length - m_Stream.Position;
                if ((long)HeaderExtensionLength + vbSize + ibSize > remaining)
                    throw new CCF3ConsistencyException("CCB header sizes exceed the available data");
            }

            //skip
            if (HeaderExtensionLength != 0)
                m_Stream.Position = (long)m_Stream.Position + (long)HeaderExtensionLength;
        }
    }
}
