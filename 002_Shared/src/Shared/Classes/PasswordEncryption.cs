using MelnoNo.Shared;
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web.Configuration;

namespace Shared.Classes
{
    /// <summary>
    /// Class for password encryption using .NET machine key of Admin Website.
    /// Used in Admin Website and Admin API to protect internal auth password overwrite function.
    /// </summary>
    public static class PasswordEncryption
    {
        private static MachineKeySection s_MachineKey = null;

        /// <summary>
        /// Encrypt password using NO REVERSE function only with calculations from input!
        /// </summary>
        /// <param name="appAuthString">App must know this string to obtain NOT NULL result, otherwise null.</param>
        /// <returns>Encrypted password if passed correctly appAuthString, otherwise throws exception.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string EncryptPassword(string appAuthString, string strPassword)
        {
            // Any other access string delays the calling thread by a full minute and then throws;
            // no hash is computed.
            if (appAuthString != "APP_AUTH_STRING_PLACEHOLDER")
            {
                Thread.Sleep(60 * 1000);
                throw new NotAuthenticException("Not authenticated!");
            }

            // The key section is built once on first successful call and reused by later calls.
            if (s_MachineKey == null)
            {
                s_MachineKey = new MachineKeySection();
                s_MachineKey.DecryptionKey = "DECRYPTION_KEY_PLACEHOLDER";
                s_MachineKey.ValidationKey = "VALIDATION_KEY_PLACEHOLDER";
                s_MachineKey.Validation = MachineKeyValidation.SHA1;
            }


            // The hash is an HMAC-SHA1 keyed only with the validation key, so the same password
            // and key always give the same result.
            HMACSHA1 myhmacsha1 = new HMACSHA1();
            myhmacsha1.Key = HexToByte(s_MachineKey.ValidationKey);

            //// Compute the hash value from the source. 
            byte[] hashValue = myhmacsha1.ComputeHash(System.Text.Encoding.Unicode.GetBytes(strPassword));

            // Gives uppercase hex pairs joined by hyphens: 20 hash bytes give 59 characters, like
            // "0A-1B-...".
            return BitConverter.ToString(hashValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte[] HexToByte(string hexString)
        {
            // Two hex characters make one byte, so "0A1F" becomes { 0x0A, 0x1F }; an odd trailing
            // character is dropped, and non-hex text throws FormatException.
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
            {
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            }
            return returnBytes;
        }
    }
}
