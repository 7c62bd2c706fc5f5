using System.Collections.Generic;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// What the report list hands the spreadsheet client when it opens reports in it: the reports,
    /// whether the saved files are opened, the zoom, and whether the client runs as an application of its own.
    /// </summary>
    public class OpenExcelClientContext
    {
        /// <summary>The reports to open (each with its template path, data file and save directory filled in).</summary>
        public List<ISavedFormInfo> SavedForms { get; set; } = new List<ISavedFormInfo>();

        /// <summary>Whether the files the client saved are opened once they are made.</summary>
        public bool OpenSavedFile { get; set; }

        /// <summary>Whether the client was started as an application of its own (not inside the program).</summary>
        public bool InExternalApplication { get; set; }

        /// <summary>The zoom of the opened sheets, in percent.</summary>
        public int Zoom { get; set; }

        /// <summary>The document of the commands the client is given.</summary>
        public Allabex.Svod.Utils.Reports.XmlBuilderContext XmlContext { get; } = new Allabex.Svod.Utils.Reports.XmlBuilderContext();
    }
}
