using System;

namespace Allabex.Core.Tracker
{
    /// <summary>
    /// The issue tracker the users' reports of problems are kept in.
    /// </summary>
    public class IssueTracker
    {
        /// <summary>The application's issue tracker.</summary>
        public static IssueTracker Current { get; } = new IssueTracker();

        /// <summary>The reports of the page <paramref name="pagingOptions"/> asks for.</summary>
        public object GetReports(ListPagingOptions pagingOptions)
        {
            throw new NotSupportedException("The issue tracker (where the reports are kept and how they are read) is shown in no part.");
        }
    }
}
