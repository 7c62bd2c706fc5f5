using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.News;
using Allabex.Svod.Utils.Structures;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.News
{
    /// <summary>
    /// A news item being edited: its record (dbo.news_edit_get, table tabNews) and the users it is
    /// addressed to (dbo.news_user_get, table tabNewsUser); written back through dbo.news_edit_save
    /// (the data set as XML). A copy is saved as a new item.
    /// </summary>
    public class NewsEditModel : BaseModel, ISimpleModel
    {
        private readonly LoadDataProxy m_loadDataProxy;

        public NewsEditModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps)
        {
            m_loadDataProxy = loadDataProxy;
        }

        public new RelationalOutcome Outcome
        {
            get => (RelationalOutcome)base.Outcome;
            private set => base.Outcome = value;
        }

        public NewsEditIdentifier OutcomeIdentifier => Identifier as NewsEditIdentifier;

        /// <summary>Reads the news item and its users.</summary>
        public void Build(IBackgroundHandler backgroundHandler)
        {
            var data = new DataSet("News");
            data.Tables.Add(Read("dbo.news_edit_get", "tabNews"));
            data.Tables.Add(Read("dbo.news_user_get", "tabNewsUser"));
            Outcome = new RelationalOutcome { Data = data };
        }

        private DataTable Read(string procedure, string tableName)
        {
            var table = m_loadDataProxy.GetDataTableAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = procedure,
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_news_link", OutcomeIdentifier.NewsLink.ToString() } }
            }, default, true).GetAwaiter().GetResult().Copy();
            table.TableName = tableName;
            foreach (DataColumn column in table.Columns)
                column.ColumnName = column.ColumnName.ToUpperInvariant();
            return table;
        }

        /// <summary>Writes the news item and its users.</summary>
        public ISaveResult Save(object saveParameters = null)
        {
            var saved = m_loadDataProxy.GetDataSetAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.news_edit_save",
                StoredProcedureStringParams = new SerializableDictionary<string, string>
                {
                    { "v_news_link", OutcomeIdentifier.NewsLink.ToString() },
                    { "v_copy", OutcomeIdentifier.CopyOutcome ? "1" : "0" },
                    { "v_xdata", Outcome.Data.GetXml() }
                }
            }).GetAwaiter().GetResult();
            // the link the procedure returns: a new or copied item is that one from now on, so a second save updates it
            OutcomeIdentifier.NewsLink = Convert.ToInt32(saved.Tables[0].Rows[0][0]);
            OutcomeIdentifier.CopyOutcome = false;
            Outcome.Data.AcceptChanges();
            return new SvodSaveResult();
        }
    }
}
