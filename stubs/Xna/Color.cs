// Stand-in for Microsoft.Xna.Framework.Graphics.Color (XNA is not served for net48): the members the callers use.
namespace Microsoft.Xna.Framework.Graphics
{
    [System.Serializable]
    public struct Color
    {
        public byte R, G, B, A;

        public Color(byte r, byte g, byte b, byte a) { R = r; G = g; B = b; A = a; }
    }
}
