using System;

namespace Allabex.Core.Data.Client
{
    /// <summary>
    /// The queries the application runs, as the SQL trace follows them.
    /// </summary>
    public static partial class DataProvider
    {
        /// <summary>
        /// Raised before a query is run (on the thread that runs it).
        /// </summary>
        public static event EventHandler<BaseQueryEventArgs> BeforeExecuteQuery;

        /// <summary>
        /// Tells <see cref="BeforeExecuteQuery"/> that the query <paramref name="e"/> is about to run.
        /// </summary>
        public static void OnBeforeExecuteQuery(object sender, BaseQueryEventArgs e)
        {
            var handler = BeforeExecuteQuery;
            if (handler != null)
                handler(sender, e);
        }
    }
}
