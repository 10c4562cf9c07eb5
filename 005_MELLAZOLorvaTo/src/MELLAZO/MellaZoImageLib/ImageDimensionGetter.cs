/*
 * Reads an image's pixel height and width without keeping the decoded image. The path overload
 * opens the file read-only and hands the stream to the stream overload, which picks a reader from
 * the file name's extension: TIFF goes through LibTiff, everything else through
 * System.Drawing.Image. The readers report failure as false with zero sizes, and exceptions from a
 * reader become the same result. A header-parsing reader for JPEG, PNG and GIF is also present;
 * when it recognises no header it falls back to the System.Drawing path.
 */
using System;
using System.Drawing;
using System.IO;
using BitMiracle.LibTiff.Classic;

namespace MELLAZO.MellaZoImageLib
{
    public static class ImageDimensionGetter
    {

        public static bool GetDimensions(string filename, out int height, out int width)
        {
            bool retval = false;

            // The FileStream is opened outside the stream overload's try, so a missing or
            // unreadable file throws here rather than returning false.
            using (FileStream fstream = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                retval = ImageDimensionGetter.GetDimensions(fstream, filename, out height, out width);
                fstream.Close();
            }

            return retval;
        }
        public static bool GetDimensions(Stream stream, string filename, out int height, out int width)
        {
            string ext = "unknown";

            // The file name must not be null, since ToLower runs before the try; the extension
            // only chooses the reader, while the stream content decides whether reading works.
            ext = Path.GetExtension(filename).ToLower();

            bool bIsSet;
            try
            {
                // Only .tif and .tiff take a separate route; the listed JPEG, PNG and GIF cases,
                // names without an extension and every other extension all use FromUnknown.
                switch (ext)
                {
                    case ".tif":
                    case ".tiff":
                        bIsSet = ImageDimensionGetter.FromTif(stream, filename, out height, out width);
                        break;
                    case ".jpg":
                    case ".jpeg":
                    case ".png":
                    case ".gif":
                    case "unknown":
                    default:
                        bIsSet = ImageDimensionGetter.FromUnknown(stream, filename, out height, out width);
                        break;
                }
            }
            catch (Exception)
            {
                // FromTif has no catch of its own, so LibTiff errors land here and give false with
                // 0 x 0.
                height = 0;
                width = 0;
                bIsSet = false;
            }
            return bIsSet;
        }

        private static bool FromUnknown(Stream stream, string path, out int height, out int width)
        {
            System.Drawing.Image img = null;
            try
            {
                // Decodes the whole image through System.Drawing only to read its size; the image
                // is disposed in finally on both outcomes.
                img = System.Drawing.Image.FromStream(stream);
                height = img.Height;
                width = img.Width;
                return true;
            }
            catch
            {
                height = width = 0;
                return false;
            }
            finally
            {
                if (img != null)
                    img.Dispose();
            }
        }
        /// <summary>
        /// Reads the size straight from the first bytes and falls back to FromUnknown when the data
        /// is shorter than 24 bytes or the header is not recognised.
        /// </summary>
        private static void FromJpgPngGif(Stream stream, string path, out int height, out int width)
        {
            int w = 0;
            int h = 0;
            bool success = false;

            //http://stackoverflow.com/questions/2034315/how-to-quickly-find-image-size-using-c-sharp
            long fileSize = stream.Length;
            if (fileSize < 24)
            {
                stream.Close();
                success = false;
            }
            else
            {
                //We'll use a StreamReader to load a Char array
                StreamReader sr = new StreamReader(stream);
                char[] png = new char[24];

                //Then, read in the first 24 Chars from the file. We know the image-width and -height
                //are located in the first 24 bytes if a PNG or GIF.
                sr.Read(png, 0, 24);

                //Now we examine some probable characters.
                //JPG-Formatted Image (JFIF)
                if ((png[0] == ((char)255)) &&
                    (png[1] == ((char)216)) &&
                    (png[2] == ((char)255)) &&
                    (png[3] == ((char)224)) &&
                    (png[6] == 'J') &&
                    (png[7] == 'F') &&
                    (png[8] == 'I') &&
                    (png[9] == 'F'))
                {
                    //Walk through the segments until a start-of-frame marker is found.
                    int pos = 2;
                    while (png[2] == ((char)255))
                    {
                        if (png[3] == 192 || png[3] == 193 || png[3] == 194 ||
                                png[3] == 195 || png[3] == 201 || png[3] == 202 ||
                                png[3] == 203)
                        {
                            break;
                        }
                        // Skips the current segment: its length is the big-endian value of bytes 4
                        // and 5, plus 2 marker bytes, so length bytes 0 and 16 move pos forward by
                        // 18.
                        pos += 2 + (((int)png[4]) << 8) + ((int)png[5]);
                        // Stops when the next 12-byte window would run past the end of the data.
                        if ((pos + 12) > fileSize)
                        {
                            break;
                        }
                        stream.Seek(pos, SeekOrigin.Begin);
                        // Refills from index 2, so the marker sits at indices 2 and 3 again for
                        // the loop test.
                        sr.Read(png, 2, 12);
                    }
                }

                //Cleanup!!!
                stream.Dispose();

                if ((png[0] == ((char)255)) && //valid JPG, the size has already been read
                        (png[1] == ((char)216)) &&
                        (png[2] == ((char)255)))
                {
                    // Height and width are big-endian 16-bit values at indices 7-8 and 9-10 of the
                    // last window read.
                    h = (png[7] << 8) + png[8];
                    w = (png[9] << 8) + png[10];
                    success = true;
                }
                else
                {
                    //PNG-Formatted Image ("PNG" & "IHDR")
                    if ((png[0] == ((char)137)) &&
                        (png[1] == 'P') &&
                        (png[2] == 'N') &&
                        (png[3] == 'G') &&
                        (png[4] == 13) &&
                        (png[5] == 10) &&
                        (png[6] == 26) &&
                        (png[7] == 10) &&
                        (png[12] == 'I') &&
                        (png[13] == 'H') &&
                        (png[14] == 'D') &&
                        (png[15] == 'R'))
                    {
                        // PNG holds width and height as big-endian 32-bit values; width bytes 0,
                        // 0, 2, 128 give 2 * 256 + 128 = 640.
                        w = (png[16] << 24) + (png[17] << 16) + (png[18] << 8) + png[19];
                        h = (png[20] << 24) + (png[21] << 16) + (png[22] << 8) + png[23];
                        success = true;
                    }
                    else
                    {
                        //GIF-Formatted Image ("GIF87a" & "GIF89a")
                        if ((png[0] == 'G') &&
                            (png[1] == 'I') &&
                            (png[2] == 'F'))
                        {
                            // GIF holds them little-endian in 16 bits; bytes 64 and 1 give 64 +
                            // 256 = 320.
                            w = png[6] + (png[7] << 8);
                            h = png[8] + (png[9] << 8);
                            success = true;
                        }
                    }
                }
            }

            if (success)
            {
                width = w;
                height = h;
                return;
            }
            else
            {
                ImageDimensionGetter.FromUnknown(stream, path, out height, out width);
                return;
            }
        }
        private static bool FromTif(Stream stream, string path, out int height, out int width)
        {
            Tiff image = null;
            try
            {
                // LibTiff reads through the given stream via a plain TiffStream, with the path
                // passed as the name; a null result means no TIFF could be opened from the data.
                image = Tiff.ClientOpen(path, "r", stream, new TiffStream());
                if (image != null)
                {
                    // Takes the first value of each tag; an exception here passes through finally
                    // to the caller's catch.
                    width = image.GetField(TiffTag.IMAGEWIDTH)[0].ToInt();
                    height = image.GetField(TiffTag.IMAGELENGTH)[0].ToInt();
                    return true;
                }
                else
                {
                    width = height = 0;
                    return false;
                }
            }
            finally
            {
                if (image != null)
                    image.Dispose();
            }
        }
    }
}
