/*
 * A box given by its lower-left and upper-right IVertex corners.
 */
namespace Shared.Interfaces
{
    public interface IGeoBox
    {
        IVertex LowerLeft { get; set; }
        IVertex UpperRight { get; set; }
    }
}
