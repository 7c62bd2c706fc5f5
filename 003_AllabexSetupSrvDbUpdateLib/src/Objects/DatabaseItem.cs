/*
 * Holds the state of one database or complex entry, including versions, connection flags, backup
 * age, migration status and default file paths. The constructor fills every core field with an
 * empty or sentinel value. InitializeFromData builds an entry from a semicolon-separated record
 * that carries a title, a type and an icon, and leaves everything else at those defaults.
 */
using System;

namespace Allabex.SetupSrv.DbUpdate.Lib.Objects
{
    public class DatabaseItem
    {
        #region Fields

        public enum DBEntity
		{
            Complex,
            Database,
            ComplexAll, // если запрос на отображени всех комплексов с этого устройства
            NoEntity
        };
        public enum PackageSource 
        { 
            Service, 
            Pc, 
            NoSource 
        };

        #endregion


        //---------------------------------------------------------------


        public DatabaseItem() : base()
        {
            // The -1 values for DbType, LastBackupHoursAgo, MigrationState and MigrationKeyState,
            // and DateTime.MinValue for LastBackupDate, are the starting values before real data
            // arrives. Icon, State, TaskLink and Id are not set here, so they stay null or 0.
            LastError = "";
            Title = "undefined";
            DbVersion = "";
            DbBuild = "";
            StateDesc = "";
            Entity = DBEntity.NoEntity;
            PSource = PackageSource.NoSource;

            DbType = -1;
            Defined = false;
            Correct = true;
            AllowConn = true;
            IsConnections = false;
            LastBackupDate = DateTime.MinValue;
            LastBackupHoursAgo = -1;
            MigrationPackName = "";
            DbmsType = 0;
            MigrationState = -1;
            MigrationKeyState = -1;
            MigrationSignature = "";
            ComplexName = "";
            DefaultBackupPath = "";
            DefaultDataFilePath = "";
            DefaultLogFilePath = "";
    }


        //---------------------------------------------------------------


        public string Title { get; set; }
        public string LastError { get; set; }
        public string DbVersion { get; set; }
        public string DbBuild { get; set; }
        public string StateDesc { get; set; }
        public string ComplexName { get; set; }
        public string MigrationPackName { get; set; }
        public int MigrationKeyState { get; set; }
        public string MigrationSignature { get; set; }

        public bool Defined { get; set; }
        public bool Correct { get; set; }
        public bool AllowConn { get; set; }
        public bool IsConnections { get; set; }
        public DateTime LastBackupDate { get; set; }

        public int LastBackupHoursAgo { get; set; }
        public int DbType { get; set; }
        public int DbmsType { get; set; }
        public int MigrationState { get; set; }

        public DBEntity Entity { get; set; }
        public PackageSource PSource { get; set; }

        public string Icon { get; set; }

        /// <summary>
        /// расшифровка MigrationStatus, понятным текстом
        /// </summary>
        public string State { get; set; }
        /// <summary>
        /// Ссылка на запись в schedulerdbf - если такой нет, то индекс неопределён
        /// </summary>
        public string TaskLink { get; set; }

        public uint Id { get; set; }

        public string DefaultBackupPath { get; set; }
        public string DefaultDataFilePath;
        public string DefaultLogFilePath;

        /// <summary>
        /// Reads only the first three ';'-separated fields; any extra fields are ignored. Fewer
        /// than three fields throws IndexOutOfRangeException, and null data throws on Split.
        /// </summary>
        public static DatabaseItem InitializeFromData(string data, int dbmsType)
        {
            DatabaseItem item = new DatabaseItem { DbmsType = dbmsType };

            var items = data.Split(';');

            // title
            var titleItem = items[0];
            // The title is everything after the first '='. For example "Name=Main" gives "Main".
            // With no '=', IndexOf returns -1 and the whole field becomes the title.
            var idx = titleItem.IndexOf('=');
            item.Title = titleItem.Substring(idx + 1, titleItem.Length - idx - 1);

            //type
            if (int.TryParse(items[1], out int type))
            {
                // If the second field is not an integer, DbType keeps the constructor's -1.
                item.DbType = type;
            }

            // The third field is stored as given, without any parsing.
            item.Icon = items[2];

            return item;
        }
    }////public class DatabaseItem


}//namespace Allabex.SetupSrv.DbUpdate.Lib.Objects
