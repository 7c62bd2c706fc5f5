/*
 * Base for the SQL admin models. Construction fails unless the session user is authorized and a
 * system administrator, and derived classes share the session, the data source storage, a path
 * provider and a cached data source.
 */
using System;
using System.Security.Authentication;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Models.Error;

namespace Allabex.WebNext.DbAdmin.Models
{
    public abstract class SqlAdminInnerModel
    {
        protected readonly UserSession UserSession;
        protected readonly SqlAdminDataSourceStorage SqlAdminDataSourceStorage;
        protected readonly SqlAdminPathProvider SqlAdminPathProvider = new SqlAdminPathProvider();
        
        private DataSource m_dataSource;
        protected string DataSourceKey;

        protected const string NO_ACCESS_EXCEPTION_MESSAGE = "Нет доступа";
        protected static string CreateDataSourceKey()
        {
            return Guid.NewGuid().ToString();
        }

        protected SqlAdminInnerModel(IUserSessionAccessor userSessionAccessor, SqlAdminDataSourceStorage sqlAdminDataSourceStorage)
        {
            UserSession = userSessionAccessor.UserSession;
            SqlAdminDataSourceStorage = sqlAdminDataSourceStorage;
            CheckAccess();
        }

        /// <summary>
        /// The first successful call fixes the result. With no DataSourceKey it takes the session
        /// data source, otherwise it loads the stored one; later changes to DataSourceKey have no
        /// effect until SetDataSource replaces the cache. A null result, such as a key missing from
        /// storage, raises SessionExpiredException.
        /// </summary>
        protected async Task<DataSource> GetDataSource()
        {
            m_dataSource ??= string.IsNullOrEmpty(DataSourceKey) ? UserSession.DataSource : await SqlAdminDataSourceStorage.GetAsync(DataSourceKey);
            if (m_dataSource == null)
            {
                throw new SessionExpiredException("Источник данных более недоступен");
            }

            return m_dataSource;
        }

        /// <summary>
        /// Updates both the cache and the session, so later GetDataSource calls and anything
        /// reading UserSession.DataSource see the same object.
        /// </summary>
        protected void SetDataSource(DataSource dataSource)
        {
            m_dataSource = dataSource;
            UserSession.DataSource = dataSource;
        }

        private void CheckAccess()
        {
            // Only an explicit false throws here.
            if (UserSession?.IsAuthorized == false)
            {
                throw new AuthenticationException();
            }

            UserSession.CheckIsSysAdmin();
            CheckLicenseAccess();
        }

        private void CheckLicenseAccess()
        {
        }
    }
}
