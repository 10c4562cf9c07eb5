namespace Shared.Constants
{
    public class Constants
    {
        /// <summary>
        /// The whole group is optional, so this pattern also matches an empty string where no list
        /// is present.
        /// </summary>
        public const string NamedLinkListRegex = @"(<.*?><.*?>)?";
        /// <summary>
        /// This is the same pair of lazy angle-bracket groups without the optional wrapper, so a
        /// match always consumes at least "&lt;&gt;&lt;&gt;".
        /// </summary>
        public const string FindNamedLinkListRegex = @"<.*?><.*?>";
    }
}
