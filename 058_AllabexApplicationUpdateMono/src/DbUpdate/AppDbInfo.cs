/*
 * Holds the settings for one database update: the connection string, the version, where the update
 * scripts come from and how they are read, the admin stored procedure name, transaction use and
 * callbacks. The parameterless constructor fills in the script source, encoding and admin
 * procedure defaults, and both other constructors chain to it before setting the connection
 * string. Clone copies every setting, and Database pulls the database name out of the connection
 * string for display.
 */
namespace Allabex.ApplicationUpdate.Mono.DbUpdate
{
    using System;
    using System.Data.Common;
    using System.Text;

    [Serializable]
    public class AppDbInfo : ICloneable
    {
        public AppDbInfo()
        {
            this.UpdateSourceType = SqlScriptsContainerType.Directory;
            this.UpdateSourceName = AppUpdateConstants.DbUpdateScriptsSourceName;
            this.UpdateScriptTextEncoding = SqlScript.DefaultEncoding;
            this.AdminSPName = AppUpdateConstants.DbUpdateAdminSPName;
        }

        public AppDbInfo(string connString) : this()
        {
            this.ConnectionString = connString;
        }

        public AppDbInfo(DbConnectionStringBuilder connParams) : this()
        {
            this.ConnectionString = connParams.ConnectionString;
        }

        public virtual object Clone()
        {
            // Shallow copy: the clone shares the same Encoding instance and the same callback
            // delegates as the original.
            return new AppDbInfo { 
                ConnectionString = this.ConnectionString, Version = this.Version, UpdateSourceType = this.UpdateSourceType, UpdateSourceName = this.UpdateSourceName, UpdateSourcePassword = this.UpdateSourcePassword, UpdateScriptTextEncoding = this.UpdateScriptTextEncoding, UserName = this.UserName, AdminSPName = this.AdminSPName, UseTransaction = this.UseTransaction, DbUpdatedCallback = this.DbUpdatedCallback, ScriptExecutingCallback = this.ScriptExecutingCallback, 
                ScriptExecutedCallback = this.ScriptExecutedCallback
             };
        }

        public string Database()
        {
            // Parses the connection string with a generic DbConnectionStringBuilder; the
            // Database() extension's null result becomes an empty string.
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = this.ConnectionString;
            return builder.Database() ?? string.Empty;
        }

        public override string ToString()
        {
            return this.Database();
        }

        public string ConnectionString { get; set; }

        public string Version { get; set; }

        public SqlScriptsContainerType UpdateSourceType { get; set; }

        public string UpdateSourceName { get; set; }

        public string UpdateSourcePassword { get; set; }

        public Encoding UpdateScriptTextEncoding { get; set; }

        public string UserName { get; set; }

        public string AdminSPName { get; set; }

        public bool UseTransaction { get; set; }

        /// <summary>
        /// Callback fields are copied by Clone like the properties above.
        /// </summary>
        public Action<ScriptExecuteEventArgs> ScriptExecutingCallback;

        public Action<ScriptExecuteEventArgs> ScriptExecutedCallback;

        public Action<string[]> DbUpdatedCallback;
    }
}
