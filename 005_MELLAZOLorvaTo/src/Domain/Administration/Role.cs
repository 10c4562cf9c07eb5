/*
 * Lists the user roles, each with a fixed integer value from 1 to 4.
 */
namespace MELLAZO.LorvaTo.Domain.Administration
{
    public enum Role : int
    {
        Admin = 1,
        ModelAdmin = 2,
        Viewer = 3,
        SuperUser = 4
    }
}
