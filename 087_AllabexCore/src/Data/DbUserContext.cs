using Allabex.DbClient;

namespace Allabex.Core.Data
{
    /// <summary>
    /// Who reaches which kind of database: the data source type and the user name a data access
    /// is made for (see <see cref="Client.DataProvider.RegisterDbAccessFactory"/>).
    /// </summary>
    public class DbUserContext
    {
        private readonly DataSourceTypes m_dataSourceType;
        private readonly string m_userName;

        public DbUserContext(DataSourceTypes dataSourceType, string userName)
        {
            m_dataSourceType = dataSourceType;
            m_userName = userName;
        }

        public DataSourceTypes GetDataSourceType()
        {
            return m_dataSourceType;
        }

        public string GetUserName()
        {
            return m_userName;
        }
    }
}
