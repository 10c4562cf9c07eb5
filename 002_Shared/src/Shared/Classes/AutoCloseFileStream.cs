/*
 * A FileStream opened with given mode, access and share whose hiding Dispose closes the stream,
 * then runs the base Dispose even if Close throws.
 */
using System.IO;

namespace Shared.Classes
{
    public class AutoCloseFileStream : FileStream
    {
        public AutoCloseFileStream(string strFilename, FileMode mode, FileAccess access, FileShare share) : base(strFilename, mode, access, share) { }
        public new void Dispose()

        {
            try
            {
                this.Close();
            }
            finally
            {
                base.Dispose();
            }
        }
    }
}
