/*
 * Appearance member with a front-side flag and the targets it applies to.
 */
namespace MelnoNo.Shared.Semantic
{
    public interface IAppearanceMember : IGml, IProperty
    {
        bool isFront { get; }
        ITarget[] Targets { get; }
    }
}
