using System.Collections.Generic;

namespace Allabex.Svod.Utils.Structures.Report.SavedForm
{
    /// <summary>
    /// A saved form to check control sums of or to calculate, with the tables the work is limited to
    /// (none: the whole form).
    /// </summary>
    public class SavedFormCheckKSInfo : BaseSavedFormCheckKSInfo
    {
        public SavedFormCheckKSInfo()
        {
        }

        /// <summary>Takes the saved form's link, data source, task, form and rights from <paramref name="savedForm"/>.</summary>
        public SavedFormCheckKSInfo(ISavedFormInfo savedForm)
        {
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
            if (savedForm is SavedFormOpenInfo openInfo)
            {
                VersionLink = openInfo.VersionLink;
                BudgetLink = openInfo.BudgetLink;
                BudgetCode = openInfo.BudgetCode;
                OrganizationLink = openInfo.OrganizationLink;
                PeriodYear = openInfo.PeriodYear;
                PeriodType = openInfo.PeriodType;
                PeriodNumber = openInfo.PeriodNumber;
            }
            if (savedForm is BaseSavedFormCheckKSInfo baseInfo)
            {
                CheckLevelDown = baseInfo.CheckLevelDown;
                CheckOnlyStructureElements = baseInfo.CheckOnlyStructureElements;
            }
            if (savedForm is SavedFormCheckKSInfo checkInfo && checkInfo.TableLinks != null)
            {
                TableLinks = new List<int>(checkInfo.TableLinks);
            }
        }

        /// <summary>Links of the tables of the form the work is limited to (null or empty: all tables).</summary>
        public List<int> TableLinks { get; set; }
    }
}
