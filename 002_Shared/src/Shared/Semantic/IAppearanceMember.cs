/*
 * One appearance member, with a front-side flag and the geometry targets it refers to.
 */
namespace Shared.Semantic
{
    public interface IAppearanceMember : IGml, IProperty
    {
        bool isFront { get; }
        ITarget[] Targets { get; }
    }
}
