/*
 * A face of three settable int indices with an int indexer, equatable and readable through
 * IGetIntIdx.
 */
namespace Shared.Interfaces
{
    public interface IFace : System.IEquatable<IFace>,IGetIntIdx
    {
        int i1 { get; set; }
        int i2 { get; set; }
        int i3 { get; set; }
        int this[int i] { get; set; }
    }
}
