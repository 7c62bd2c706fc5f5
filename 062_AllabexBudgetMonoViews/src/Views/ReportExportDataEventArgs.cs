using System;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The report-export settings view asks for its data.
    /// </summary>
    public class ReportExportDataEventArgs : EventArgs
    {
    }
}
