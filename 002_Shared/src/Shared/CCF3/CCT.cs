/*
 * Packs a list of texture files into one container file and reads back where each texture sits.
 * The header is a 32-bit texture count, one 16-byte (offset, length) pair per texture, and a
 * 32-bit extension length, with the raw texture bytes after it. Write reserves the pair table with
 * zeros, appends each file, then seeks back to fill the table. The stream constructor runs Read,
 * which turns the stored offsets into absolute positions. Only an instance built that way may call
 * GetAbsolutTexturePosition.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using MelnoNo.Shared.Common_Classes;
using CoreTools = MelnoNo.Shared.Tools;

namespace Shared.CCF3
{
    public class CCT
    {
        /// <summary>
        /// Set only by the stream constructor, after Read has finished, so instances from the empty
        /// constructor or a failed read never pass the check in GetAbsolutTexturePosition.
        /// </summary>
        private readonly bool m_bReadInitiaded;
        /// <summary>
        /// Each pair is (start, size). After Read, start is absolute. During Write the array is
        /// allocated but the written values go to the file only.
        /// </summary>
        private Pair<long>[] m_TexturePositions;
        public int TextureCount { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
        public int HeaderExtensionLength { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CCT(Stream stream, long streamOffset)
        {
            Read(stream, streamOffset);
            this.m_bReadInitiaded = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CCT()
        {
        }

        /// <summary>
        /// Returns the final file length. For 2 textures the header is 4 + 2*16 + 4 = 40 bytes, so
        /// the first texture starts at file byte 40 but is recorded at offset 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public long Write(string outPath, List<string> textureFiles)
        {
            this.TextureCount = textureFiles.Count;
            this.m_TexturePositions = new Pair<long>[textureFiles.Count];
            long fileLength = 0;
            using (FileStream fileStream = new FileStream(outPath, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
            {
                BinaryWriter binaryWriter = new BinaryWriter(fileStream);
                binaryWriter.Write(this.TextureCount);
                for (int index = 0; index < this.TextureCount; ++index)
                {
                    binaryWriter.Write(0L);
                    binaryWriter.Write(0L);
                }
                // This is the current property value, which stays 0 on an instance made with the
                // empty constructor.
                binaryWriter.Write(this.HeaderExtensionLength);
                binaryWriter.Flush();
                // Offsets are recorded relative to this point, the end of the header, not to the
                // start of the file.
                long position = fileStream.Position;
                List<Pair<long>> pairList = new List<Pair<long>>(textureFiles.Count);
                foreach (string textureFile in textureFiles)
                {
                    FileStream sourceStream = null;
                    string tempFileName = null;
                    try
                    {
                        sourceStream = new FileStream(textureFile, FileMode.Open, FileAccess.Read, FileShare.Read);
                    }
                    catch (Exception)
                    {
                        // If the file cannot be opened directly, it is copied to a temp file and
                        // read from there. The copy gets three attempts with 500 ms pauses, and
                        // the third failure is rethrown.
                        tempFileName = Path.GetTempFileName();
                        int attemptsLeft = 3;
                        while (true)
                        {
                            try
                            {
                                File.Copy(textureFile, tempFileName, true);
                                break;
                            }
                            catch (Exception)
                            {
                                if (--attemptsLeft > 0)
                                    Thread.Sleep(500);
                                else
                                    throw;
                            }
                        }
                        sourceStream = new FileStream(tempFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                    }
                    finally
                    {
                        // This runs even when the copy path throws. In that case sourceStream is
                        // still null, so no entry is added, and the temp file is still deleted
                        // before the exception propagates.
                        if (sourceStream != null)
                        {
                            // Example: if the first texture is 1000 bytes, the second is recorded
                            // at offset 1000 with its own length.
                            long offset = fileStream.Position - position;
                            long length = sourceStream.Length;
                            pairList.Add(new Pair<long>(offset, length));
                            CoreTools.CopyStream(sourceStream, fileStream);
                            sourceStream.Close();
                        }
                        if (tempFileName != null)
                            File.Delete(tempFileName);
                    }
                }
                binaryWriter.Flush();
                // Skips the 4-byte count and overwrites the zero placeholders in the same order as
                // the files were appended.
                fileStream.Position = 4L;
                foreach (Pair<long> pair in pairList)
                {
                    binaryWriter.Write(pair.V1);
                    binaryWriter.Write(pair.V2);
                }
                binaryWriter.Flush();
                fileLength = fileStream.Length;
            }
            return fileLength;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetAbsolutTexturePosition(int iTextureIndex, out long textureStart, out long textureSize)
        {
            if (!this.m_bReadInitiaded)
                throw new Exception("CCT was not initiated");
            Pair<long> texturePosition = this.m_TexturePositions[iTextureIndex];
            textureStart = texturePosition.V1;
            textureSize = texturePosition.V2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Read(Stream fs, long streamOffset)
        {
            BinaryReader binaryReader = new BinaryReader(fs);
            this.TextureCount = binaryReader.ReadInt32();
            // Each table entry takes 16 bytes, so with 100 bytes left in a seekable stream at most
            // 6 textures are accepted.
            if (this.TextureCount < 0 || (fs.CanSeek && this.TextureCount > (fs.Length - fs.Position) / 16L))
                throw new InvalidDataException("Invalid texture count in CCT header");
            this.m_TexturePositions = new Pair<long>[this.TextureCount];
            for (int index = 0; index < this.TextureCount; ++index)
            {
                long v1 = binaryReader.ReadInt64();
                long v2 = binaryReader.ReadInt64();
                this.m_TexturePositions[index] = new Pair<long>(v1, v2);
            }
            this.HeaderExtensionLength = binaryReader.ReadInt32();
            // Extension bytes are skipped without being read, so Read needs a seekable stream when
            // the value is nonzero.
            if (this.HeaderExtensionLength != 0)
                fs.Position += this.HeaderExtensionLength;
            long headerEnd = fs.Position;
            if (headerEnd == 0L && streamOffset == 0L)
                return;
            // Adds the header end position and the caller's streamOffset to each stored relative
            // start, so later lookups need no knowledge of the header size.
            foreach (Pair<long> texturePosition in this.m_TexturePositions)
            {
                texturePosition.V1 = texturePosition.V1 + (headerEnd + streamOffset);
            }
        }
    }
}
