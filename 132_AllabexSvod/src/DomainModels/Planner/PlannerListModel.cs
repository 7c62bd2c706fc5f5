using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Structures.Dictionary.SystemDictions;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Planner
{
    /// <summary>
    /// The model of the list of the tasks of the planner (timings): the tasks (the records of its
    /// entity) and the forms, with the values of their attributes, the user sets up to add to the
    /// tasks picked (<see cref="Forms"/>, <see cref="FormAttributes"/>: held here until they are
    /// added), and the dictionary of the attributes (dbo.report_svod_attributes_get). The tasks are read by
    /// dbo.planner_list_get (LINK_TIMING, CODE, NAME, NOTE). Its entity is the planner's (PLANNER, the code the navigator
    /// opens the list for), which a saved task reloads.
    /// </summary>
    [KnownEntityID("PLANNER")]
    public class PlannerListModel : BaseDictionaryModel
    {
        /// <summary>The column of a form that shows the values of its attributes.</summary>
        public const string ATTRIBUTES_FIELD = "ATTRIBUTES";

        private readonly LoadDataProxy m_loadDataProxy;

        public PlannerListModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
            m_loadDataProxy = loadDataProxy;
            Forms = new DataTable("FORMS");
            Forms.Columns.Add("FORM_ROW_LINK", typeof(int));
            Forms.Columns.Add("LINK_FORM", typeof(int));
            Forms.Columns.Add("CODE", typeof(string));
            Forms.Columns.Add("NAME", typeof(string));
            Forms.Columns.Add(ATTRIBUTES_FIELD, typeof(string));
            FormAttributes = new DataTable("FORM_ATTRIBUTES");
            FormAttributes.Columns.Add("FORM_ROW_LINK", typeof(int));
            FormAttributes.Columns.Add("FORM_CODE", typeof(string));
            FormAttributes.Columns.Add("LINK_ATTRIBUTE", typeof(int));
            FormAttributes.Columns.Add("LINK_ATTRIBUTE_FORM", typeof(int));
            FormAttributes.Columns.Add("NAME", typeof(string));
            FormAttributes.Columns.Add("LINK_DICTION", typeof(int));
            FormAttributes.Columns.Add("DICTION_COL_ORDER", typeof(int));
            FormAttributes.Columns.Add("LINK_DICTION_ROW", typeof(int));
            FormAttributes.Columns.Add("STRING", typeof(string));
            FormAttributes.Columns.Add("VALUE", typeof(object));
        }

        /// <summary>The forms to add to the tasks.</summary>
        public DataTable Forms { get; private set; }

        /// <summary>The values of the attributes of the forms to add (by FORM_ROW_LINK).</summary>
        public DataTable FormAttributes { get; private set; }

        /// <summary>The dictionary of the attributes (null until read).</summary>
        public DataTable AttributesDictionary { get; private set; }

        /// <summary>The read of the tasks (of the links given, else all): dbo.planner_list_get.</summary>
        protected override LoadDataIdentifier CreateLoadIdentifier(IEnumerable<int> links)
        {
            return new LoadDataIdentifier
            {
                EntityID = EntityID?.Value,
                StoredProcedure = "dbo.planner_list_get",
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_links", links == null ? null : string.Join(",", links) } }
            };
        }

        /// <summary>Reads the dictionary of the attributes (once).</summary>
        public void ReadAttributesDictionary(IBackgroundHandler backgroundHandler)
        {
            if (AttributesDictionary != null)
                return;
            AttributesDictionary = m_loadDataProxy.GetDataTableAsync(DictionaryDataSource, new LoadDataIdentifier
            {
                EntityID = "DICTIONARY_ATTRIBUTE",
                StoredProcedure = "dbo.report_svod_attributes_get"
            }, CancellationToken.None).GetAwaiter().GetResult();
        }

        /// <summary>The description of the attribute of the link (from the dictionary read).</summary>
        public AttributeDescription GetAttributeDescription(int attributeLink)
        {
            return new AttributeDescription(AttributesDictionary.Select(string.Format("[LINK_ATTRIBUTE] = {0}", attributeLink))[0]);
        }

        /// <summary>Copies the form <paramref name="formRowLink"/> with the values of its attributes under a new link, which is returned.</summary>
        public int CopyFormRow(int formRowLink)
        {
            var newLink = SvodConstants.GetFakeLink();
            foreach (var row in Forms.Select(string.Format("FORM_ROW_LINK = {0}", formRowLink)))
            {
                var copy = Forms.NewRow();
                copy.ItemArray = row.ItemArray;
                copy["FORM_ROW_LINK"] = newLink;
                Forms.Rows.Add(copy);
            }
            foreach (var row in FormAttributes.Select(string.Format("FORM_ROW_LINK = {0}", formRowLink)))
            {
                var copy = FormAttributes.NewRow();
                copy.ItemArray = row.ItemArray;
                copy["FORM_ROW_LINK"] = newLink;
                FormAttributes.Rows.Add(copy);
            }
            return newLink;
        }

        /// <summary>Shows the values of the attributes of the form <paramref name="formRowLink"/> on it ("name: value; ...").</summary>
        public void SetFormAttributeField(int formRowLink)
        {
            var text = string.Join("; ", FormAttributes.Select(string.Format("FORM_ROW_LINK = {0}", formRowLink))
                .Select(r => string.Format("{0}: {1}", r["NAME"], r["VALUE"] == DBNull.Value ? r["STRING"] : r["VALUE"])));
            foreach (var row in Forms.Select(string.Format("FORM_ROW_LINK = {0}", formRowLink)))
                row[ATTRIBUTES_FIELD] = text;
        }
    }
}
