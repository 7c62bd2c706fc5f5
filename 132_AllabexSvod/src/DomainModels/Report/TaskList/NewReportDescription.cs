using System;
using System.Data;
using System.Globalization;
using Allabex.Svod.DomainObjects.Adapters.Report.ReportCalculations;
using Allabex.Core.Collections;

namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// The description of a report to create: its form, organization and budget, its period, the links
    /// (placeholders until it is saved) of the report and its task, the report it is copied from and the
    /// values of the form's attributes.
    /// </summary>
    public class NewReportDescription
    {
        public NewReportDescription()
        {
        }

        /// <summary>A description from a row of a list of forms to report on (LINK_FORM, LINK_BUDGET, LINK_ORGANIZATION, YEAR, PERIOD_TYPE, PERIOD_NUMBER; CODE when the list has it).</summary>
        public NewReportDescription(DataRow row)
        {
            FormLink = Convert.ToInt32(row["LINK_FORM"], CultureInfo.InvariantCulture);
            BudgetLink = Convert.ToInt32(row["LINK_BUDGET"], CultureInfo.InvariantCulture);
            OrganizationLink = Convert.ToInt32(row["LINK_ORGANIZATION"], CultureInfo.InvariantCulture);
            Year = Convert.ToInt32(row["YEAR"], CultureInfo.InvariantCulture);
            PeriodType = Convert.ToByte(row["PERIOD_TYPE"], CultureInfo.InvariantCulture);
            PeriodNumber = Convert.ToInt32(row["PERIOD_NUMBER"], CultureInfo.InvariantCulture);
            if (row.Table.Columns.Contains("CODE"))
                FormCode = Convert.ToString(row["CODE"], CultureInfo.InvariantCulture);
        }

        public int FormLink { get; set; }

        public string FormCode { get; set; }

        public int BudgetLink { get; set; }

        public int BudgetHierarchyLink { get; set; }

        public int? BudgetTypeLink { get; set; }

        public string BudgetCode { get; set; }

        public string BudgetName { get; set; }

        public string OrganizationCode { get; set; }

        public string OrganizationName { get; set; }

        public string OrganizationNameShort { get; set; }

        public int OrganizationLink { get; set; }

        public int Year { get; set; }

        public byte PeriodType { get; set; }

        public int PeriodNumber { get; set; }

        /// <summary>The link of the report (a placeholder until it is saved).</summary>
        public int SavedFormLink { get; set; }

        /// <summary>The link of the report's task (a placeholder until it is saved).</summary>
        public int TaskLink { get; set; }

        /// <summary>The table the report opens on; null: its first.</summary>
        public int? TableLink { get; set; }

        /// <summary>The report the new one is copied from (0: none).</summary>
        public int LinkCopyFrom { get; set; }

        /// <summary>Whether the report is opened for the user alone.</summary>
        public bool Exclusive { get; set; }

        /// <summary>How the report is consolidated.</summary>
        public ReportSvodType SvodType { get; set; }

        /// <summary>The values of the form's attributes.</summary>
        public SerializableDictionary<string> Attributes { get; set; }

        /// <summary>The period of the report (<see cref="PeriodType"/>, <see cref="PeriodNumber"/>, <see cref="Year"/>).</summary>
        public Allabex.Svod.Utils.Structures.Report.SavedForm.Period Period
        {
            get { return new Allabex.Svod.Utils.Structures.Report.SavedForm.Period(PeriodType, PeriodNumber, Year); }
            set
            {
                PeriodType = (byte)value.SafeType;
                PeriodNumber = value.Number ?? 0;
                Year = value.Year;
            }
        }

        /// <summary>The table the values of the form's attributes are edited in (its first row: the report's).</summary>
        public DataTable AttributeEditTable { get; set; }

        /// <summary>The dictionary of the task attributes.</summary>
        public Allabex.Svod.Utils.Structures.Dictionary.SystemDictions.AttributesDictionary AttributesDictionary { get; set; }

        /// <summary>The manager of the task attributes of the form.</summary>
        public Allabex.Svod.Utils.Structures.Dictionary.SystemDictions.FormAttributesManager AttributesManager { get; set; }

        /// <summary>The statuses a report may take (by link: name).</summary>
        public System.Collections.Generic.Dictionary<int, string> Statuses { get; set; }
    }
}
