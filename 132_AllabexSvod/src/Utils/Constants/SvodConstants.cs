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

        /// <summary>The columns of the rows that refer to a dictionary (the attributes of the forms of a route).</summary>
        public static class DictionRowNames
        {
            public const string LINK_DICTION_ROW_NAME = "LINK_DICTION";

            public const string DICTION_COL_ORDER_ROW_NAME = "DICTION_COL_ORDER";

            public const string LINK_ROUTE_AGREEMENT_FORM_ROW_NAME = "LINK_ROUTE_AGREEMENT_FORM";
        }

        /// <summary>The list of the versions of the budget tree.</summary>
        public static class BudgetTreeVersionsList
        {
            /// <summary>Its columns.</summary>
            public static class FieldNames
            {
                public const string LINK_HISTORY = "LINK_HISTORY";

                public const string DATE = "DATE";
            }
        }

        /// <summary>
        /// Gives a new row (before it is added) the close code the screens find it by when its table
        /// has the column ENTITY_CLOSE_CODE: the count of the table's rows (a table of 3 rows gives 3).
        /// </summary>
        public static void FillEntityCloseCode(System.Data.DataRow row)
        {
            if (row.Table.Columns.Contains("ENTITY_CLOSE_CODE"))
                row["ENTITY_CLOSE_CODE"] = row.Table.Rows.Count;
        }

        public const string LINK_DICTION = "LINK_DICTION";

        public const string LINK_DICTION_ROW = "LINK_DICTION_ROW";

        public const string LINK_DICTION_CODE = "LINK_DICTION_CODE";

        /// <summary>The link of a version (of a hierarchy of the rows of a dictionary, of the budget tree).</summary>
        public const string LINK_HISTORY = "LINK_HISTORY";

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

        /// <summary>The mode of a calculation the user starts himself (as the tests of the output forms name it); its value is shown in no part.</summary>
        public static string CalculateManual
        {
            get { throw new System.NotSupportedException("The code of the manual calculation mode is shown in no part."); }
        }

        /// <summary>The kind of the file of a test of the svod's detail; its value is shown in no part.</summary>
        public static Allabex.Svod.Utils.Enums.ExportFileType SVOD_DETAIL_TYPE_DEFAULT
        {
            get { throw new System.NotSupportedException("The kind of the file of the svod's detail is shown in no part."); }
        }

        /// <summary>What a server's result of a test writes in place of "BT/"; it is shown in no part.</summary>
        public static string BTISHKA_STRING_UTF
        {
            get { throw new System.NotSupportedException("What a test's server result writes in place of \"BT/\" is shown in no part."); }
        }

        /// <summary>The outputs of a saved form as the tests of the output forms name them.</summary>
        public static class SavedFormOutputTypes
        {
            /// <summary>The output of the check of the control sums; its code is shown in no part.</summary>
            public static string Check
            {
                get { throw new System.NotSupportedException("The code of the output of the check of the control sums is shown in no part."); }
            }
        }
    }
}
