/*
 * Reference to an external system, holding Description and System strings.
 */
namespace Shared.Semantic
{
    public interface IExternalReference : IProperty
    {
        string Description { get; }
        string System { get; }
    }
}
