/*
 * Minimal prototype contract: anything that exposes a string id.
 */
namespace MELLAZO.LorvaTo.Domain.Data
{
    public interface IPrototype
    {
        string Id { get; }
    }
}
