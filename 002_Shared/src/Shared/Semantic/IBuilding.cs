/*
 * Building semantics for every input format: height, storey counts and storey heights, address,
 * roof type, geometry as solids, polygons and multi-surfaces, bounded surfaces sorted by part,
 * terrain intersections, and child building parts.
 */
using SlimMath;
using Shared.Classes;

namespace Shared.Semantic
{
    public interface IBuilding : IGml, IProperty
    {
        ILength Height { get; }
        int StoreysAboveGround { get; }
        int StoreysBelowGround { get; }
        IAdress Adress { get; }
        RoofType RoofType { get; }

        // getter FOR ALL INPUT FORMATS
        Location GetHighestPoint();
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
        /// <summary>
        /// Holds nested IBuilding instances, so a building forms a tree, and a full walk has to
        /// recurse into each part.
        /// </summary>
        IBuilding[] BuildingParts { get; }
        /// <summary>
        /// Unlike IGeometry.getAppereance, this one takes the geometry whose appearance is wanted.
        /// </summary>
        IAppearance getAppereance(IGeometry geo);
    }

    /// <summary>
    /// Values step by 10, from FLAT at 1000 to COMBINATION at 1130; UNKNOWN is 0, so an unset
    /// RoofType field reads as UNKNOWN.
    /// </summary>
    public enum RoofType
    {
        //Skand. Roof types
        FLAT = 1000,
        MONOPITCH = 1010,
        SKIP_PENT = 1020,
        //old "skandi"-gap-filler-still-cool terms 
        GABLED = 1030,
        HIPPED = 1040,
        HALF_HIPPED = 1050,
        MANSARD = 1060,
        PAVILION = 1070,
        CONE = 1080,
        COPULA = 1090,
        SHED = 1100,
        ARCH = 1110,
        PYRAMIDAL_BROAC = 1120,
        COMBINATION = 1130,
        UNKNOWN = 0
    }
}
