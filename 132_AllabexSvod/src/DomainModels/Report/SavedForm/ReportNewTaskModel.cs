using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.DomainModels.Abstract;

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

        /// <summary>The data of the screen: the tables the attributes of the forms are edited in (see <see cref="GetAttributeEditTableName"/>).</summary>
        public RelationalOutcome Outcome { get; set; } = new RelationalOutcome { Data = new DataSet() };

        /// <summary>The values the attributes of a new task take first (by the link of the attribute).</summary>
        public Dictionary<int, object> DefaultAttributeValues { get; set; } = new Dictionary<int, object>();

        /// <summary>The model subscribes to no events of its data, so there is nothing to detach.</summary>
        public void UnsubscribeOutcomeDataEvents()
        {
        }

        /// <summary>The name of the table the attributes of the form <paramref name="formLink"/> are edited in.</summary>
        public static string GetAttributeEditTableName(int formLink)
        {
            return "ATTRIBUTE_EDIT_" + formLink;
        }

        /// <summary>What <see cref="LoadFormAttributes"/> loads the attributes of a form for, and where it puts them.</summary>
        public class LoadFormAttributesContext
        {
            /// <summary>The dictionary of the task attributes (null: read it).</summary>
            public DataTable AttributesDictionary { get; set; }

            public int BudgetLink { get; set; }

            public DateTime Date { get; set; }

            /// <summary>The values the attributes take first (by the link of the attribute).</summary>
            public Dictionary<int, object> DefaultAttributeValues { get; set; }

            public int FormLink { get; set; }

            public int OrganizationLink { get; set; }

            public ReportNewTaskModel Model { get; set; }

            public object OutcomeInfo { get; set; }

            /// <summary>The data set the table the attributes are edited in is added to.</summary>
            public DataSet OutcomeData { get; set; }
        }

        /// <summary>
        /// Loads the task attributes of the form (dbo.get_form_task_attributes) and makes the table they are edited in: a column
        /// per attribute (Allabex.Svod.DomainModels.Utils.AttributeUtils.GetAttributeColumnName) and a first row with the default
        /// values; the table is added to the outcome data and kept in the model. The attributes' dictionary is read when the context has none.
        /// </summary>
        public static void LoadFormAttributes(DataSource dataSource, LoadFormAttributesContext context)
        {
            var loadContext = new LoadDataContext2(dataSource);
            if (context.AttributesDictionary == null)
                context.AttributesDictionary = LoadDataModel2.GetDictAttributes(null, loadContext);
            var taskAttributes = LoadDataModel2.GetFormTaskAttributes(null, context.FormLink, loadContext);
            var editTable = new DataTable(GetAttributeEditTableName(context.FormLink));
            foreach (DataRow attribute in taskAttributes.Rows)
            {
                var column = Allabex.Svod.DomainModels.Utils.AttributeUtils.GetAttributeColumnName(Convert.ToInt32(attribute["LINK_ATTRIBUTE"]));
                if (!editTable.Columns.Contains(column))
                    editTable.Columns.Add(column, typeof(string));
            }
            var row = editTable.NewRow();
            if (context.DefaultAttributeValues != null)
            {
                foreach (var value in context.DefaultAttributeValues)
                {
                    var column = Allabex.Svod.DomainModels.Utils.AttributeUtils.GetAttributeColumnName(value.Key);
                    if (editTable.Columns.Contains(column))
                        row[column] = value.Value == null ? DBNull.Value : value.Value.ToString();
                }
            }
            editTable.Rows.Add(row);
            editTable.AcceptChanges();
            if (context.OutcomeData != null)
            {
                if (context.OutcomeData.Tables.Contains(editTable.TableName))
                    context.OutcomeData.Tables.Remove(editTable.TableName);
                context.OutcomeData.Tables.Add(editTable);
            }
            if (context.Model != null)
            {
                context.Model.m_taskAttributes[context.FormLink] = taskAttributes;
                context.Model.m_attributeEditTables[context.FormLink] = editTable;
            }
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
