/*
 * Produces a password-protected zip archive with one entry named after the identifier plus .gml.
 * The entry holds either the supplied stream or the text the base class writes, and reading back
 * is inherited and unsupported.
 */
using System.IO;
using Ionic.Zip;
using MelnoNo.Shared;
using MelnoNo.Shared.Common_Interfaces;
using System.Runtime.CompilerServices;

namespace Shared.Classes
{
    /// <summary>
    /// Class extending MelnoNoSemantic with ZIPPYGMLsec feature. Uses IONIC.zip library.
    /// </summary>
    public class MelnoNozipsecSemantic : MelnoNoSemantic
    {
        protected readonly string m_sPassword;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MelnoNozipsecSemantic(Stream xmlStream, string id, string password)
            :base(xmlStream, id)
        {
            m_sPassword = password;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MelnoNozipsecSemantic(string xml, string id, string password)
            :base(xml, id)
        {
            m_sPassword = password;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override SemanticType GetSemanticType() { return SemanticType.ZippyGMLsec; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SerializeToStream(Stream stream, out System.Collections.Generic.List<Warning> occuredWarnings)
        {
            Stream inStream;
            if (m_XmlStream == null)
            {
                inStream = new MemoryStream();
                base.SerializeToStream(inStream, out occuredWarnings);
            }
            else
            {
                inStream = m_XmlStream;
                occuredWarnings = null;
            }
            // Unlike the unprotected zip variant, this rewind is unconditional, so a supplied
            // stream that cannot seek makes serialization throw.
            inStream.Position = 0;

            ZipFile f = new ZipFile();
            // Set before AddEntry because DotNetZip applies the archive password to entries added
            // after it.
            f.Password = this.m_sPassword;
            // The empty close delegate leaves inStream open after the archive is saved.
            f.AddEntry(m_ID + ".gml", (a) => { return inStream; }, (a, b) => { });
            f.Save(stream);
            f.Dispose();
        }
    }
}
