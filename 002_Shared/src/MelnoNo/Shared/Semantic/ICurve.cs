namespace MelnoNo.Shared.Semantic
{
    /// <summary>
    /// A curve geometry, such as a line string.
    /// </summary>
    public interface ICurve : IGeometry, IGml, IProperty
    {
    }
}
