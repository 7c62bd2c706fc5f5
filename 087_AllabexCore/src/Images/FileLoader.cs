using System.Data;
using System.IO;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;

namespace Allabex.Core.Images
{
    /// <summary>
    /// Puts files into the images store of the database the arguments reach (table dbo.images_files)
    /// and gives the id of each stored file.
    /// </summary>
    public class FileLoader
    {
        private readonly CommandArguments m_arguments;

        public FileLoader(CommandArguments arguments)
        {
            m_arguments = arguments;
        }

        /// <summary>
        /// Stores the file <paramref name="localFile"/> under its name; gives the new file's id.
        /// </summary>
        public string Upload(string localFile)
        {
            using (var connection = DataProvider.GetOpenConnection(m_arguments))
            {
                var id = DataProvider.ExecuteScalar(m_arguments, connection, CommandType.StoredProcedure, "dbo.images_file_save",
                    DataProvider.CreateParameter(m_arguments, "name", Path.GetFileName(localFile)),
                    DataProvider.CreateParameter(m_arguments, "data", File.ReadAllBytes(localFile)));
                return id.ToString();
            }
        }
    }
}
