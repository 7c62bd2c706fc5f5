/*
 * Serves project-class data for the current session. One action loads user correspondence info
 * through a model resolved against the session's data source and then fills in three fields from
 * session state. The other reads a boolean switch from configuration. Both read BaseController
 * state (UserSession, DataSource, configuration) rather than request parameters.
 */
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.WebNext.GZ.Models;
using Allabex.WebNext.GZ.Models.UserInfo;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;

namespace Allabex.WebNext.GZ.Controllers
{
    /// <summary>
    /// Контроллер класса проекта
    /// </summary>
    public class GzProjectClassController : BaseController
    {
        /// <summary>
        /// Model provider that is resolved again on every UserCorrInfo call.
        /// </summary>
        private readonly ModelProvider<UserCorrInfoModel> userInfoModel;

        public GzProjectClassController(
            ModelProvider<UserCorrInfoModel> userInfoModel,
            BaseControllerDeps deps) : base(deps)
        {
            this.userInfoModel = userInfoModel;
        }

        public async Task<UserCorrInfoOutcome> UserCorrInfo(CancellationToken cancellationToken)
        {
            // Resolves the model against the session's data source with an EmptyIdentifier and
            // awaits the load, passing the request's cancellation token.
            var userCorrInfo = await
                userInfoModel.ResolveModel(
                    UserSession.DataSource,
                    new EmptyIdentifier()
                ).GetUserCorrInfoAsync(cancellationToken);

            // These assignments run after the load and replace whatever the model returned for
            // Name, UserName and UserPost.
            userCorrInfo.Name = DataSource.UserName;
            userCorrInfo.UserName = UserSession.ProjectClass.UserName;
            userCorrInfo.UserPost = UserSession.ProjectClass.UserPost;

            return userCorrInfo;
        }

        /// <summary>
        /// Возвращает параметр запуска асинхронного сервиса с сокетами 
        /// </summary>
        public bool UseLongService([FromServices] IConfiguration configuration)
        {
            var sett = configuration.GetSection("SystemSettings");
            // Gives false when the SystemSettings section is missing, and also when the section
            // exists but lacks UseLongService.
            if (sett.Exists())
                return sett.GetValue<bool>("UseLongService", defaultValue: false);
            return false;
        }
    }
}
