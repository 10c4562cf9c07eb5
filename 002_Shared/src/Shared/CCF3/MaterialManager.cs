/*
 * Keeps a table of material colors in a small BMP image 5 pixels wide: row 0 holds the fixed
 * RainbowColors marker row and each following row is one material. In a material row, pixels 0 to
 * 3 are the diffuse, ambient, emissive and specular colors and pixel 4 is a specular power packed
 * into 24 bits of RGB. Init, called from the path constructor, decodes such a file into parallel
 * per-material arrays and flags rows identical to the marker row as placeholders. For output,
 * derived classes queue rows with AddMaterial and ResetMaterials and Write renders them to a file;
 * the queued list and the decoded arrays are separate.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;

namespace Shared.CCF3
{
    public class MaterialManager
    {
        /// <summary>
        /// Upper clamp for specular power; encoding and decoding both scale by it, so a file must
        /// be read with the same value it was written with.
        /// </summary>
        protected static double MaxSpecularPowerValue = 3200;

        public const int ImageWidth = 5;

        /// <summary>
        /// Marker row written as row 0 and also the colors of a placeholder material; its five
        /// entries match ImageWidth.
        /// </summary>
        public static readonly Color[] RainbowColors = new[]
        {
            Color.FromArgb(0xED, 0x1C, 0x24),
            Color.FromArgb(0xFB, 0xE1, 0x2B),
            Color.FromArgb(0x22, 0xB1, 0x4C),
            Color.FromArgb(0x00, 0xA2, 0xE8),
            Color.FromArgb(0x96, 0x47, 0xA7)
        };

        /// <summary>
        /// Each entry holds four Color values then one float, in image column order.
        /// </summary>
        private readonly List<object[]> m_Materials;
        protected readonly string m_Path;

        public Color[] m_ColorsAmbient { get; protected set; }
        public Color[] m_ColorsDiffuse { get; protected set; }
        public Color[] m_ColorsEmissive { get; protected set; }
        public Color[] m_ColorsSpecular { get; protected set; }
        public float[] m_ColorsSpecularPower { get; protected set; }
        /// <summary>
        /// True for materials whose row equals the marker row; filled only by Init.
        /// </summary>
        protected bool[] m_NullColors;

        protected bool m_bInitiated;

        public int MaterialCount { get; protected set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MaterialManager()
        {
            m_Materials = new List<object[]>();
            m_bInitiated = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MaterialManager(string materialPath)
        {
            m_Materials = new List<object[]>();
            m_Path = materialPath;
            Init();
            m_bInitiated = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void AddMaterial(object[] material)
        {
            m_Materials.Add(material);
            MaterialCount++;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ResetMaterials()
        {
            m_Materials.Clear();
            MaterialCount = 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Write(string path)
        {
            int idx = 0;
            // An empty list writes no file at all.
            if (m_Materials.Count == 0)
            {
                return;
            }
            using (Bitmap img = new Bitmap(ImageWidth, m_Materials.Count + 1, PixelFormat.Format24bppRgb))
            {
                for (int i = 0; i < ImageWidth; i++)
                {
                    img.SetPixel(i, 0, RainbowColors[i]);
                }
                foreach (var material in m_Materials)
                {
                    for (int i = 0; i < ImageWidth; i++)
                    {
                        Color c;
                        // Columns 0 to 3 are cast to Color and column 4 to float, so an entry of
                        // any other shape throws an InvalidCastException.
                        if (i < ImageWidth - 1)
                        {
                            c = (Color)material[i];
                        }
                        else
                        {
                            c = EncodeFloatToColor((float)material[i]);
                        }
                        img.SetPixel(i, idx + 1, c);
                    }
                    idx++;
                }
                img.Save(path, ImageFormat.Bmp);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Color EncodeFloatToColor(float specularPower)
        {
            // Negative powers are mirrored and values above the maximum clamped, so 0..max maps
            // linearly onto codes 0..16777215 (0xFFFFFF).
            specularPower = Math.Abs(specularPower);
            specularPower = Math.Min((float) MaxSpecularPowerValue, specularPower);
            var code = (int) ((specularPower)*16777215f/MaxSpecularPowerValue);
            // Low byte goes to red, middle to green, high to blue; for 1600 the code is 8388607
            // (0x7FFFFF), giving red 0xFF, green 0xFF, blue 0x7F.
            byte Red = (byte) (code & 0x0000ff);
            byte Green = (byte) ((code & 0x00ff00) >> 8);
            byte Blue = (byte) ((code & 0xff0000) >> 16);
            return Color.FromArgb(
                Red,
                Green,
                Blue
            );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float EncodeColorToFloat(Color color)
        {
            var R = color.R;
            var G = color.G;
            var B = color.B;
            // Reassembles the code in the same byte order; 0x7FFFFF decodes back to about 1600,
            // with a step of about 0.00019 per code.
            int code = R | (G << 8) | (B << 16);
            return (float) (MaxSpecularPowerValue*(code)/16777215.0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool IsMaterialValid(int iMaterialIdx)
        {
            // m_NullColors is only allocated when Init loaded materials, so an empty manager
            // returns false before indexing it.
            if (MaterialCount == 0)
            {
                return false;
            }
            return !m_NullColors[iMaterialIdx];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void Init()
        {
            // A missing file leaves the arrays null and MaterialCount 0.
            if (File.Exists(m_Path))
            {
                using (var src = new Bitmap(m_Path))
                {
                    int materialCount = src.Height - 1;
                    // An image holding only the marker row has no materials and leaves every array
                    // unset.
                    if (materialCount == 0) { return; }
                    // Any width other than ImageWidth is rejected.
                    if (src.Width != ImageWidth) { throw new Exception(); }
                    m_ColorsDiffuse = new Color[materialCount];
                    m_ColorsAmbient = new Color[materialCount];
                    m_ColorsEmissive = new Color[materialCount];
                    m_ColorsSpecular = new Color[materialCount];
                    m_ColorsSpecularPower = new float[materialCount];
                    m_NullColors = new bool[materialCount];

                    // Row 0 is the marker row, so material rows start at 1 and are stored at index
                    // row - 1.
                    for (int iMaterial = 1; iMaterial < materialCount + 1; iMaterial++)
                    {
                        var data = new object[ImageWidth];
                        for (int iChanel = 0; iChanel < ImageWidth; iChanel++)
                        {
                            var pixelData = src.GetPixel(iChanel, iMaterial);
                            if (iChanel < ImageWidth - 1)
                            {
                                data[iChanel] = pixelData;
                            }
                            else
                            {
                                data[iChanel] = EncodeColorToFloat(pixelData);
                            }
                        }
                        int idx = iMaterial - 1;
                        // Colors are rebuilt from R, G and B alone, which makes them fully opaque.
                        m_ColorsDiffuse[idx] = Color.FromArgb(
                            ((Color) data[0]).R,
                            ((Color) data[0]).G,
                            ((Color) data[0]).B
                            );
                        m_ColorsAmbient[idx] = Color.FromArgb(
                            ((Color) data[1]).R,
                            ((Color) data[1]).G,
                            ((Color) data[1]).B
                            );
                        m_ColorsEmissive[idx] = Color.FromArgb(
                            ((Color) data[2]).R,
                            ((Color) data[2]).G,
                            ((Color) data[2]).B
                            );
                        m_ColorsSpecular[idx] = Color.FromArgb(
                            ((Color) data[3]).R,
                            ((Color) data[3]).G,
                            ((Color) data[3]).B
                            );
                        m_ColorsSpecularPower[idx] = (float) data[4];
                        m_NullColors[idx] = IsDefault(
                            (Color) data[0],
                            (Color) data[1],
                            (Color) data[2],
                            (Color) data[3],
                            (float) data[4]
                            );
                    }
                    MaterialCount = materialCount;
                }
            }
            m_bInitiated = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static bool IsDefault(
            Color diffuse, Color ambient, Color emissive, Color specular, float specular_power)
        {
            // A row counts as a placeholder when its four colors equal the marker colors and its
            // power lies within 100 of what the marker's last color decodes to.
            var specular_power_default = EncodeColorToFloat(RainbowColors[ImageWidth - 1]);
            return (
                diffuse == RainbowColors[0] &&
                ambient == RainbowColors[1] &&
                emissive == RainbowColors[2] &&
                specular == RainbowColors[3] &&
                Math.Abs(specular_power - specular_power_default) < 100
                );
        }
    }
}
