/*
 * Read-only view of a parsed building: GML identity through IGml, height and storey counts,
 * address, roof type, classification strings, geometry arrays by kind, thematic surface groups,
 * terrain intersections and construction years as strings. BuildingParts holds further IBuilding
 * instances, so a building and its parts can be walked recursively through the same members.
 */
namespace MelnoNo.Shared.Semantic
{
    public interface IBuilding : IGml, IProperty
    {
        Location GetHighestPoint();

        ILength Height { get; }
        int StoreysAboveGround { get; }
        int StoreysBelowGround { get; }

        IAdress Adress { get; }

        RoofType RoofType { get; }

        string[] FunctionType { get; }
        string ClassType { get; }
        string[] UsageType { get; }

        ISolid[] Solids { get; }
        IPolygon[] Polygons { get; }
        IOuterBuildingInstallation[] OuterBuildingInstallations { get; }
        IMultiSurface[] Surfaces { get; }

        IProperty[] Walls { get; }
        IProperty[] Roofs { get; }
        IProperty[] Ceilings { get; }
        IProperty[] Closures { get; }
        IProperty[] Floors { get; }
        IProperty[] Grounds { get; }
        IProperty[] InteriorWalls { get; }

        IStoreyHeigths StoreysHeightBelowGround { get; }
        IStoreyHeigths StoreysHeightAboveGround { get; }

        ITerrainIntersection[] TerrainIntersection { get; }

        string[] AdditionalElements { get; }

        string YearOfConstruction { get; }
        string YearOfDemolition { get; }

        IBuilding[] BuildingParts { get;  }

        /// <summary>
        /// Looks up the appearance attached to one given geometry of this building.
        /// </summary>
        IAppearance getAppereance(IGeometry geo);
    }
}
