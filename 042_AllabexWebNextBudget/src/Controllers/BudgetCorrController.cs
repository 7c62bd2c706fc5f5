/*
 * Serves correspondence-selection requests through the base adapter proxy for
 * CorrSelectionsAdapter, plus three extra adapter proxies for RBS accounts, synthetic accounts and
 * budget accounts. The Set actions forward a request identifier to LoadOutcomeAsync on the
 * matching proxy and wrap the outcome with ActionResult, and SaveBaccounts hands the link sets to
 * the budget account adapter. Export and print both call InitUserContext before using the base
 * proxy. Export flattens the first column of every row into newline-separated UTF-8 text and sends
 * it back as a downloadable file.
 */
#nullable disable
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Budget.DomainObjects.Adapters.MacroAdapters;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Dto.Request;
using Allabex.Utilities;
using Allabex.WebNext.Budget.Controllers.Dto;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;


namespace Allabex.WebNext.Budget.Controllers
{
    public class BudgetCorrController : BaseAdapterController<CorrSelectionsAdapter>
    {
        #region Поля и свойства
        /// <summary>
        /// Each proxy runs a lambda against its own adapter type and is separate from the base
        /// AdapterProxy.
        /// </summary>
        private readonly IProxy<RBSaccountAdapter> _rbsAccountProxy;
        private readonly IProxy<BaccountAdapter> _baccountProxy;
        private readonly IProxy<BudgetAccountAdapter> _budgetAccountProxy;
        #endregion


        #region Конструкторы
        public BudgetCorrController(
            AdapterControllerDeps<CorrSelectionsAdapter> deps,
            IProxy<RBSaccountAdapter> rbsAccountProxy,
            IProxy<BaccountAdapter> baccountProxy,
            IProxy<BudgetAccountAdapter> budgetAccountProxy
        ) : base(deps)
        {
            _rbsAccountProxy = rbsAccountProxy;
            _baccountProxy = baccountProxy;
            _budgetAccountProxy = budgetAccountProxy;
        }
        #endregion


        #region Методы





        #region Партии в выборе средств
        /// <summary>
        ///  Выполняет внесение изменений в миндоходы
        /// </summary>
        /// <param name="requestDto">Данные миндоходов</param>
        /// <param name="cancellationToken">Токен отмены операции</param>
        /// <returns>Результат внесения изменений в соответствии с действием пользователя в интерфейсе</returns>
        public async Task<ActionResult<RelationalOutcome>> SetRBSaccount([FromBody] RBSaccountIdentifierRequestDto requestDto, CancellationToken cancellationToken)
        {
            if(!ModelState.IsValid)
                return ModelStateError();

            // The token goes both to the adapter call and to the proxy execution.
            RelationalOutcome result = await _rbsAccountProxy.ExecuteAsync(a => a.LoadOutcomeAsync(requestDto.identifier, cancellationToken), cancellationToken);
            // The base ActionResult helper turns the RelationalOutcome into the HTTP response.
            return ActionResult(result);
        }
        #endregion





        #region Корреспонденция по счетам в выборе средств
        /// <summary>
        ///  Выполняет внесение изменений синтетического счета
        /// </summary>
        /// <param name="requestDto">Данные из дебита или кредита</param>
        /// <param name="cancellationToken">Токен отмены операции</param>
        /// <returns>Результат внесения изменений в соответствии с действием пользователя в интерфейсе</returns>
        public async Task<ActionResult<RelationalOutcome>> SetBaccount([FromBody] BaccountIdentifierRequestDto requestDto, CancellationToken cancellationToken)
        {
            if(!ModelState.IsValid)
                return ModelStateError();

            RelationalOutcome result = await _baccountProxy.ExecuteAsync(a => a.LoadOutcomeAsync(requestDto.identifier, cancellationToken), cancellationToken);
            return ActionResult(result);
        }


        /// <summary>
        /// Выполняет запрос на сохранение изменений
        /// </summary>
        /// <param name="requestDto">Объект запроса</param>
        /// <param name="cancellationToken">Токен отмены операции</param>
        public async Task<ActionResult<SaveResult>> SaveBaccounts([FromBody] OtborInsDelRequestDto requestDto, CancellationToken cancellationToken = default)
        {
            if(!ModelState.IsValid)
                return ModelStateError();

            // Arguments are passed in the order user, inserted and deleted links, then the object
            // code, and the SaveResult is returned directly without the ActionResult helper.
            SaveResult result = await _budgetAccountProxy.ExecuteAsync(a => a.SetBAccountsAsync(requestDto.userLinks, requestDto.insLinks, requestDto.delLinks, requestDto.objCode, cancellationToken), cancellationToken);
            return result;
        }
        #endregion


        #region Работа с документом
        /// <summary>
        /// Запрашивает сохранение файла
        /// </summary>
        /// <param name="num">Номер корреспонденции</param>
        /// <param name="cancellationToken">Токен операции</param>
        /// <returns>Результат операции http</returns>
        [HttpPost]
        public async Task<ActionResult> CorrSelectionsExport(int num, CancellationToken cancellationToken)
        {
            if(!ModelState.IsValid)
                return ModelStateError();

            try
            {
                // The check runs inside the try, so any exception it throws becomes the logged 500
                // response.
                InitUserContext();
                // The adapter call and the string building run on a thread-pool task that the
                // request then awaits.
                var byteArray = await Task.Run(async () =>
                {
                    var data = (await AdapterProxy.ExecuteAsync(a => a.ExportDataAsync(num, cancellationToken), cancellationToken)).Data;
                    StringBuilder str = new StringBuilder();

                    // Tables are taken in order, and each row adds the text of column 0 plus
                    // Environment.NewLine; a null cell contributes only the newline. For example,
                    // tables with rows A, B and C give "A", newline, "B", newline, "C", newline.
                    var tmp = data.Tables.Cast<DataTable>()
                        .SelectMany(table => table.Rows.Cast<DataRow>(),
                            (table, row) => row[0]?.ToString() + Environment.NewLine);
                    foreach(var buf in tmp)
                    {
                        str.Append(buf);
                    }
                    // Encoding.UTF8.GetBytes writes no byte-order mark.
                    return Encoding.UTF8.GetBytes(str.ToString());
                }, cancellationToken);
                // The name joins num with the server's short date, where only dots are replaced.
                // With num 5 and a dd.MM.yyyy culture, the result is otborScript_5_dd-MM-yyyy.otb.
                return File(byteArray, "application/octet-stream", $"otborScript_{num}_{DateTime.Now.ToShortDateString().Replace(".", "-")}.otb");
            }
            catch(Exception ex)
            {
                // Every exception, including cancellation, is logged and answered with a 500
                // result.
                return await CreateAndLog500Error(ex);
            }
        }



        /// <summary>
        /// Запрашивает печать документа и получает данные для печати
        /// </summary>
        /// <param name="corrSelectionRequestDto">Номер корреспонденции</param>
        /// <param name="cancellationToken">Токен операции</param>
        /// <returns>Документ для печати</returns>
        [HttpPost]
        public async Task<ActionResult<HtmlResult>> CorrSelectionsPrint([FromBody] CorrSelectionRequestDto corrSelectionRequestDto, CancellationToken cancellationToken)
        {
            if(!ModelState.IsValid)
                return ModelStateError();

            // Unlike export, print has no try, so exceptions from the check or the adapter
            // propagate.
            InitUserContext();

            HtmlResult result = await AdapterProxy.ExecuteAsync(a => a.GetProtocol(corrSelectionRequestDto.num, cancellationToken), cancellationToken);
            return result;
        }
        #endregion



        /// <summary>
        /// Инициализация контекста пользователя
        /// </summary>
        private void InitUserContext()
        {
            // The context setup consists only of the admin check, and only the export and print
            // actions call it.
            UserSession.CheckIsAdmin();
        }
        #endregion
    }
}
