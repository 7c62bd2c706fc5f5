/*
 * Reads region data from the database by running one parameterless stored procedure, and wraps the
 * resulting data set in a DataSetResult.
 */
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Results;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Smeta.DomainObjects.Adapters
{
    /// <summary>
    /// Адаптер для работы с обновлениями
    /// </summary>
    public class AppUpdateAdapter : BaseAdapter
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="context">Контекст сервиса</param>
        public AppUpdateAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Получение региона
        /// </summary>
        /// <param name="cancellationToken">Токен</param>
        public async Task<DataSetResult> GetRegionAsync(CancellationToken cancellationToken = default)
        {
            // The connection is opened here and disposed by the using block whether the call
            // returns or throws. The data set is read fully before disposal, so the result stays
            // usable afterwards.
            using (var connection = await GetOpenConnectionAsync(cancellationToken).ConfigureAwait(false))
            {
                var result = await ExecuteDataSetAsync(connection, CommandType.StoredProcedure, "dbo.XK_GET_REGION", 1, cancellationToken).ConfigureAwait(false);
                return new DataSetResult(result);
            }
        }
    }
}
