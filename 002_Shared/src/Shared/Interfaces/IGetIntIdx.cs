/*
 * Reads an int index by position; IFace and IFace16 both extend it.
 */
namespace Shared.Interfaces
{
    public interface IGetIntIdx
    {
        int Get(int i);
    }
}
