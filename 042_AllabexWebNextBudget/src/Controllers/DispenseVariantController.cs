/*
 * Loads an edit document's outcome through the edit proxy and reshapes it before returning it. The
 * fourth table of the outcome data is turned into a variables tree and then into tree nodes. That
 * table is then emptied, so its rows are sent only as the tree. Exceptions from the proxy or from
 * tree building are not caught here.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Dto.Request;
using Allabex.Core.WebNext.Models.Trees;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.WebNext.Budget.Controllers;

/// <summary>
///     Контроллер для работы с вариантом распределения бюджета
/// </summary>
public class DispenseVariantController : BaseController
{
    private readonly IProxy<DocumentEditAdapter> _documentEditProxy;

    /// <summary>
    ///     Конструктор
    /// </summary>
    /// <param name="deps">Зависимости контроллера</param>
    /// <param name="documentEditProxy">Прокси для работы с EDIT</param>
    public DispenseVariantController(BaseControllerDeps deps,
        IProxy<DocumentEditAdapter> documentEditProxy) : base(deps) => _documentEditProxy = documentEditProxy;

    /// <summary>
    ///     Загрузка исходного документа
    /// </summary>
    public async Task<ActionResult> LoadOutcome([FromBody] EditDocRequestDto requestDto,
        CancellationToken cancellationToken = default)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        var identifier = requestDto.identifier;

        var outcome = await _documentEditProxy.ExecuteAsync(a =>
            a.LoadOutcomeAsync(identifier, cancellationToken), cancellationToken);

        // Indexes Tables[3], so the outcome data must hold at least four tables.
        var tree = AccStateAdapter.BuildVariablesTree(outcome.Data.Tables[3]);

        var treeNodes = TreeNavigation.GetTree(tree.DirectChildren.Nodes);

        // Runs after the tree is built so the rows are read while still present; emptying it keeps
        // that data out of the returned outcome.
        outcome.Data.Tables[3].Clear();

        return ActionResult(new { identifier, outcome, treeNodes });
    }
}
