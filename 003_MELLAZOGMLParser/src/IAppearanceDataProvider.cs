/*
 * Supplies theme-grouped appearance data, looked up by target or by building id through Try
 * methods, along with appearance and GML prefixes and a theme.
 */
namespace MELLAZO.GMLParser
{
    public interface IAppearanceDataProvider
    {
        #region properties
        string AppearancePrefix { get; set;}

        string GMLPrefix { get; set;}
        #endregion

        #region class methods
        bool TryGetData(string target,
                        out SurfaceMemberCollectionWithTheme[] members);

        string GetAppearanceTheme();

        bool TryGetBuildingAppearances(string buildingId, out BuildingAppearanceCollectionWithTheme[] appearances);
        #endregion
    }
}
