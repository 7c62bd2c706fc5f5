using System.Threading;

namespace Allabex.Svod.Utils.Constants
{
    /// <summary>
    /// Constants of the Svod screens: column names of the dictionary tables and the temporary links of
    /// new rows.
    /// </summary>
    public static class SvodConstants
    {
        private static int s_lastFakeLink;

        public const string LINK_DICTION = "LINK_DICTION";

        public const string LINK_DICTION_ROW = "LINK_DICTION_ROW";

        public const string LINK_DICTION_CODE = "LINK_DICTION_CODE";

        public const string CODE = "CODE";

        public const string NAME_SHORT = "NAME_SHORT";

        public const string PARENT = "PARENT";

        public const string CHILD = "CHILD";

        public const string DATE = "DATE";

        /// <summary>
        /// Code of the form of the register of spending obligations.
        /// </summary>
        public const string RRO = "RRO";

        /// <summary>
        /// A link for a row not saved yet: negative, so it never meets a link the database gave, and
        /// different on every call, so the new rows can refer to each other until they are saved.
        /// </summary>
        public static int GetFakeLink()
        {
            return Interlocked.Decrement(ref s_lastFakeLink);
        }
    }
}
