using System;

namespace MELLAZO.LorvaTo
{
    /// <summary>
    /// Messages supposed to be forwarded to the user!
    /// </summary>
    public class TextureManagerException : Exception
    {
        /// <summary>
        /// Its messages are meant to be shown to the user.
        /// </summary>
        public TextureManagerException()
        {
        }
    }
}
