using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Admin
{
    /// <summary>
    /// The model of the import of the users' certificates: the list of the records of its entity
    /// (a certificate each, with the user it is given to: LINK_USER, USER), to which the
    /// certificates found in a folder are added.
    /// </summary>
    public class UserCertImportModel : BaseDictionaryModel
    {
        private static readonly string[] s_extensions = { ".cer", ".crt", ".der", ".pem" };

        public UserCertImportModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>
        /// Adds a record for each certificate file of the folder and its subfolders (FILE_NAME,
        /// SUBJECT, SERIAL_NUMBER, THUMBPRINT, DATE_BEGIN, DATE_END, CERT: the certificate as
        /// Base64, each where the list has the column); a file already listed is skipped.
        /// </summary>
        public Task ScanFolderWithCertAsync(string directory, CancellationToken cancellationToken)
        {
            foreach (var file in Directory.EnumerateFiles(directory, "*", SearchOption.AllDirectories)
                         .Where(f => s_extensions.Contains(Path.GetExtension(f).ToLowerInvariant())))
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (Data.Columns.Contains("FILE_NAME") && Data.Select(string.Format("FILE_NAME = '{0}'", file.Replace("'", "''"))).Length > 0)
                    continue;
                using (var certificate = X509CertificateLoader.LoadCertificateFromFile(file))
                {
                    var row = Data.NewRow();
                    Set(row, "FILE_NAME", file);
                    Set(row, "SUBJECT", certificate.Subject);
                    Set(row, "SERIAL_NUMBER", certificate.SerialNumber);
                    Set(row, "THUMBPRINT", certificate.Thumbprint);
                    Set(row, "DATE_BEGIN", certificate.NotBefore);
                    Set(row, "DATE_END", certificate.NotAfter);
                    Set(row, "CERT", Convert.ToBase64String(certificate.RawData));
                    Data.Rows.Add(row);
                }
            }
            return Task.CompletedTask;
        }

        private static void Set(System.Data.DataRow row, string column, object value)
        {
            if (row.Table.Columns.Contains(column))
                row[column] = value;
        }
    }
}
