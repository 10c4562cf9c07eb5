namespace MelnoNo.Shared.Common_Interfaces.Delegates
{
    /// <summary>
    /// A call without arguments and result.
    /// </summary>
    public delegate void SimpleVoid();

    /// <summary>
    /// A call with one string argument and no result.
    /// </summary>
    public delegate void VoidString(string str);
}
