using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Allabex.Core.Serialization;
using System.Data;

namespace Allabex.SqlAdministrator.Configuration
{
    /// <summary>
    /// Класс для хранения множества(словаря) профилей.
    /// Профили(конфигурации настроек) хранятся во внешних xml файлах.
    /// Присутствует поддержка работы с предыдущей версией хранения профилей.
    /// </summary>
    public class ConnectionProfiles
    {
        /// <summary>
        /// Cловарь профилей.
        /// </summary>
        public Dictionary<String, SQLAdminConfigurationSection> ProfilesList { get; private set; }

        /// <summary>
        /// Конструктор, создающий пустой словарь профилей.
        /// </summary>
        public ConnectionProfiles()
        {
            ProfilesList = new Dictionary<String, SQLAdminConfigurationSection>();
        }

        /// <summary>
        /// Метод для загрузки профилей(поддерживается только новый метод хранения).
        /// </summary>
        /// <param name="path">Относительный/абсолютный путь к файлу с профилями. </param>
        /// <returns></returns>
        public static ConnectionProfiles LoadProfiles(String path)
        {
            var res = new ConnectionProfiles();
            // Each element of the array is one profile: p[0][0] holds the profile name and p[1]
            // holds its settings array. This matches the shape SaveProfiles writes. A duplicate
            // name makes Add throw, and then no profiles load.
            var arr = Serializer.XmlDeserializeFromFile<string[][][]>(path);
            foreach (var p in arr)
            {
                var key = p[0][0];
                var sect = new SQLAdminConfigurationSection();
                sect.SetSettingsArray(p[1]);
                res.ProfilesList.Add(key, sect);
            }
            return res;
        }

        /// <summary>
        /// Метод для загрузки профилей(поддерживается только старый метод хранения).
        /// </summary>
        /// <param name="path">Путь к файлу со старыми профилями.</param>
        /// <returns></returns>
        public static ConnectionProfiles LoadOldProfiles(string path)
        {
            var res = new ConnectionProfiles();
            var ds = new DataSet();
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (var reader = XmlReader.Create(path, settings))
                ds.ReadXml(reader);

            // Tables[0] assumes the file produced at least one table. A file with rows in the
            // first table is read; if that table is empty, an empty set is returned.
            if (ds.Tables[0].Rows.Count == 0)
                return res;
            
            foreach (System.Data.DataRow row in ds.Tables[0].Rows)
            {
                // If the table has no "__name" column, every row is skipped and the result is
                // empty.
                if (ds.Tables[0].Columns.IndexOf("__name") < 0)
                    continue;
                
                var key = row["__name"].ToString();
                // Slashes in the old profile name are replaced by underscores, so "a\b" and "a/b"
                // both become "a_b". Because of this, two old names can collide and make Add
                // throw.
                key = key.Replace('\\', '_');
                key = key.Replace('/', '_');

                var sect = new SQLAdminConfigurationSection();
                // ServerType must be read before the server names, because it decides which of the
                // two name columns is read.
                if(ds.Tables[0].Columns.IndexOf("ServerType") >=0)
                    sect.ServerType = (ServerType)Enum.Parse(typeof (ServerType), row["ServerType"].ToString());
                if (sect.ServerType == ServerType.SQLServer)
                {
                    if (ds.Tables[0].Columns.IndexOf("SqlServerName") >= 0)
                        sect.SqlServerName = row["SqlServerName"].ToString();
                }
                else
                {
                    if (ds.Tables[0].Columns.IndexOf("SSAServerName") >= 0)
                        sect.SSAServerName = row["SSAServerName"].ToString();
                }
                if (ds.Tables[0].Columns.IndexOf("UserNameSQL") >= 0)
                    sect.UserName = row["UserNameSQL"].ToString();
                // The old DirectConnection value is copied into UseAppServer inverted. A value
                // that is not "True" or "False" makes Boolean.Parse throw.
                if (ds.Tables[0].Columns.IndexOf("DirectConnection") >= 0)
                    sect.UseAppServer = !Boolean.Parse(row["DirectConnection"].ToString());
                if (ds.Tables[0].Columns.IndexOf("AppService") >= 0)
                    sect.AppServer = row["AppService"].ToString();
                // Int32.Parse throws on an empty or non-numeric cell. This also applies to
                // ConnectionTimeout_InSeconds below.
                if (ds.Tables[0].Columns.IndexOf("WebserviceTimeout") >= 0)
                    sect.WebserviceTimeout = Int32.Parse(row["WebserviceTimeout"].ToString());
                if (ds.Tables[0].Columns.IndexOf("ServerAutorization") >= 0)
                    sect.ServerAutorization = (ServerAutorization)Enum.Parse(typeof (ServerAutorization), row["ServerAutorization"].ToString());
                if (ds.Tables[0].Columns.IndexOf("UseProxy") >= 0)
                    sect.UseProxy = Boolean.Parse(row["UseProxy"].ToString());
                if (ds.Tables[0].Columns.IndexOf("ProxyServer") >= 0)
                    sect.ProxyServer = row["ProxyServer"].ToString();
                if (ds.Tables[0].Columns.IndexOf("Certificate") >= 0)
                    sect.Certificate = row["Certificate"].ToString();
                if (ds.Tables[0].Columns.IndexOf("ProxyUser") >= 0)
                    sect.ProxyLogin = row["ProxyUser"].ToString();
                if (ds.Tables[0].Columns.IndexOf("ProxyPass") >= 0)
                    sect.ProxyPassword = row["ProxyPass"].ToString();
                if (ds.Tables[0].Columns.IndexOf("ConnectionTimeout_InSeconds") >= 0)
                    sect.ConnectionTimeout =Int32.Parse( row["ConnectionTimeout_InSeconds"].ToString());
                
                res.ProfilesList.Add(key, sect);
            }
            return res;
        }

        /// <summary>
        /// Метод для сохранения набора профилей.
        /// Метод может сохранять профили новой версии хранения.
        /// </summary>
        /// <param name="currentProfile">Текущий профиль, к которому привязаны достаемые данные.</param>
        /// <param name="data">Сами данные.</param>
        /// <param name="path">Путь к файлу для сохранения.</param>
        public void SaveProfiles(String currentProfile, SQLAdminConfigurationSection data, string path)
        {
            // If there is no profile name, nothing is saved and no file is written.
            if (String.IsNullOrEmpty(currentProfile))
                return;
            if (data == null)
                throw new ArgumentNullException("data", "Не инициализированы данные профиля.");
            // The current profile is inserted or replaced before the whole dictionary is written.
            // Because of this, the file always holds every profile, not only the changed one.
            if (ProfilesList.ContainsKey(currentProfile))
                ProfilesList[currentProfile] = data;
            else ProfilesList.Add(currentProfile, data);
            var forserialize = new List<string[][]>();
            foreach (var o in ProfilesList)
            {
                // Entries with an empty key are left out of the file, so LoadProfiles never sees
                // an empty name.
                if (String.IsNullOrEmpty(o.Key))
                    continue;
                // This writes the shape { { name }, settings }, which LoadProfiles reads back as
                // p[0][0] and p[1].
                forserialize.Add(new string[][] { new string[] { o.Key }, o.Value.GetSettingsArray() });
            }
            Serializer.XmlSerializeToFile(forserialize.ToArray(), path);
        }
    }
}
