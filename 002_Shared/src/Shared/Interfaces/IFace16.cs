/*
 * The same three-index face shape as IFace, but with ushort indices.
 */
namespace Shared.Interfaces
{
    public interface IFace16 : System.IEquatable<IFace16>,IGetIntIdx
    {
        ushort i1 { get; set; }
        ushort i2 { get; set; }
        ushort i3 { get; set; }
        ushort this[int i] { get; set; }
    }
}
