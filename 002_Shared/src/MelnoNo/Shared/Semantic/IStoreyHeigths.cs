/*
 * Per-storey heights as a double array together with the Oem string.
 */
namespace MelnoNo.Shared.Semantic
{
    public interface IStoreyHeigths : IProperty
    { 
        double[] Heights { get; }
        string Oem { get; }        
    }
}
