namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// Keeps the <see cref="ProjectClass"/> of the running application once it was read;
    /// applications read it through their own model, which fills <see cref="m_projectClass"/>.
    /// </summary>
    public class ProjectClassModel : Allabex.Core.DomainModels.Abstract.BaseModel
    {
        protected static ProjectClass m_projectClass;

#if !NETFRAMEWORK
        private readonly Allabex.DbClient.DbAccessProvider m_dbAccessProvider;

        public ProjectClassModel() : base(null)
        {
        }

        public ProjectClassModel(Allabex.DbClient.DbAccessProvider dbAccessProvider) : base(null)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        /// <summary>
        /// The complex the model's database belongs to, as dbo.project_class gives it.
        /// </summary>
        public async System.Threading.Tasks.Task<ProjectClassOutcome> GetDataAsync(System.Threading.CancellationToken cancellationToken = default)
        {
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(DataSource.DataSourceType);
            var table = await dbAccess.ExecuteDataTableAsync(DataSource.ConnectionSettings, null, System.Data.CommandType.Text,
                "select complex_id, complex_name, complex_version, db_version from dbo.project_class()", cancellationToken).ConfigureAwait(false);
            if (table.Rows.Count == 0)
                return null;
            var row = table.Rows[0];
            return new ProjectClassOutcome
            {
                ComplexId = System.Convert.ToInt32(row["complex_id"]),
                ComplexName = row["complex_name"] as string,
                ComplexVersion = new System.Version(System.Convert.ToString(row["complex_version"])),
                DbVersion = row["db_version"] as string
            };
        }

        /// <summary>
        /// The log of a database update (dbo.db_update_log, by the update's guid) as an HTML page,
        /// one paragraph a line; mode names the kind of lines given (all when empty).
        /// </summary>
        public async System.Threading.Tasks.Task<HtmlResult> GetDbUpdateInfoAsync(string mode, string guid, System.Threading.CancellationToken cancellationToken = default)
        {
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(DataSource.DataSourceType);
            var table = await dbAccess.ExecuteDataTableAsync(DataSource.ConnectionSettings, null, System.Data.CommandType.Text,
                "select message from dbo.db_update_log where update_guid = @v_guid and (coalesce(@v_mode, '') = '' or kind = @v_mode) order by id", cancellationToken,
                dbAccess.CreateParameter("@v_guid", guid), dbAccess.CreateParameter("@v_mode", mode)).ConfigureAwait(false);
            var html = new System.Text.StringBuilder();
            foreach (System.Data.DataRow row in table.Rows)
                html.Append("<p>").Append(System.Net.WebUtility.HtmlEncode(System.Convert.ToString(row["message"]))).Append("</p>");
            return new HtmlResult(html.ToString());
        }
#else
        public ProjectClassModel() : base(null)
        {
        }
#endif

        public static ProjectClass ProjectClass
        {
            get { return m_projectClass; }
        }

        /// <summary>
        /// Background command of the database size check after login: its result is the protocol
        /// to show, null when there is nothing to report. The desktop build reaches no database
        /// of its own (its data access is the web host's), so there it has nothing to report.
        /// </summary>
        public bool CheckDbSize(Allabex.Core.Multithreading.IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            result = null;
            return true;
        }
    }
}
