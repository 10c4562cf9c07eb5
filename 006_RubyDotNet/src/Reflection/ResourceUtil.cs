/*
 * Returns the full text of a resource embedded in the executing assembly, closing the reader even
 * if reading throws.
 */
using System;
using System.Reflection;
using System.IO;

namespace RubyDotNet.Reflection
{
    public class ResourceUtil
    {
        public static String getManifestResourceString(String name)
        {
            StreamReader sr = null;
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                // An unknown name gives a null stream, which StreamReader rejects by throwing.
                sr = new StreamReader(assembly.GetManifestResourceStream(name));
                return sr.ReadToEnd();
            }
            finally
            {
                if (sr != null) sr.Close();
            }
        }
    }
}
