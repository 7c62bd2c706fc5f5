using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.Heat;

namespace Allabex.Svod.DomainModels.Dictionary.Heat
{
    /// <summary>
    /// The card of an order of the heat tariffs (<see cref="HeatPrikazIdentifier"/>): its record (<see cref="Description"/>) and
    /// its attached files (<see cref="Files"/>), read by dbo.heat_prikaz_get (a new one copies the record of
    /// the copied one, without its link) and written by dbo.heat_prikaz_save (the data set as XML: tables
    /// tabHeatPrikaz and tabHeatPrikazFile, the files' content in base64).
    /// </summary>
    public class DictionaryHeatPrikazEditModel : BaseModel, ISimpleModel
    {
        private readonly LoadDataProxy m_loadDataProxy;

        public DictionaryHeatPrikazEditModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps)
        {
            m_loadDataProxy = loadDataProxy;
        }

        public HeatPrikazIdentifier OutcomeIdentifier => (HeatPrikazIdentifier)Identifier;

        /// <summary>The record and the files (after <see cref="Build"/>).</summary>
        public new RelationalOutcome Outcome
        {
            get => (RelationalOutcome)base.Outcome;
            private set => base.Outcome = value;
        }

        public DataRow Description => Outcome.Data.Tables[0].Rows[0];

        public DataTable Files => Outcome.Data.Tables[1];

        /// <summary>Reads the record and its files (of the copied one for a new record).</summary>
        public void Build(IBackgroundHandler backgroundHandler)
        {
            var link = OutcomeIdentifier.LinkPrikaz;
            var copy = link <= 0 && OutcomeIdentifier.CopyLink.HasValue;
            var data = m_loadDataProxy.GetDataSetAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.heat_prikaz_get",
                StoredProcedureIntParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, int?>
                {
                    { "v_link_prikaz", copy ? OutcomeIdentifier.CopyLink : link }
                }
            }).GetAwaiter().GetResult();
            data.Tables[0].TableName = "tabHeatPrikaz";
            data.Tables[1].TableName = "tabHeatPrikazFile";
            foreach (DataColumn column in data.Tables[0].Columns)
                column.ReadOnly = false;
            if (data.Tables[0].Rows.Count == 0)
                data.Tables[0].Rows.Add(data.Tables[0].NewRow());
            if (copy)
            {
                data.Tables[0].Rows[0]["link_prikaz"] = DBNull.Value;
                data.Tables[1].Clear();
            }
            Outcome = new RelationalOutcome { Data = data };
        }

        /// <summary>Attaches the files of the paths.</summary>
        public void AddFile(IBackgroundHandler backgroundHandler, object pathes)
        {
            foreach (var path in (IEnumerable<string>)pathes)
            {
                var row = Files.NewRow();
                row["link_prikaz"] = Description["link_prikaz"];
                row["file_name"] = Path.GetFileName(path);
                row["data"] = File.ReadAllBytes(path);
                Files.Rows.Add(row);
            }
        }

        /// <summary>Writes the attached file (its row) to a temporary file; the path of that file.</summary>
        public string LoadFile(IBackgroundHandler backgroundHandler, object dataFile)
        {
            var row = (DataRow)dataFile;
            var directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            var fileName = Path.Combine(directory, Path.GetFileName((string)row["file_name"]));
            File.WriteAllBytes(fileName, (byte[])row["data"]);
            return fileName;
        }

        /// <summary>Writes the record and its files.</summary>
        public ISaveResult Save(object saveParameters)
        {
            var result = SaveDataModel2.SaveDataAsync(DataSource, new SaveDataIdentifier2
            {
                EntityID = "DICTIONARY_HEAT_PRIKAZ",
                StoredProcedure = "dbo.heat_prikaz_save",
                SaveData = Outcome.Data
            }).GetAwaiter().GetResult();
            // the link the procedure returns: a new order is that one from now on, so a second save updates it
            if (result.ReportOutputTable?.Rows.Count > 0)
                Description["link_prikaz"] = result.ReportOutputTable.Rows[0][0];
            return result;
        }
    }
}
