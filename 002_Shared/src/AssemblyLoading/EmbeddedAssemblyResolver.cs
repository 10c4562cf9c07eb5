/*
 * Hooks the current AppDomain's AssemblyResolve event once, so that an assembly the runtime cannot
 * find is taken first from assemblies already loaded in the domain and otherwise from a byte image
 * embedded as a manifest resource of this assembly. The resource name comes from the requested
 * simple name: its UTF-16 bytes are passed through RuntimeSupport.StringTable.Transform,
 * Base64-encoded and placed behind a string-table prefix. If Assembly.Load rejects an image with
 * FileLoadException or BadImageFormatException, the image is written under the temp path and
 * loaded from that file. Embedded loads are cached by requested full name in one Hashtable, used
 * under a lock.
 */
using Shared.CCF3;
using Shared.Formats.Common;
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Shared.Geo;

namespace AssemblyLoading{
    class EmbeddedAssemblyResolver
    {


        /// <summary>
        /// Sets registered before subscribing, so further calls add no second handler.
        /// </summary>
        static internal void Register()
        {

            if (registered == false)
            {
                registered = true;
                AppDomain domain = AppDomain.CurrentDomain;


                domain.AssemblyResolve += (sender,args)=>{

                    // Serialises every resolve on the cache, so the lookup and the later Add act
                    // as one step; Hashtable.Add throws on a duplicate key.
                    lock (resolvedAssemblies)
                    {



                        // The trimmed full display name is the cache key, so requests that differ
                        // only in version or culture are cached separately.
                        String assemblyName = args.Name.Trim();


                        Object foundAssembly = resolvedAssemblies[assemblyName];

                        if (foundAssembly == null)
                        {
                            try
                            {
                                String targetAssemblyName = GetSimpleName(assemblyName);

                                Assembly[] loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();

                                foreach (Assembly assembly in loadedAssemblies)
                                {
                                    if (assembly.GetName().Name.ToUpper() == targetAssemblyName.ToUpper())
                                        return assembly;
                                }

                            }
                            catch { }
                        }


                        // foundAssembly is not reassigned above, so this branch runs on every
                        // cache miss that no loaded assembly matched.
                        if (foundAssembly == null)
                        {

                            try
                            {
                                System.Security.Cryptography.RSACryptoServiceProvider.UseMachineKeyStore = true;
                                String targetAssemblyName = GetSimpleName(assemblyName);

                                byte[] bytes = System.Text.Encoding.Unicode.GetBytes(targetAssemblyName);
                                // The same encoded name later serves as the temp folder name in
                                // the fallback.
                                String encodedAssemblyName = RuntimeSupport.StringTable.GetString(30000) + Convert.ToBase64String(RuntimeSupport.StringTable.Transform(bytes));


                                // A null stream means no embedded image, which ends in returning
                                // null so the load fails as usual.
                                using (Stream stream = typeof(EmbeddedAssemblyResolver).Assembly.GetManifestResourceStream(encodedAssemblyName))
                                {
                                    if (stream != null)
                                    {
                                        using (var reader = new BinaryReader(stream))
                                        {

                                            reader.BaseStream.Position = 0;

                                            var buffer = new byte[stream.Length];

                                            reader.Read(buffer, 0, buffer.Length);
                                            reader.Close();

                                            bool fallback = false;

                                            Assembly loadedAssembly = null;

                                            try
                                            {
                                                // Any other exception from Load goes to the outer
                                                // catch and yields null.
                                                loadedAssembly = System.Reflection.Assembly.Load(buffer);
                                            }
                                            catch (System.IO.FileLoadException)
                                            {
                                                fallback = true;
                                            }
                                            catch (BadImageFormatException)
                                            {
                                                fallback = true;
                                            }
                                            if (fallback == true)
                                            {

                                                var tmpPath = Path.Combine(Path.GetTempPath(), encodedAssemblyName);
                                                // The fallback file is the simple name plus a
                                                // string-table suffix, inside a folder named after
                                                // the encoded resource.
                                                var destPath = Path.Combine(tmpPath, targetAssemblyName + RuntimeSupport.StringTable.GetString(30032));

                                                // An existing file is reused only when its contents
                                                // match the embedded bytes; otherwise it is rewritten.
                                                if (!File.Exists(destPath) || !SameBytes(destPath, buffer))
                                                {

                                                    // FileMode.Create truncates a mismatched existing
                                                    // file before the embedded bytes are written.
                                                    Directory.CreateDirectory(Path.GetDirectoryName(destPath));

                                                    FileStream fs = new FileStream(destPath, FileMode.Create, FileAccess.Write);

                                                    fs.Write(buffer, 0, buffer.Length);

                                                    fs.Close();

                                                }

                                                loadedAssembly = Assembly.LoadFile(destPath);
                                                // Caching under the requested name makes a repeat
                                                // request for the same full name return from the
                                                // cache.
                                                resolvedAssemblies.Add(assemblyName, loadedAssembly);
                                                return loadedAssembly;
                                            }
                                            else
                                            {
                                                resolvedAssemblies.Add(assemblyName, loadedAssembly);
                                                return loadedAssembly;
                                            }

                                        }
                                    }
                                }

                                // Reached when this assembly holds no resource under the encoded
                                // name.
                                return null;
                            }
                            catch
                            {
                                // Any failure, including an IO error while writing the temp file,
                                // becomes null rather than leaving the event handler as an
                                // exception.
                                return null;
                            }
                        }
                        else
                        {
                            return (Assembly)foundAssembly;
                        }
                    }

                };



            }

        }

        /// <summary>
        /// Reads the whole file; a length mismatch, such as 10 bytes against 12, returns false
        /// before any byte is compared.
        /// </summary>
        static private bool SameBytes(String path, byte[] expected)
        {
            byte[] existing = File.ReadAllBytes(path);
            if (existing.Length != expected.Length)
                return false;
            for (int i = 0; i < existing.Length; i++)
                if (existing[i] != expected[i])
                    return false;
            return true;
        }

        static private String GetSimpleName(String fullName)
        {
            String originalName = fullName.Trim();
            int index = originalName.IndexOf(',');

            if (index >= 0)
                originalName = originalName.Substring(0, index);

            return originalName;
        }

        /// <summary>
        /// Maps trimmed full names to loaded Assembly objects, and also serves as the lock object
        /// for every resolve.
        /// </summary>
        static private Hashtable resolvedAssemblies = new Hashtable();
        static private bool registered = false;
    }
}
