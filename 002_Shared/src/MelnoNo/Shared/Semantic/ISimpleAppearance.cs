namespace MelnoNo.Shared.Semantic
{
    /// <summary>
    /// Common base of the simple appearances, material and texture.
    /// </summary>
    public interface ISimpleAppearance : IGml, IProperty
    {
    }
}
