using System.Collections.Generic;
using Allabex.Core.ReportManager.Enumerators;

namespace Allabex.Svod.Utils.Structures.Report.SavedForm
{
    /// <summary>
    /// A saved form to print: the form, the print form chosen for it (its link, template and the
    /// procedure that gives its data), the format of the document and the files the print made.
    /// </summary>
    public class SavedFormPrintInfo : SavedFormOpenInfo
    {
        public SavedFormPrintInfo()
        {
        }

        /// <summary>The saved form <paramref name="savedForm"/> to print or sign (its link, data source, task, form, rights and state copied).</summary>
        public SavedFormPrintInfo(SavedFormOpenInfo savedForm)
        {
            BudgetHierarchyLink = savedForm.BudgetHierarchyLink;
            SavedFormLink = savedForm.SavedFormLink;
            DataSource = savedForm.DataSource;
            TaskLink = savedForm.TaskLink;
            FormLink = savedForm.FormLink;
            FormCode = savedForm.FormCode;
            IsRead = savedForm.IsRead;
            IsWrite = savedForm.IsWrite;
            IsPrint = savedForm.IsPrint;
            IsCheck = savedForm.IsCheck;
            IsSigned = savedForm.IsSigned;
            SavedFormStatusLink = savedForm.SavedFormStatusLink;
            ExcelClientFileName = savedForm.ExcelClientFileName;
            ExcelClientTempFile = savedForm.ExcelClientTempFile;
            WebUrl = savedForm.WebUrl;
            VersionLink = savedForm.VersionLink;
            BudgetLink = savedForm.BudgetLink;
            BudgetCode = savedForm.BudgetCode;
            OrganizationLink = savedForm.OrganizationLink;
            PeriodYear = savedForm.PeriodYear;
            PeriodType = savedForm.PeriodType;
            PeriodNumber = savedForm.PeriodNumber;
        }

        /// <summary>
        /// The saved form <paramref name="savedForm"/> to print or sign; of a saved form known only by
        /// <see cref="ISavedFormInfo"/> the fields it has are copied.
        /// </summary>
        public SavedFormPrintInfo(ISavedFormInfo savedForm)
            : this(savedForm as SavedFormOpenInfo ?? new SavedFormOpenInfo
            {
                SavedFormLink = savedForm.SavedFormLink,
                DataSource = savedForm.DataSource,
                TaskLink = savedForm.TaskLink,
                FormLink = savedForm.FormLink,
                FormCode = savedForm.FormCode,
                IsRead = savedForm.IsRead,
                IsWrite = savedForm.IsWrite,
                IsPrint = savedForm.IsPrint,
                IsCheck = savedForm.IsCheck,
                IsSigned = savedForm.IsSigned,
                SavedFormStatusLink = savedForm.SavedFormStatusLink,
                ExcelClientFileName = savedForm.ExcelClientFileName,
                ExcelClientTempFile = savedForm.ExcelClientTempFile,
                WebUrl = savedForm.WebUrl,
                DataFileName = savedForm.DataFileName
            })
        {
        }

        /// <summary>Link of the print form (null: the default print form of the report form).</summary>
        public int? PrintFormLink { get; set; }

        /// <summary>The code of the organisation is added to the name of the file of the print.</summary>
        public bool AddOrganizationCodeToFileName { get; set; }

        /// <summary>File name of the print template.</summary>
        public string TemplateName { get; set; }

        /// <summary>Procedure that gives the data of the print.</summary>
        public string PrintProcedure { get; set; }

        /// <summary>Format of the printed document.</summary>
        public ReportFormatEnum ReportFormat { get; set; }

        /// <summary>Files the print made.</summary>
        public List<string> ReportFiles { get; set; }

        /// <summary>Arguments of the print task handed to the report manager.</summary>
        public Allabex.Core.DomainObjects.ReportManager.PrintTaskArguments PrintTaskArguments { get; set; }
    }
}
