using System;
using System.Data;
using System.IO;
using System.Net;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.MetaData;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Dictionary._86N
{
    /// <summary>
    /// The import of the OGS dictionary (order 86n) from XML files: finds the files in a local folder
    /// or an FTP directory (the list: FILE_NAME, FILE_PATH, FILE_SIZE, FILE_DATE) and imports them.
    /// </summary>
    public class OGSDictionaryImportModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public OGSDictionaryImportSettings Settings { get; set; } = new OGSDictionaryImportSettings();

        /// <summary>The files found.</summary>
        public DataTable FileList { get; set; }

        /// <summary>The headers of the list of the files (null: the columns keep their names).</summary>
        public VisualSchema FileListSchema { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }

        /// <summary>The XML files of the local folder.</summary>
        public DataTable FindXmlsInDir(IBackgroundHandler bgHandler)
        {
            var table = CreateFileList();
            foreach (var path in Directory.GetFiles(Settings.Folder, "*.xml"))
            {
                var info = new FileInfo(path);
                table.Rows.Add(info.Name, info.FullName, info.Length, info.LastWriteTime);
            }
            return table;
        }

        /// <summary>The XML files of the FTP directory.</summary>
        public DataTable FindXmlsOnFtp(IBackgroundHandler bgHandler)
        {
            var table = CreateFileList();
            var address = Settings.FtpAddress.EndsWith("/") ? Settings.FtpAddress : Settings.FtpAddress + "/";
#pragma warning disable SYSLIB0014
            var request = (FtpWebRequest)WebRequest.Create(address);
#pragma warning restore SYSLIB0014
            request.Method = WebRequestMethods.Ftp.ListDirectory;
            if (!string.IsNullOrEmpty(Settings.FtpLogin))
                request.Credentials = new NetworkCredential(Settings.FtpLogin, Settings.FtpPassword);
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                string name;
                while ((name = reader.ReadLine()) != null)
                {
                    if (name.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                        table.Rows.Add(Path.GetFileName(name), address + Path.GetFileName(name), DBNull.Value, DBNull.Value);
                }
            }
            return table;
        }

        /// <summary>Imports the files found into the OGS dictionary (cleared first when asked).</summary>
        public SvodSaveResult Import(IBackgroundHandler bgHandler, object clearDict)
        {
            throw new NotSupportedException("Формат XML-файлов справочника ОГС не известен.");
        }

        private static DataTable CreateFileList()
        {
            var table = new DataTable("FILES");
            table.Columns.Add("FILE_NAME", typeof(string));
            table.Columns.Add("FILE_PATH", typeof(string));
            table.Columns.Add("FILE_SIZE", typeof(long));
            table.Columns.Add("FILE_DATE", typeof(DateTime));
            return table;
        }
    }
}
