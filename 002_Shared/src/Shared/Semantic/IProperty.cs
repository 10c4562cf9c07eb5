namespace Shared.Semantic
{
    /// <summary>
    /// Common base of all semantic records of this tree (see Data.DProperty); no members of its own.
    /// </summary>
    public interface IProperty
    {
    }

    /// <summary>
    /// A curve geometry, such as a line string.
    /// </summary>
    public interface ICurve : IGeometry, IGml, IProperty
    {
    }

    /// <summary>
    /// Common base of the simple appearances, material and texture.
    /// </summary>
    public interface ISimpleAppearance : IGml, IProperty
    {
    }

    /// <summary>
    /// A building installation; its data are those of IGml.
    /// </summary>
    public interface IBuildingInstallation : IGml, IProperty
    {
    }

    /// <summary>
    /// A texture member of an appearance, given by its image and how it is laid on.
    /// </summary>
    public interface IParameterizedTexture : IAppearanceMember, IGml, IProperty
    {
        string ImageURI { get; }
        TextureType TextureType { get; }
        System.Drawing.Color BorderColor { get; }
        Data.WrapMode WrapMode { get; }
    }
}
