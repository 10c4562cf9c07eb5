/*
 * Names the kinds of implicit geometry; the members take the default values 0 to 2.
 */
namespace Shared.Constants
{
    public enum ImplicitGeometryType {
        MelnoNo,
        MelnoNo_autoimplicit,
        dynamic
    }
}
