using System.Collections.Generic;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Report.SavedForm
{
    /// <summary>
    /// The model of the screen of a new task of a report: the budget and organization it is made for,
    /// the day it stands on, the dictionary of the task attributes and, for each form, its task
    /// attributes and the table the user edits them in.
    /// </summary>
    public class ReportNewTaskModel : ISimpleModel
    {
        private readonly Dictionary<int, DataTable> m_taskAttributes = new Dictionary<int, DataTable>();
        private readonly Dictionary<int, DataTable> m_attributeEditTables = new Dictionary<int, DataTable>();

        public ReportNewTaskModel()
        {
        }

        public ReportNewTaskModel(ReportNewTaskIdentifier identifier)
        {
            Identifier = identifier;
        }

        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>What the screen was opened for.</summary>
        public ReportNewTaskIdentifier Identifier { get; set; }

        /// <summary>The day the task stands on.</summary>
        public System.DateTime Date { get; set; }

        /// <summary>The dictionary of the task attributes (LINK_ATTRIBUTE, LINK_DICTION, ...).</summary>
        public DataTable AttributesDictionary { get; set; }

        /// <summary>The task attributes of the form <paramref name="formLink"/>; null before they are loaded.</summary>
        public DataTable GetTaskAttributes(int formLink)
        {
            DataTable table;
            return m_taskAttributes.TryGetValue(formLink, out table) ? table : null;
        }

        /// <summary>The table the user edits the attributes of the form <paramref name="formLink"/> in; null before they are loaded.</summary>
        public DataTable GetAttributeEditTable(int formLink)
        {
            DataTable table;
            return m_attributeEditTables.TryGetValue(formLink, out table) ? table : null;
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
