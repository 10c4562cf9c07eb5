using Shared.Geo.Common;

namespace Shared.Semantic
{
    public interface ILineString : ICurve, IGeometry, IGml, IProperty
    {
        Location[] Points { get; }
    }
}
