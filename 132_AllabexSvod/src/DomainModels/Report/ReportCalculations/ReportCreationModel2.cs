using System.Collections.Generic;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Report.ReportCalculations
{
    /// <summary>
    /// The model of the creation of reports (saved forms) for a task, budget, organization and period: the
    /// form the user works on, the dictionary of the task attributes and, for each form, the table the
    /// user edits its attributes in.
    /// </summary>
    public class ReportCreationModel2 : ISimpleModel
    {
        private const string LOAD_NOT_KNOWN = "Таблицы и атрибуты формы загружаются процедурами сервера, которые не называет ни один файл";

        private readonly Dictionary<string, DataTable> m_attributeEditTables = new Dictionary<string, DataTable>();

        public ReportCreationModel2()
        {
        }

        public ReportCreationModel2(ReportCreationIdentifier identifier)
        {
            Identifier = identifier;
        }

        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>What the creation was opened for.</summary>
        public ReportCreationIdentifier Identifier { get; set; }

        /// <summary>The form the user works on.</summary>
        public string ActiveFormGuid { get; set; }

        /// <summary>The dictionary of the task attributes (LINK_ATTRIBUTE, LINK_DICTION, ...).</summary>
        public DataTable AttributesDictionary { get; set; }

        /// <summary>The day the reports are created on (the end of the period of the identifier).</summary>
        public System.DateTime PeriodDate { get; set; }

        /// <summary>The managers of the task attributes of the forms whose attributes are loaded, by form.</summary>
        public Dictionary<string, Allabex.Svod.Utils.Structures.Dictionary.SystemDictions.FormAttributesManager> FormsManagers { get; } =
            new Dictionary<string, Allabex.Svod.Utils.Structures.Dictionary.SystemDictions.FormAttributesManager>();

        /// <summary>The table the user edits the attributes of the form (by the guid of its entry) in; null before they are loaded.</summary>
        public DataTable GetAttributeEditTable(string formGuid)
        {
            DataTable table;
            return formGuid != null && m_attributeEditTables.TryGetValue(formGuid, out table) ? table : null;
        }

        /// <summary>Loads the tables of the form.</summary>
        public void LoadFormTables(IBackgroundHandler bgHandler, string formGuid, DataSource dataSource)
        {
            throw new System.NotSupportedException(LOAD_NOT_KNOWN);
        }

        /// <summary>Loads the tables and the task attributes of the form (the table the user edits them in).</summary>
        public void LoadFormTablesAndAttributes(IBackgroundHandler bgHandler, string formGuid, int budgetLink, int organizationLink)
        {
            throw new System.NotSupportedException(LOAD_NOT_KNOWN);
        }

        /// <summary>The name of the image of the window of the creation. Which image it shows is shown in no part.</summary>
        public static string GetIcon(ReportCreationIdentifier identifier)
        {
            throw new System.NotSupportedException("Which image the window of the creation of reports shows is shown in no part.");
        }

        /// <summary>The title of the window of the creation. Which title it shows is shown in no part.</summary>
        public static string GetTitle(ReportCreationIdentifier identifier)
        {
            throw new System.NotSupportedException("Which title the window of the creation of reports shows is shown in no part.");
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
