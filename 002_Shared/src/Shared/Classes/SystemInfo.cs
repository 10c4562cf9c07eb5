/*
 * Gathers system diagnostics as display text: the runtime version, plus processor, operating
 * system, memory and video adapter details queried through WMI. Each WMI-backed getter runs a
 * fresh query on every read and keeps nothing between calls. It writes one "Label: value" line per
 * property for each returned instance, and instances follow each other line by line with no blank
 * line between them. When a query returns no instances, the getter returns an empty string.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;

namespace Shared.Classes
{
    public class SystemInfo
    {
        /////////////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////////////
        // Business Functions
        /////////////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////////////
        #region Business Functions

        public static string DotNET
        {
            // Comes from RuntimeEnvironment rather than WMI, so it reports the version of the
            // runtime this process is loaded in.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return RuntimeEnvironment.GetSystemVersion(); }
        }

        public static string Processor
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Each Win32_Processor instance that the query returns adds one three-line block.
                var objOSInfo = new ManagementObjectSearcher("Select * From Win32_Processor");

                string strInfo = "";
                foreach (ManagementObject objWmi in objOSInfo.Get())
                {
                    // The previous block ends without a line break, so this break only ends its
                    // last line; it adds no blank separator line.
                    if (!string.IsNullOrEmpty(strInfo))
                    {
                        strInfo += Environment.NewLine;
                    }
                    strInfo += "Name: " + (string)objWmi["Name"] + Environment.NewLine;
                    strInfo += "Caption: " + (string)objWmi["Caption"] + Environment.NewLine;
                    // Direct casts assume Name and Caption are strings and MaxClockSpeed is a
                    // uint. A null MaxClockSpeed makes the unboxing cast throw
                    // NullReferenceException, whereas the other getters use ?. lookups.
                    strInfo += "MaxClockSpeend: " + ((uint)objWmi["MaxClockSpeed"]).ToString();
                }

                return strInfo;
            }
        }

        public static string OperatingSystem
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // This queries the same WMI class as Memory below, but reads only identification
                // fields.
                var objOSInfo = new ManagementObjectSearcher("Select * From Win32_operatingSystem");

                string strInfo = "";
                foreach (ManagementObject objWmi in objOSInfo.Get())
                {
                    if (!string.IsNullOrEmpty(strInfo))
                    {
                        strInfo += Environment.NewLine;
                    }

                    // ?.ToString() turns a missing property into null, which the concatenation
                    // treats as empty, so an absent value prints as a bare label.
                    strInfo += "Name: " + objWmi["Name"]?.ToString() + Environment.NewLine;
                    strInfo += "Version: " + objWmi["Version"]?.ToString() + Environment.NewLine;
                    strInfo += "Caption: " + objWmi["Caption"]?.ToString();
                }

                return strInfo;
            }
        }

        public static string Memory
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Reads the memory counters of the operating system instance and prints them as
                // the raw numbers WMI returns, with no unit added.
                var objOSInfo = new ManagementObjectSearcher("Select * From Win32_operatingSystem");

                string strInfo = "";
                foreach (ManagementObject objWmi in objOSInfo.Get())
                {
                    if (!string.IsNullOrEmpty(strInfo))
                    {
                        strInfo += Environment.NewLine;
                    }

                    strInfo += "FreePhysicalMemory: " + objWmi["FreePhysicalMemory"]?.ToString() + Environment.NewLine;
                    strInfo += "FreeSpaceInPagingFiles: " + objWmi["FreeSpaceInPagingFiles"]?.ToString() + Environment.NewLine;
                    strInfo += "FreeVirtualMemory: " + objWmi["FreeVirtualMemory"]?.ToString() + Environment.NewLine;
                    strInfo += "TotalVisibleMemorySize: " + objWmi["TotalVisibleMemorySize"]?.ToString();
                }

                return strInfo;
            }
        }

        /// <summary>
        /// Lists every video controller WMI reports, one three-line block per adapter.
        /// </summary>
        public static string Graphics
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                var objOSInfo = new ManagementObjectSearcher("Select * From Win32_VideoController");

                string strInfo = "";
                foreach (ManagementObject objWmi in objOSInfo.Get())
                {
                    if (!string.IsNullOrEmpty(strInfo))
                    {
                        strInfo += Environment.NewLine;
                    }

                    strInfo += "Description: " + objWmi["Description"]?.ToString() + Environment.NewLine;
                    // AdapterRAM is printed unconverted; a null value leaves only the label.
                    strInfo += "AdapterRAM: " + objWmi["AdapterRAM"]?.ToString() + Environment.NewLine;
                    strInfo += "AdapterDACType: " + objWmi["AdapterDACType"]?.ToString();
                }

                return strInfo;
            }
        }

        #endregion

        #region Structors

        /// <summary>
        /// The constructor does nothing; every member is static, so an instance carries no data.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SystemInfo()
        {
        }

        #endregion
    }
}
