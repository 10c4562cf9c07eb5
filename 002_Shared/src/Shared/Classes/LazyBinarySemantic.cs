/*
 * Defers conversion of a MelnoNo input stream until SerializeToStream is called. That call runs
 * the converter into the caller's stream and keeps a memory copy of the bytes written from the
 * starting position on. GetBytes then returns an array built from that copy. Serialization may
 * happen only once, and GetBytes needs it to have happened first, since the cache is null until
 * then.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Warning = MelnoNo.Shared.Warning;
using CoreTools = MelnoNo.Shared.Tools;
using Shared.Interfaces;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Shared.Classes
{
    /// <summary>
    /// Wrapping class for various ISemanticConverter.
    /// </summary>
    public class LazyBinarySemantic : ISemantic
    {
        private readonly ISemanticConverter m_Converter;

        /// <summary>
        /// This stays null until SerializeToStream has run, and being non-null is exactly what
        /// AlreadySerialized reports.
        /// </summary>
        private System.IO.MemoryStream m_MemStream;

        private readonly string m_Id;

        private readonly System.IO.Stream m_InputStream;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LazyBinarySemantic(string id, ISemanticConverter converter, Stream inputStream, SemanticType inType)
        {
            m_Id = id;
            this.m_Converter = converter;
            m_InputStream = inputStream;
            // Only MelnoNo input is accepted; the exception means the object is never returned.
            if (inType != SemanticType.MelnoNo)
                throw new NotImplementedException(MethodInfo.GetCurrentMethod().ToString());
        }

        public bool AlreadySerialized { [MethodImpl(MethodImplOptions.NoInlining)] get { return m_MemStream != null; } }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetID() { return m_Id; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SemanticType GetSemanticType()
        {
            return SemanticType.MelnoNobinary;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SerializeToStream(Stream stream, out List<Warning> occuredWarnings)
        {
            if (AlreadySerialized)
                throw new Exception(MethodInfo.GetCurrentMethod().ToString());

            // Rewound so the converter reads the input from its first byte, wherever earlier
            // readers left it.
            m_InputStream.Position = 0;

            // Remembered so the bytes written after this point can be read back below. The target
            // stream must therefore be both seekable and readable.
            var pos = stream.Position;

            var v = m_Converter.convertBuilding(stream, m_InputStream, SemanticType.MelnoNo);
            occuredWarnings = v.Warnings;

            // The whole length of stream is only the initial capacity. The copy below takes just
            // the bytes from pos onward.
            m_MemStream = new MemoryStream((int)stream.Length);

            stream.Position = pos;
            CoreTools.CopyStream(stream, m_MemStream);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SerializeFromStream(Stream input, string id, SemanticType type)
        {
            throw new NotImplementedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] GetBytes()
        {
            // Returns a copy of the cached data only: with length 100 and
            // pos 40, the 60 copied bytes are returned.
            return m_MemStream.ToArray();
        }
    }
}
