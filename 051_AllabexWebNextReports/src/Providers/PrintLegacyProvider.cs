/*
 * Produces report output for a report variant from an object code and widget parameters, and turns
 * generator output into a result for the caller. PrintMaketAsync makes two proxied PrintAdapter
 * calls. The first fetches template names and the second loads the report. The local adapter
 * prepares the template between those calls and copies it afterwards. ReportFinishAsync then
 * either returns the input error status or runs UtilsReport.ReportGenerateAsync. It trims the
 * result paths to file names or returns the first file's text.
 */
using Allabex.Calculator.Functions;
using Allabex.Core.Collections;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.ReportGenerator.Base;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Providers;
using Allabex.Core.WebNext.Models.Utils;
using Allabex.Reports.Core.Enums;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.Adapters;
using Allabex.Reports.DomainObjects.ReportGenerator;
using Allabex.Reports.DomainObjects.ReportManager.Enums;
using Allabex.WebNext.Reports.Utils;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Data;
using System.Linq.Expressions;

namespace Allabex.WebNext.Reports.Providers
{
    /// <summary>
    /// Провайдер для обработки устаревших печатей.
    /// </summary>
    public class PrintLegacyProvider
    {
        private readonly IUserSessionAccessor _userSessionAccessor;
        private readonly ILogger<PrintLegacyProvider> _logger;
        private readonly IProxy<PrintAdapter> _printProxy;
        private readonly IOptions<PrintConfig> _printOptions;
        private readonly BusinessPeriodProvider _businessPeriodProvider;
        private readonly PrintAdapter _printAdapter;
        /// <summary>
        /// Creates a Generator from a DataSet and function list; it is passed on to
        /// UtilsReport.ReportGenerateAsync rather than called here.
        /// </summary>
        private readonly Func<DataSet, List<IFunctionBase>, Generator> _generatorFactory;

        /// <inheritdoc cref="IUserSessionAccessor.UserSession"/>
        private UserSession UserSession => _userSessionAccessor.UserSession;

        public PrintLegacyProvider(
            IUserSessionAccessor userSessionAccessor,
            ILogger<PrintLegacyProvider> logger,
            IProxy<PrintAdapter> printProxy,
            IOptions<PrintConfig> printOptions,
            BusinessPeriodProvider businessPeriodProvider,
            PrintAdapter printAdapter,
            Func<DataSet, List<IFunctionBase>, Generator> generatorFactory)
        {
            _userSessionAccessor = userSessionAccessor;
            _logger = logger;
            _printProxy = printProxy;
            _printOptions = printOptions;
            _businessPeriodProvider = businessPeriodProvider;
            _printAdapter = printAdapter;
            _generatorFactory = generatorFactory;
        }

        /// <summary>
        /// Подготовка данных для печати шаблона макета.
        /// </summary>
        /// <param name="objCode">Код навигационного объекта.</param>
        /// <param name="varLink">Внутренний идентификатор варианта отчета.</param>
        /// <param name="contentParams">Набор параметров с параметрами для макеты.</param>
        /// <param name="cancellationToken">Токен отмены операции.</param>
        public async Task<GeneratorResult> PrintMaketAsync(string objCode, int varLink, List<Core.DomainObjects.WidgetParams> contentParams, CancellationToken cancellationToken = default)
        {
            //Просмотр на форме отчетов
            var nameArgs = new ShablonNameArgs
            {
                ObjCode = objCode,
                ReportVariantLink = varLink,
                IsReport = true
            };

            // The call is passed to the proxy as an expression tree instead of being invoked on
            // the adapter directly, hence the explicit cast.
            var printOutcome = await _printProxy.ExecuteAsync<PrintOutcome>(
                (Expression<Func<PrintAdapter, Task<PrintOutcome>>>)(a => a.GetNameShablonsAsync(nameArgs, cancellationToken)),
                cancellationToken);

            // The template is prepared on the locally injected adapter between the two proxied
            // calls, and the order must stay as is.
            _printAdapter.PrepareTemplate(printOutcome);

            var dictionary = new SerializableStringDictionary();
            // Widget parameters go under the "cParams" key only when the list is non-empty; null
            // or empty leaves the dictionary empty.
            if (contentParams is not null && contentParams.Count > 0)
            {
                dictionary.Add("cParams", Core.DomainObjects.Desktop.WidgetUtils.GetWidgetParams(contentParams));
            }

            var printReportParams = new PrintReportParams
            {
                PrintOutcome = printOutcome,
                ReportOutcome = new(),
                BusinessPeriod = await _businessPeriodProvider.GetBusinessPeriodAsync(cancellationToken),
                UserId = UserSession.Id,
                VariousDBMode = DocumentReportEnum.VariousDBMode.All,
                Dictionary = dictionary
            };

            // The loaded outcome replaces the earlier one; later steps only see this second
            // result.
            printOutcome = await _printProxy.ExecuteAsync<PrintOutcome>(
                (Expression<Func<PrintAdapter, Task<PrintOutcome>>>)(a => a.LoadReportAsync(printReportParams, cancellationToken)),
                cancellationToken);

            _printAdapter.CopyTemplate(printOutcome);

            return await ReportFinishAsync(printOutcome, cancellationToken: cancellationToken);
        }

        public async Task<GeneratorResult> ReportFinishAsync(PrintOutcome po, ReportGeneratePing reportGeneratePing = null, bool returnText = false, CancellationToken cancellationToken = default)
        {
            // Warning and critical input statuses skip generation entirely and return the input
            // protocol, status and error text.
            if (po.TaskArguments.InputGenerateStatusCode is GenerateStatusEnum.WarningErrMsg or GenerateStatusEnum.CriticalErrMsg)
            {
                return new()
                {
                    Protocol = po.TaskArguments.InputProtocol,
                    Status = po.TaskArguments.InputGenerateStatusCode,
                    Message = po.TaskArguments.InputErrorText
                };
            }

            GeneratorResult res = await UtilsReport.ReportGenerateAsync(UserSession, _logger, po, _generatorFactory, _printOptions, cancellationToken, reportGeneratePing);

            // When text is requested and at least one file exists, the first file is read with
            // backslashes turned into forward slashes. The full paths are returned unchanged in
            // that case.
            if (res.Result?.Count > 0 & returnText)
            {
                res.Message = await File.ReadAllTextAsync(res.Result[0].Replace("\\", "/"), cancellationToken);
                return res;
            }

            // Otherwise the message is the input error text, and all result paths are cut down to
            // bare file names, for example "C:\\out\\r1.pdf" becomes "r1.pdf".
            res.Message = po.TaskArguments.InputErrorText;

            if (res.Result?.Count > 0)
            {
                res.Result = res.Result.Select(Path.GetFileName).ToList();
            }

            if (res.ResultForSave?.Count > 0)
            {
                res.ResultForSave = res.ResultForSave.Select(Path.GetFileName).ToList();
            }

            return res;
        }
    }
}
