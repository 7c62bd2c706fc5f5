using System;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The card of a database of the dictionary of databases (<see cref="DictionaryDatabaseEditIdentifier"/>):
    /// its record and its users (<see cref="Users"/>), read by dbo.dictionary_database_get (a new one
    /// copies the copied one's, without its link) and written by dbo.dictionary_database_save (the data
    /// set as XML: tables tabDictionaryDatabase and tabDictionaryDatabaseUser).
    /// </summary>
    public class DictionaryDatabaseEditModel : BaseModel, ISimpleModel
    {
        private readonly LoadDataProxy m_loadDataProxy;

        public DictionaryDatabaseEditModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps)
        {
            m_loadDataProxy = loadDataProxy;
        }

        public DictionaryDatabaseEditIdentifier OutcomeIdentifier => (DictionaryDatabaseEditIdentifier)Identifier;

        /// <summary>The record and the users (after <see cref="Build"/>).</summary>
        public new RelationalOutcome Outcome
        {
            get => (RelationalOutcome)base.Outcome;
            private set => base.Outcome = value;
        }

        public DataRow HeaderRow => Outcome.Data.Tables[0].Rows[0];

        /// <summary>The users of the database (LINK_DATABASE, LINK_USER, login, full name, note).</summary>
        public DataTable Users => Outcome.Data.Tables[1];

        /// <summary>Reads the record and its users (of the copied one for a new database).</summary>
        public void Build(IBackgroundHandler backgroundHandler)
        {
            var link = OutcomeIdentifier.Link;
            var copy = link <= 0 && OutcomeIdentifier.CopyLink.HasValue;
            var data = m_loadDataProxy.GetDataSetAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.dictionary_database_get",
                StoredProcedureIntParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, int?>
                {
                    { "v_link_database", copy ? OutcomeIdentifier.CopyLink : link }
                }
            }).GetAwaiter().GetResult();
            data.Tables[0].TableName = "tabDictionaryDatabase";
            data.Tables[1].TableName = "tabDictionaryDatabaseUser";
            foreach (DataTable table in data.Tables)
                foreach (DataColumn column in table.Columns)
                    column.ReadOnly = false;
            if (data.Tables[0].Rows.Count == 0)
                data.Tables[0].Rows.Add(data.Tables[0].NewRow());
            if (copy)
            {
                data.Tables[0].Rows[0]["link_database"] = DBNull.Value;
                foreach (DataRow user in data.Tables[1].Rows)
                    user["link_database"] = DBNull.Value;
            }
            Outcome = new RelationalOutcome { Data = data };
        }

        /// <summary>Writes the record and its users.</summary>
        public ISaveResult Save(object saveParameters)
        {
            var result = SaveDataModel2.SaveDataAsync(DataSource, new SaveDataIdentifier2
            {
                EntityID = "DICTIONARY_DATABASE",
                StoredProcedure = "dbo.dictionary_database_save",
                SaveData = Outcome.Data
            }).GetAwaiter().GetResult();
            // the link the procedure returns: a new or copied database is that one from now on, so a second save updates it
            if (result.ReportOutputTable?.Rows.Count > 0)
                HeaderRow["link_database"] = result.ReportOutputTable.Rows[0][0];
            return result;
        }
    }
}
