/*
 * Serves two session-bound actions. UserCorrInfo fetches correspondence info through a model
 * resolved for the session's data source, then overlays names taken from the session.
 * UseLongService reads a boolean switch from configuration.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Controllers;
using Allabex.WebNext.GZ.Models;
using Allabex.WebNext.GZ.Models.UserInfo;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.GZ.Controllers
{
    public class GZProjectClassController : BaseController<GZProjectClassController>
    {
        private readonly ModelProvider<UserCorrInfoModel> m_userInfoModel;
        public GZProjectClassController(ModelProvider<UserCorrInfoModel> userInfoModel, IUserSessionAccessor userSessionAccessor, ILoggerFactory loggerFactory)
            : base( loggerFactory, userSessionAccessor)
        {
            m_userInfoModel = userInfoModel;
        }
        public async Task<UserCorrInfoOutcome> UserCorrInfo(CancellationToken cancellationToken)
        {
            // The model is resolved against the session's data source with an empty identifier.
            // The returned outcome is then patched with the user name from DataSource and the user
            // name and post from the session's project class, replacing whatever the model filled
            // in.
            var userCorrInfo = await m_userInfoModel.ResolveModel(UserSession.DataSource, new EmptyIdentifier()).GetUserCorrInfoAsync(cancellationToken);
            userCorrInfo.Name = DataSource.UserName;
            userCorrInfo.UserName = UserSession.ProjectClass.UserName;
            userCorrInfo.UserPost = UserSession.ProjectClass.UserPost;
            return userCorrInfo;
        }
        /// <summary>
        /// Проверка - использовать ли длительные операции
        /// </summary>
        /// <param name="configuration">Файл конфигурации</param>
        public bool UseLongService([FromServices] IConfiguration configuration)
        {
            // Returns false when the SystemSettings section is absent or when its UseLongService
            // key is missing; for example, SystemSettings:UseLongService = true yields true.
            var sec = configuration.GetSection("SystemSettings");
            if (sec.Exists())
            {
                var value = sec.GetValue("UseLongService", false);
                return value;
            }
            return false;
        }
    }
}
