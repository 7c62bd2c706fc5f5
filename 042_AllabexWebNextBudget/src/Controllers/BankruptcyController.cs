/*
 * Exposes two bankruptcy actions, each of which first rejects an invalid model state and then
 * resolves its model per request from DataSource, passing a null name and outcome identifier.
 * LoadBankuptcyInfo turns the generic dictionary-cache identifier into a BankruptcyIdentifier and
 * returns the HTML document that the bankruptcy model loads. CheckBankruptcyJobCommand wraps the
 * job command and connection settings, lets the job settings model check them, and turns failures
 * into a result DTO that carries an error message.
 */
#nullable disable
using Allabex.Budget.DomainModels;
using Allabex.Budget.DomainModels.AdministratorD;
using Allabex.Budget.DomainObjects;
using Allabex.Budget.DomainObjects.AdministratorD;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Identifiers;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Dto.Request;
using Allabex.WebNext.Budget.Controllers.Dto;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading;
using System.Threading.Tasks;
using static Allabex.WebNext.Budget.LocalizableResources;

namespace Allabex.WebNext.Budget.Controllers
{
    public class BankruptcyController : BaseController
    {
        #region Поля и свойства
        private readonly ModelProvider<BankruptcyModel> _bankruptcyModelProvider;
        private readonly ModelProvider<BankruptcyJobSettingsModel> _bankruptcyJobSettingsModelProvider;
        #endregion


        #region Конструкторы
        public BankruptcyController(
            BaseControllerDeps deps,
            ModelProvider<BankruptcyModel> modelProvider,
            ModelProvider<BankruptcyJobSettingsModel> bankruptcyJobSettingsModelProvider
        ) : base(deps)
        {
            // The first provider parameter is named modelProvider but feeds the bankruptcy model
            // field.
            _bankruptcyModelProvider = modelProvider;
            _bankruptcyJobSettingsModelProvider = bankruptcyJobSettingsModelProvider;
        }

        #endregion


        #region Методы



        /// <summary>
        /// 	Загружает документ по банкротству
        /// </summary>
        /// <param name="requestDto">Идентификатор документа</param>
        /// <param name="cancellationToken">Токен отмены операции</param>
        /// <returns>Результат загрузки документа</returns>
        public async Task<ActionResult<HtmlResult>> LoadBankuptcyInfo([FromBody] DictionaryCacheRequestDto requestDto, CancellationToken cancellationToken)
        {
            // An invalid request returns before any model is resolved.
            if(!ModelState.IsValid)
                return ModelStateError();

            var identifier = requestDto.identifier;
            BankruptcyModel bankruptcyModel = _bankruptcyModelProvider.ResolveModel(DataSource, (string)null, (IOutcomeIdentifier)null, cancellationToken);
            // The object code and parameters come from the identifier itself, while the search
            // code and mode come from its FilterData.
            BankruptcyIdentifier bankruptcyIdentifier = new BankruptcyIdentifier
            {
                ObjectCode = identifier.ObjectCode,
                SearchCode = identifier.FilterData.SearchCode,
                Mode = identifier.FilterData.Mode,
                ObjectParameters = identifier.ObjectParameters
            };
            // The HtmlResult converts implicitly to ActionResult<HtmlResult>, so no wrapping is
            // needed.
            var document = await bankruptcyModel.LoadBankruptcyInfoAsync(bankruptcyIdentifier, cancellationToken);
            return document;
        }



        #region Задача "Ежедневная проверка сроков завершения процедуры банкротства"
        /// <summary>
        /// Проверяет синтаксис и выполняет попытку запуска команды задачи "Ежедневная проверка сроков завершения процедуры банкротства"
        /// </summary>
        /// <param name="requestDto">Данные запроса</param>
        /// <param name="cancellationToken">Токен отмены операции</param>
        /// <returns>Результат выполнения команды</returns>
        public async Task<ActionResult<CheckBankruptcyJobCommandResultDto>> CheckBankruptcyJobCommand([FromBody] CheckBankruptcyJobCommandDto requestDto, CancellationToken cancellationToken)
        {
            if(!ModelState.IsValid)
                return ModelStateError();

            // Resolution sits outside the try, so its exceptions propagate instead of becoming an
            // error DTO.
            var model = _bankruptcyJobSettingsModelProvider.ResolveModel(DataSource, (string)null, (IOutcomeIdentifier)null, cancellationToken);
            try
            {
                var settings = new BankruptcyJobSettings
                {
                    Command = requestDto.command,
                    ConnectionSettings = requestDto.connection,
                };

                await model.CheckCommand(settings, cancellationToken);

                // A null message in the DTO signals that the command passed the check.
                return new CheckBankruptcyJobCommandResultDto(null);
            }
            catch(OperationCanceledException)
            {
                // Cancellation yields a null value rather than an error DTO.
                return null;
            }
            catch(Exception e)
            {
                // Walks the InnerException chain so that a DbException wrapped by other layers is
                // still found, and the first one found wins. For example, an
                // InvalidOperationException wrapping a DbException reports the inner exception's
                // message formatted into the localized text.
                for(Exception ex = e; ex != null; ex = ex.InnerException)
                {
                    if(ex is System.Data.Common.DbException)
                    {
                        return new CheckBankruptcyJobCommandResultDto(string.Format(BankruptcyController_CheckBankruptcyJobCommand_Ошибка_синтаксиса___0_, ex.Message));
                    }
                }
                // When no DbException appears anywhere in the chain, a fixed localized message is
                // returned without the exception's details.
                return new CheckBankruptcyJobCommandResultDto(BankruptcyController_CheckBankruptcyJobCommand_Ошибка_при_проверке_синтаксиса_команды_задачи);
            }
        }
        #endregion



        #endregion
    }
}
