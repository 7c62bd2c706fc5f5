/*
 * Wraps the XML document data adapter for storing and fetching template files. Saving computes an
 * MD5 hash of the file bytes and passes it, along with the bytes, names and flags, to the
 * adapter's upload. Downloading reads the binary and the name from the first row of the first
 * returned table. Lookup by name returns the first cell of the first row. When rows or columns are
 * missing, the methods return an empty byte array and an empty name instead of null.
 */
using System.Data;
using System.Security.Cryptography;
using Allabex.WebNext.GZ.Models.Adapters;

namespace Allabex.WebNext.GZ.Models
{
    public class TemplatesStorage
    {
        private readonly GzXmlDocumentDataAdapter m_gzXmlDocumentDataAdapter;

        public TemplatesStorage(GzXmlDocumentDataAdapter gzXmlDocumentDataAdapter)
        {
            m_gzXmlDocumentDataAdapter = gzXmlDocumentDataAdapter;
        }
        
        public async Task<DataSet> SaveTemplateAsync(byte[] fileBytes, string fileName, string sFileName,
            string? lastEditDateTime = null, bool checkExistsDictRecord = false, CancellationToken token = default)
        {
            byte[] hash;
            // The hash is computed over the whole file, and the MD5 instance is disposed once it
            // has been used.
            using (MD5? md5Hash = MD5.Create())
            {
                hash = md5Hash.ComputeHash(fileBytes);
            }

            return await m_gzXmlDocumentDataAdapter.TemplateUploadAsync(checkExistsDictRecord, hash,
                lastEditDateTime, fileName,
                sFileName, fileBytes, token);
        }


        public async Task<(string, byte[])> DownloadTemplateAsync(List<int>? link, string? objCode,
            CancellationToken cancellationToken = default)
        {
            var templateBin = Array.Empty<byte>();
            string fileName = "";

            DataSet templatesDataSet =
                await m_gzXmlDocumentDataAdapter.TemplateDownloadAsync(link, objCode, cancellationToken);

            // Each column is read only if it exists and at least one row is present. Only the
            // first row is used, so any further rows are ignored.
            if (templatesDataSet.Tables[0].Columns.Contains("templateBin") && templatesDataSet.Tables[0].Rows.Count > 0)
            {
                templateBin = (byte[])templatesDataSet.Tables[0].Rows[0]["templateBin"];
            }

            if (templatesDataSet.Tables[0].Columns.Contains("templateName") && templatesDataSet.Tables[0].Rows.Count > 0)
            {
                // A DBNull name becomes an empty string through ToString.
                fileName = templatesDataSet.Tables[0].Rows[0]["templateName"].ToString();
            }

            return (fileName, templateBin);
        }

        public async Task<byte[]> GetTemplateByNameAsync(string name, CancellationToken cancellationToken = default)
        {
            var odbcs = await m_gzXmlDocumentDataAdapter.GetTemplateByNameAsync(name, cancellationToken);
            byte[] bytes = Array.Empty<byte>();
            // When there is no table or no row, an empty array is returned. Otherwise the first
            // column of the first row is cast to bytes, whatever its name.
            if (odbcs.Tables.Count == 0 || odbcs.Tables[0].Rows.Count < 1)
            {
                return bytes;
            }

            return (byte[])odbcs.Tables[0].Rows[0][0];
        }

    }
}
