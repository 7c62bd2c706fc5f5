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
    /// The card of a protocol of the heat tariffs (<see cref="HeatProtocolEditIdentifier"/>): its record (<see cref="Description"/>) and
    /// its attached files (<see cref="Files"/>), read by dbo.heat_protocol_get (a new one copies the record of
    /// the copied one, without its link) and written by dbo.heat_protocol_save (the data set as XML: tables
    /// tabHeatProtocol and tabHeatProtocolFile, the files' content in base64).
    /// </summary>
    public class DictionaryHeatProtocolEditModel : BaseModel, ISimpleModel
    {
        private readonly LoadDataProxy m_loadDataProxy;

        public DictionaryHeatProtocolEditModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps)
        {
            m_loadDataProxy = loadDataProxy;
        }

        public HeatProtocolEditIdentifier OutcomeIdentifier => (HeatProtocolEditIdentifier)Identifier;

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
            var link = OutcomeIdentifier.LinkProtocol;
            var copy = link <= 0 && OutcomeIdentifier.CopyLink.HasValue;
            var data = m_loadDataProxy.GetDataSetAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.heat_protocol_get",
                StoredProcedureIntParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, int?>
                {
                    { "v_link_protocol", copy ? OutcomeIdentifier.CopyLink : link }
                }
            }).GetAwaiter().GetResult();
            data.Tables[0].TableName = "tabHeatProtocol";
            data.Tables[1].TableName = "tabHeatProtocolFile";
            foreach (DataColumn column in data.Tables[0].Columns)
                column.ReadOnly = false;
            if (data.Tables[0].Rows.Count == 0)
                data.Tables[0].Rows.Add(data.Tables[0].NewRow());
            if (copy)
            {
                data.Tables[0].Rows[0]["link_protocol"] = DBNull.Value;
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
                row["link_protocol"] = Description["link_protocol"];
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
                EntityID = "SVOD_HEAT_PROTOCOL",
                StoredProcedure = "dbo.heat_protocol_save",
                SaveData = Outcome.Data
            }).GetAwaiter().GetResult();
            // the link the procedure returns: a new protocol is that one from now on, so a second save updates it
            if (result.ReportOutputTable?.Rows.Count > 0)
                Description["link_protocol"] = result.ReportOutputTable.Rows[0][0];
            return result;
        }
    }
}
