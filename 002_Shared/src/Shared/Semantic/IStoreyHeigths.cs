/*
 * Per-storey heights as a double array, with an Oem string.
 */
namespace Shared.Semantic
{
    public interface IStoreyHeigths : IProperty
    {
        double[] Heights { get; }
        string Oem { get; }
    }
}
