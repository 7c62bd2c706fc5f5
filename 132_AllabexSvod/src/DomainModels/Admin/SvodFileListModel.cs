using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Admin
{
    /// <summary>
    /// The model of the files of the application kept in the database (the help files, the
    /// protocols of the checks): the list of the files (the records of its entity), the files added
    /// to it (written by dbo.svod_file_save), the latest file of a name (dbo.svod_file_find) and
    /// its content (dbo.svod_file_get); svod_file.sql.
    /// </summary>
    public class SvodFileListModel : BaseDictionaryModel
    {
        private readonly DataTable m_newFiles = CreateNewFilesTable();

        public SvodFileListModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>Adds the file to those the next save writes.</summary>
        public void CreateNewFile(FileInfo fileInfo)
        {
            m_newFiles.Rows.Add(fileInfo.Name, fileInfo.LastWriteTime, fileInfo.Length, File.ReadAllBytes(fileInfo.FullName));
        }

        /// <summary>The list's records are the files written (dbo.svod_file_list).</summary>
        protected override LoadDataIdentifier CreateLoadIdentifier(System.Collections.Generic.IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.svod_file_list";
            return identifier;
        }

        /// <summary>Writes the files added (when there are any), else deletes the files deleted from the list (dbo.svod_file_delete), else the changed records.</summary>
        public override async Task<ISaveResult> SaveAsync(object saveParameters, CancellationToken cancellationToken = default)
        {
            if (m_newFiles.Rows.Count == 0)
            {
                var deleted = Data?.GetChanges(DataRowState.Deleted);
                if (deleted == null)
                    return await base.SaveAsync(saveParameters, cancellationToken).ConfigureAwait(false);
                var deletedResult = await SaveDataModel2.SaveDataAsync(DictionaryDataSource, new SaveDataIdentifier2
                {
                    EntityID = "SVOD_FILE",
                    StoredProcedure = "dbo.svod_file_delete",
                    StoredProcedureStringParams = new SerializableDictionary<string, string> { { "links", string.Join(",", deleted.Rows.Cast<DataRow>().Select(r => r["link", DataRowVersion.Original])) } }
                }, cancellationToken).ConfigureAwait(false);
                Data.AcceptChanges();
                return deletedResult;
            }
            var result = await SaveDataModel2.SaveDataAsync(DictionaryDataSource, new SaveDataIdentifier2
            {
                EntityID = "SVOD_FILE",
                StoredProcedure = "dbo.svod_file_save",
                SaveData = new DataSet { Tables = { m_newFiles.Copy() } }
            }, cancellationToken).ConfigureAwait(false);
            if (result.ReportOutputTable != null && result.ReportOutputTable.Rows.Count > 0)
                result.ErrorID = 1;
            m_newFiles.Clear();
            return result;
        }

        /// <summary>The latest file of the name (LINK_FILE, FILE_NAME, FILE_DATE, FILE_SIZE); null: none.</summary>
        public static DataRow FindFile(IBackgroundHandler backgroundHandler, ISimpleModel outcomeInfo, string fileName)
        {
            var table = Load(outcomeInfo, "dbo.svod_file_find", fileName);
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        /// <summary>Writes the content of the latest file of the name into the folder <paramref name="savePath"/> under that name (nothing when there is none).</summary>
        public static void LoadAndSaveFile(IBackgroundHandler backgroundHandler, ISimpleModel outcomeInfo, string savePath, string fileName)
        {
            var table = Load(outcomeInfo, "dbo.svod_file_get", fileName);
            if (table.Rows.Count == 0 || !(table.Rows[0]["content"] is byte[] content))
                return;
            Directory.CreateDirectory(savePath);
            var filePath = Path.Combine(savePath, fileName);
            File.WriteAllBytes(filePath, content);
            if (table.Rows[0]["file_date"] is DateTime fileDate)
                File.SetLastWriteTime(filePath, fileDate);
        }

        private static DataTable Load(ISimpleModel outcomeInfo, string procedure, string fileName)
        {
            return new LoadDataProxy().GetDataTableAsync(outcomeInfo.DataSource, new LoadDataIdentifier
            {
                EntityID = "SVOD_FILE",
                StoredProcedure = procedure,
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "file_name", fileName } }
            }).GetAwaiter().GetResult();
        }

        private static DataTable CreateNewFilesTable()
        {
            var table = new DataTable("FILES");
            table.Columns.Add("FILE_NAME", typeof(string));
            table.Columns.Add("FILE_DATE", typeof(DateTime));
            table.Columns.Add("FILE_SIZE", typeof(long));
            table.Columns.Add("CONTENT", typeof(byte[]));
            return table;
        }
    }
}
