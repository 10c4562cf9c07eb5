/*
 * Gives a block's vertical extent as minimum and maximum Y, along with its X and Y grid indices.
 */
namespace Shared.CCF3
{
    public interface ICompactCityModelBlock
    {
        float BlockMinY { get; }
        float BlockMaxY { get; }
        int IndexX { get; }
        int IndexY { get; }
    }
}
