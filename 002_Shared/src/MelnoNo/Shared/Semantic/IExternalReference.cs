/*
 * Reference property holding a Description and a System string.
 */
namespace MelnoNo.Shared.Semantic
{
    public interface IExternalReference : IProperty
    {
        string Description { get; }
        string System { get; }
    }
}
