/*
 * A two-component float texture coordinate held as t1 and t2.
 */
namespace Shared.Interfaces
{
    public interface IVertexTextureCoordinate
    {
        float t1 { get; set; }
        float t2 { get; set; }
    }
}
