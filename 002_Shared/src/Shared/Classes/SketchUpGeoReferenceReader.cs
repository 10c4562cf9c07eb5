/*
 * Reads a geo-reference from a file through a native library and parses its text reply into a
 * GeoVector3 offset and an SRID. A native crash, a non-positive result, or text that doesn't split
 * into four parts all yield the zero vector and SRID 0.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using GeoVector3 = MelnoNo.Shared.GeoVector3;

namespace Shared.Classes
{
    public static class SketchUpGeoReferenceReader
    {
        [DllImport("SkpReader.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetGeoReference(byte[] strFilename, StringBuilder sbOffset);

        /// <summary>
        /// HandleProcessCorruptedStateExceptions lets the catch below receive an
        /// AccessViolationException raised inside the native call; on .NET Framework such a fault
        /// would otherwise end the process.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [HandleProcessCorruptedStateExceptions]
        public static GeoVector3 GetGeoReference(byte[] arrFilename, out int iSrid)
        {
            GeoVector3 vecResult = new GeoVector3(0, 0, 0);
            iSrid = 0;

            StringBuilder sbOffset = new StringBuilder(512);

            // This stays -1 when the native call faults, so that case falls through to the zero
            // result.
            int iRes = -1;
            try
            {
                iRes = GetGeoReference(arrFilename, sbOffset);
            }
            catch (AccessViolationException)
            {
                // do Nothing
            }
            if (iRes > 0)
            {
                // Get offset as string
                string strOffsetSrid = sbOffset.ToString();

                // Parse the offset string
                if (!string.IsNullOrEmpty(strOffsetSrid))
                {
                    string[] arrSplit = strOffsetSrid.Split(' ');
                    // Expects X Y Z SRID separated by single spaces: "10.5 20 3 31256" gives
                    // X=10.5, Y=20, Z=3, iSrid=31256. A non-numeric part throws FormatException
                    // out of this method.
                    if (arrSplit.Length == 4)
                    {
                        vecResult.X = Convert.ToDecimal(arrSplit[0], System.Globalization.CultureInfo.InvariantCulture);
                        vecResult.Y = Convert.ToDecimal(arrSplit[1], System.Globalization.CultureInfo.InvariantCulture);
                        vecResult.Z = Convert.ToDecimal(arrSplit[2], System.Globalization.CultureInfo.InvariantCulture);
                        iSrid = Convert.ToInt32(arrSplit[3], System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }

            return vecResult;
        }
    }
}
