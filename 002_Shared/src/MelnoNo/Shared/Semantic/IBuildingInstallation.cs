namespace MelnoNo.Shared.Semantic
{
    /// <summary>
    /// A building installation; its data are those of IGml.
    /// </summary>
    public interface IBuildingInstallation : IGml, IProperty
    {
    }
}
