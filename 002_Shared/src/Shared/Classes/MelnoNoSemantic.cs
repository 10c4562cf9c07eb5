/*
 * Carries a MelnoNo document under an identifier, either as an object whose ToString gives the XML
 * text or as a ready stream. SerializeToStream writes whichever source is set, and the object wins
 * when both are set. The zip subclasses call it to get the raw text they compress. Reading back
 * from a stream is not supported here, and Dispose does nothing, leaving cleanup to subclasses.
 */
using Ionic.Zip;
using CoreTools = MelnoNo.Shared.Tools;
using MelnoNo.Shared;
using MelnoNo.Shared.Common_Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Shared.Classes
{
    /// <summary>
    /// Generic class for MelnoNo semantics.
    /// </summary>
    public class MelnoNoSemantic : ISemantic, IDisposable
    {
        /// <summary>
        /// Unique semantic identifier.
        /// </summary>
        protected string m_ID;

        /// <summary>
        /// MelnoNo xml object.
        /// </summary>
        protected internal object m_XML;

        /// <summary>
        /// MelnoNo stream,
        /// </summary>
        protected internal Stream m_XmlStream;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MelnoNoSemantic() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MelnoNoSemantic(object xml, string id)
        {
            m_XML = xml;
            m_ID = id;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MelnoNoSemantic(Stream xmlStream, string id)
        {
            m_XmlStream = xmlStream;
            m_ID = id;
        }

        /// <summary>
        /// MelnoNo XML STRING.
        /// </summary>
        public string XML
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Only the object constructor sets m_XML, so this throws for semantics built from
                // a stream.
                return m_XML.ToString();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual Stream GetAsMelnoNoStream()
        {
            // Only the stream constructor sets this. The stream is returned at whatever position
            // earlier reads left it.
            if (m_XmlStream == null)
                throw new Exception(MethodInfo.GetCurrentMethod().ToString());

            return m_XmlStream;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual SemanticType GetSemanticType()
        {
            return SemanticType.MelnoNo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void SerializeToStream(Stream stream, out List<Warning> occuredWarnings)
        {
            if (m_XML != null)
            {
                // The writer is flushed but not disposed, because disposing it would also close
                // the caller's stream. StreamWriter writes UTF-8 by default.
                StreamWriter xw = new StreamWriter(stream);
                xw.Write(XML);
                xw.Flush();
            }
            else if (m_XmlStream is MemoryStream)
            {
                // The cast routes MemoryStream sources to the CopyStream overload that takes a
                // MemoryStream; the stream is rewound so it is written whole.
                m_XmlStream.Position = 0;
                CoreTools.CopyStream((MemoryStream)m_XmlStream, stream);
            }
            else
            {
                // A non-seekable source is copied from its current position, so a repeated
                // serialization gets only what is left unread.
                if (m_XmlStream.CanSeek)
                    m_XmlStream.Position = 0;
                CoreTools.CopyStream(m_XmlStream, stream);
            }

            occuredWarnings = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void SerializeFromStream(Stream s, string id, SemanticType type)
        {
            // The id is stored before the throw, so even this failing call changes what GetID
            // returns.
            m_ID = id;
            throw new NotImplementedException();
        }

        /// <summary>
        /// Identifier of semantic.
        /// </summary>
        /// <returns>String id.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetID()
        {
            return m_ID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Dispose()
        {
        }
    }
}
