/*
 * Exposes two report-tree actions that share one request DTO type. Each action checks model
 * validation first and returns the base class's ModelStateError result if it fails. Otherwise it
 * passes selected DTO fields to PrintTreeProvider and returns that provider's result as an object.
 * PrintTree passes the values and nodes fields, while PrintCachedTree passes the cache-related
 * fields (cache, pattern, rkey, rup, links).
 */
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Reports.DomainObjects.Adapters;
using Allabex.WebNext.Reports.Dto;
using Allabex.WebNext.Reports.Providers;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.WebNext.Reports.Controllers;

public class PrintTreeController : PrintController<PrintAdapter>
{
    #region Зависимости

    private readonly PrintTreeProvider _printTreeProvider;

    #endregion

    /// <summary>
    /// The shared dependencies and cache storage go to the base print controller; only the tree
    /// provider is kept here.
    /// </summary>
    public PrintTreeController(AdapterControllerDeps<PrintAdapter> deps, ICacheStorage cacheStorage, PrintTreeProvider printTreeProvider) : base(deps, cacheStorage)
    {
        _printTreeProvider = printTreeProvider;
    }

    /// <summary>
    /// Метод создает дерево экземпляров отчета.
    /// </summary>
    /// <param name="requestDto">Параметры формирования документа</param>
    /// <param name="cancellationToken"></param>
    public async Task<object> PrintTree([FromBody] PrintTreeRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        // Fields used only by the cached variant, such as cache, pattern and links, are ignored on
        // this path.
        return await _printTreeProvider.PrintTreeAsync(requestDto.reportTemplateArgs, requestDto.values, requestDto.objDictionary, requestDto.nodes, requestDto.title, cancellationToken);
    }

    /// <summary>
    /// Метод создает дерево экземпляров отчета по кэшу.
    /// </summary>
    /// <param name="requestDto">Параметры формирования документа по кэшу</param>
    /// <param name="cancellationToken"></param>
    public async Task<object> PrintCachedTree([FromBody] PrintTreeRequestDto requestDto, CancellationToken cancellationToken = default)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        // Unlike PrintTree, values and nodes are not passed here; links is passed instead.
        return await _printTreeProvider.PrintCachedTreeAsync(requestDto.cache, requestDto.pattern, requestDto.rkey, requestDto.rup, requestDto.reportTemplateArgs, requestDto.links, requestDto.objDictionary, requestDto.title, cancellationToken);
    }
}
