/*
 * String codes for the refresh and exit commands.
 */
namespace Allabex.SMEV.DomainObjects.Constants
{
    public static class CodeID
    {
        public const string REFRESH = "REFRESH";

        public const string EXIT = "EXIT";
    }
}
