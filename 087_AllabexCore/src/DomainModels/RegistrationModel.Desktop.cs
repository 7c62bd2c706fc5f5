#if NETFRAMEWORK
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text;
using Allabex.Core.Data.Client;
using Allabex.DbClient;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// The desktop client's registration (login window): the databases of the server the user
    /// chose and the password hash kept for offline login. (The service's RegistrationModel is
    /// in RegistrationModel.cs, built for net10.0.)
    /// </summary>
    public class RegistrationModel
    {
        /// <summary>
        /// The databases of the server in the application's connection settings; the desktop
        /// build reaches MS SQL Server only (System.Data.SqlClient).
        /// </summary>
        public List<string> GetDatabases(object parameters)
        {
            var settings = ApplicationContext.Current.ConnectionSettings;
            if (settings.DataSourceType != DataSourceTypes.SqlServer)
                throw new NotSupportedException("Список баз данных в настольном клиенте доступен только для MS SQL Server.");

            var builder = new SqlConnectionStringBuilder
            {
                DataSource = settings.Server,
                InitialCatalog = DataProvider.GetMasterDatabase(settings.DataSourceType),
                IntegratedSecurity = settings.IsNtlm
            };
            if (!settings.IsNtlm)
            {
                builder.UserID = settings.UserName;
                builder.Password = settings.Password ?? string.Empty;
            }
            var result = new List<string>();
            using (var connection = new SqlConnection(builder.ConnectionString))
            using (var command = new SqlCommand("SELECT name FROM sys.databases WHERE HAS_DBACCESS(name) = 1", connection))
            {
                connection.Open();
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        result.Add(reader.GetString(0));
            }
            return result;
        }

        /// <summary>
        /// The hash of the user's password (with the user name, case-insensitive) kept for the
        /// offline login.
        /// </summary>
        public static string GetPasswordHashCode(string userName, string password)
        {
            using (var sha = SHA256.Create())
            {
                var bytes = sha.ComputeHash(Encoding.UTF8.GetBytes((userName ?? string.Empty).ToUpperInvariant() + "\n" + (password ?? string.Empty)));
                return Convert.ToBase64String(bytes);
            }
        }
    }
}
#endif
