using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.DbClient;

namespace Allabex.Svod.Utils.Utils
{
    /// <summary>
    /// Data sources the jobs make for a database of their own settings.
    /// </summary>
    public static class DataUtils
    {
        /// <summary>
        /// A data source <paramref name="link"/> named <paramref name="name"/> for the database <paramref name="dataBase"/> on the
        /// server <paramref name="connectionStringParams"/>, signed in as <paramref name="userName"/> with the (decrypted)
        /// password <paramref name="decryptedPassword"/>; the kind of server and the timeouts are those of the application's
        /// configuration.
        /// </summary>
        public static DataSource CreateDataSource(int link, string name, string displayedName = null, bool isMain = false,
            string connectionStringParams = null, string dataBase = null, string userName = null, string decryptedPassword = null)
        {
            var settings = new ConnectionSettings();
            settings.Initialize();
            settings.Server = connectionStringParams;
            settings.DataBase = dataBase;
            settings.UserName = userName;
            settings.Password = decryptedPassword;
            return new DataSource(settings)
            {
                Id = link,
                Name = name,
                DisplayedName = displayedName,
                IsMain = isMain
            };
        }
    }
}
