/*
 * Exposes one action that loads blocks-monitor rows from the injected inner model and wraps them
 * in a response object. The model returns a list of row dictionaries plus the column names.
 * Success and failure come back as the same response type, so errors reach the caller as a
 * response body rather than as an exception.
 */
namespace Allabex.WebNext.DbAdmin.Controllers
{
    using Allabex.WebNext.Core;
    using Allabex.WebNext.DbAdmin.Dto;
    using Allabex.WebNext.DbAdmin.Models;
    using Microsoft.Extensions.Logging;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Data = System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>;

    public class BlocksMonitorController : BaseSqlAdminController
    {
        private readonly BlocksMonitorInnerModel m_blocksMonitorInnerModel;

        public BlocksMonitorController(SqlAdminDataSourceStorage sqlAdminDataSourceStorage, BlocksMonitorInnerModel blocksMonitorInnerModel, ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor) : base(sqlAdminDataSourceStorage, loggerFactory, userSessionAccessor)
        {
            m_blocksMonitorInnerModel = blocksMonitorInnerModel;
        }

        public async Task<BlocksMonitorResponseDto> LoadOutcome()
        {
            try
            {
                (Data data, List<string> columns) = await m_blocksMonitorInnerModel.LoadOutcome();
                
                return BlocksMonitorResponseDto.CreateSuccessResponse(data, columns);
            }
            catch (System.Exception ex)
            {
                // An exception from the model is logged through the base controller and turned
                // into an error response with a fixed message and an empty detail string.
                return BlocksMonitorResponseDto.CreateErrorResponse(await CreateAndLogError(ex, "Ошибка выполнения операции", string.Empty));
            }
        }        
    }
}
