/*
 * Adds no members to Authenticable; all behaviour comes from that base class.
 */
using MelnoNo.Shared;

namespace MELLAZO.LorvaTo.XML
{
    public class EditorPermissions : Authenticable
    {
    }

}
