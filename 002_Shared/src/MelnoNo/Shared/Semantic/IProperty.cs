namespace MelnoNo.Shared.Semantic
{
    /// <summary>
    /// Common base of all semantic records (see DProperty); it has no members of its own.
    /// </summary>
    public interface IProperty
    {
    }
}
