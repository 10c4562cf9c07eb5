namespace Shared.Semantic
{
    /// <summary>
    /// gml class that bundles up geometric information and adds some gml information to it.
    /// ATM no application to ILodXGeometry but possible, might be changed to common class for all geometric information.
    /// </summary>
    public interface ILodXGeometry : IGml, IProperty
    {
        IGeometry[] Geometries { get; }
        LodType LodType { get; }
    }
}
