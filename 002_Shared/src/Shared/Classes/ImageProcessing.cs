/*
 * Resizes images, turns indexed images into direct-color bitmaps, and saves images through an
 * encoder chosen by file extension. ResizeImage picks an output pixel format, then draws the whole
 * source stretched onto a white-filled bitmap, with quality settings tied to the interpolation
 * mode. GetNonColorIndexedImage redraws indexed images into an RGB or ARGB bitmap and leaves other
 * images untouched. SaveImage writes either to a caller's stream or to a new file at the given
 * name.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace Shared.Classes
{
	public static class ImageProcessing
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Bitmap ResizeImage(Image image, int width, int height)
		{
			// Uses bicubic high-quality interpolation, which also selects the high-quality pixel
			// offset and smoothing settings below.
			return ResizeImage(image, width, height, InterpolationMode.HighQualityBicubic);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Bitmap ResizeImage(Image image, int width, int height, InterpolationMode mode)
		{
			int sourceWidth = image.Width;
			int sourceHeight = image.Height;

			PixelFormat usedPixelFormat;
			// Graphics.FromImage cannot draw into an indexed bitmap, so indexed sources get a
			// 24bpp RGB target.
			switch (image.PixelFormat)
			{
				case PixelFormat.Indexed:
				case PixelFormat.Format1bppIndexed:
				case PixelFormat.Format4bppIndexed:
				case PixelFormat.Format8bppIndexed:
					usedPixelFormat = PixelFormat.Format24bppRgb;
					break;
				case PixelFormat.Format24bppRgb:
				case PixelFormat.Format32bppPArgb:
				case PixelFormat.Format32bppArgb:
					usedPixelFormat = image.PixelFormat;
					break;
				default:
					usedPixelFormat = PixelFormat.Format24bppRgb;
					// Keeps the source format only if its integer value equals a defined
					// PixelFormat member; any other value falls back to 24bpp RGB.
					int index = (int)image.PixelFormat;
					foreach (object pixelFormat in Enum.GetValues(typeof(PixelFormat)))
					{
						if ((int)pixelFormat == index)
						{
							usedPixelFormat = image.PixelFormat;
							break;
						}
					}
					break;
			}
			// now we can begin scaling
			Bitmap newImage = new Bitmap(width, height, usedPixelFormat);
			// If any step below throws, the new bitmap is disposed before rethrowing, so the
			// caller only ever owns a bitmap that was returned.
			try
			{
				newImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);

				using (Graphics graphics = Graphics.FromImage(newImage))
				{
					graphics.Clear(Color.White);
					// SourceCopy writes source pixels as they are instead of blending them over
					// the white fill; indexed sources are blended so transparent areas stay white.
					graphics.CompositingMode = (image.PixelFormat & PixelFormat.Indexed) != 0 ? CompositingMode.SourceOver : CompositingMode.SourceCopy;
					graphics.InterpolationMode = mode;
					// Low and NearestNeighbor use no pixel offset and high-speed smoothing; every
					// other mode uses the high-quality settings.
					graphics.PixelOffsetMode = (mode == InterpolationMode.Low || mode == InterpolationMode.NearestNeighbor) ? PixelOffsetMode.None : PixelOffsetMode.HighQuality;
					graphics.SmoothingMode = (mode == InterpolationMode.Low || mode == InterpolationMode.NearestNeighbor) ? SmoothingMode.HighSpeed : SmoothingMode.HighQuality;

					using (ImageAttributes attributes = new ImageAttributes())
					{
						// Mirroring the source at its edges gives interpolation real pixels to
						// sample past the border, instead of a faded fringe.
						attributes.SetWrapMode(WrapMode.TileFlipXY);

						// Aspect ratio is not kept: a 200x100 source resized to 50x50 is squeezed
						// horizontally.
						graphics.DrawImage(image, new Rectangle(0, 0, width, height),
							0, 0, sourceWidth, sourceHeight, GraphicsUnit.Pixel, attributes);
					}
				}
			}
			catch (Exception)
			{
				newImage.Dispose();
				throw;
			}

			return newImage;
		}

		/// <summary>
		/// Returns true with a new bitmap the caller must dispose for indexed images; otherwise
		/// returns false and hands back the same image.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool GetNonColorIndexedImage(Image image, out Image nonIndexed)
		{
			PixelFormat format;
			Color bgColor = Color.Black;
			switch (image.PixelFormat)
			{
				case PixelFormat.Indexed:
				case PixelFormat.Format1bppIndexed:
				case PixelFormat.Format4bppIndexed:
				case PixelFormat.Format8bppIndexed:
					format = PixelFormat.Format24bppRgb;
					// A single palette entry with alpha below 255 switches to 32bpp ARGB on a
					// transparent background; a fully opaque palette gives 24bpp RGB on black.
					foreach (Color color in image.Palette.Entries)
					{
						if (color.A != 255)
						{
							format = PixelFormat.Format32bppArgb;
							bgColor = Color.FromArgb(0, 0, 0, 0);
							break;
						}
					}
					break;
				default:
					nonIndexed = image;
					return false;
			}

			nonIndexed = new Bitmap(image.Width, image.Height, format);
			using (Graphics g = Graphics.FromImage(nonIndexed))
			{
				g.Clear(bgColor);
				g.DrawImage(image, 0, 0, image.Width, image.Height);
			}
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SaveImage(string fileName, Image image, long quality = 90L)
		{
			SaveImage(fileName, null, image, quality);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SaveImage(string fileName, System.IO.Stream stream, Image image, long quality = 90L)
		{
			// The lowercased extension includes its dot, e.g. ".jpg", and is matched by substring
			// against each encoder's lowercased extension list; the first match wins.
			string ext = System.IO.Path.GetExtension(fileName).ToLower();
			ImageCodecInfo jgpEncoder = null;
			foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
			{
				if (codec.FilenameExtension.ToLower().Contains(ext))
				{
					jgpEncoder = codec;
					break;
				}
			}
			EncoderParameters myEncoderParameters = new EncoderParameters();
			myEncoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
			if (jgpEncoder != null)
			{
				// Only a stream opened here is disposed; a stream passed in by the caller is left
				// open.
				bool newStream = false;
				try
				{
					if (stream == null)
					{
						newStream = true;
						stream = new System.IO.FileStream(fileName, System.IO.FileMode.Create);
					}
					image.Save(stream, jgpEncoder, myEncoderParameters);
				}
				finally
				{
					if (newStream && stream != null)
					{
						stream.Dispose();
					}
				}
			}
			else
			{
				// With no matching encoder, the image is saved by file name alone; the stream and
				// quality are not used on this path.
				if (System.Diagnostics.Debugger.IsAttached)
					System.Diagnostics.Debugger.Break();
				image.Save(fileName);
			}
		}
	}
}
