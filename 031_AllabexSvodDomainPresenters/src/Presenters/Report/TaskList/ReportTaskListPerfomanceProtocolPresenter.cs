namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    /// <summary>
    /// The protocol of a performance test of the report list (the forms that did not pass it). The screen that
    /// shows it is shown in no part, so opening it refuses.
    /// </summary>
    public static class ReportTaskListPerfomanceProtocolPresenter
    {
        /// <summary>Shows <paramref name="protocol"/> (null: every form passed the test).</summary>
        public static void Open(string protocol)
        {
            throw new System.NotSupportedException("The screen of the protocol of a performance test of the report list is shown in no part.");
        }
    }
}
