/*
 * Holds a fixed byte array under an identifier and writes it out unchanged when asked to
 * serialize. It always reports its type as MelnoNobinary, and reading it back from a stream is not
 * supported.
 */
using System.Collections.Generic;
using System.IO;
using Warning = MelnoNo.Shared.Warning;
using Shared.Interfaces;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Shared.Classes
{
    /// <summary>
    /// Basic semantic wrapping byte[] as source of data.
    /// </summary>
    public class BinarySemantic : ISemantic
    {
        private readonly string m_Id;

        /// <summary>
        /// SerializeToStream writes this array as-is. The constructor keeps the caller's reference,
        /// so later changes to that array show up in the output.
        /// </summary>
        private readonly byte[] m_Source;

        /// <summary>
        /// Ctor of class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BinarySemantic(string id, SemanticType type, byte[] source)
        {
            // Only MelnoNobinary is accepted; any other type throws.
            if (type != SemanticType.MelnoNobinary)
                throw new NotImplementedException(MethodInfo.GetCurrentMethod().ToString());

            this.m_Id = id;
            this.m_Source = source;
        }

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
            stream.Write(m_Source, 0, m_Source.Length);
            // Callers receive null, not an empty list, because no warnings can arise here.
            occuredWarnings = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SerializeFromStream(Stream input, string id, SemanticType type)
        {
            // Reading back is not supported, so every call throws.
            throw new NotImplementedException();
        }
    }
}
