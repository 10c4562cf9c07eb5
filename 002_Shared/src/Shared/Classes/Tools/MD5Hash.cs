using System;
using System.Security.Cryptography;
using System.Text;

namespace Shared.Classes.Tools
{
    /// <summary>
    /// MD5 of a text, as 32 upper-case hex digits.
    /// </summary>
    public static class MD5Hash
    {
        public static string ComputeHash(string str)
        {
            using (MD5 md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(str))).Replace("-", "");
            }
        }
    }
}
