/*
 * Appearance that groups several members under one theme string.
 */
namespace MelnoNo.Shared.Semantic
{
    public interface IAppearance : IGml, IProperty
    {
        IAppearanceMember[] Member { get; }
        string Theme { get; }
    }
}
