/*
 * Builds an object's toolbar by taking the schema provider's toolbar and appending file archive
 * commands to it. This happens when the base tree has a root and a data source tied to bit 37 is
 * found. That source's archive toolbar is loaded through the FilearchiveToolbarModel, and its
 * top-level nodes, with their direct children, are added under the base root. Otherwise the base
 * toolbar is returned unchanged.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Dto.Request;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.WebNext.Models.Providers.DocumentProviders;
using Allabex.FileArchive.DomainModels;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.WebNext.FileArchive.Controllers;

public class FileArchiveToolbarController : BaseAdapterController<ToolbarAdapter>
{
    /// <summary> Доступ к модели панели инструментов архива файлов </summary>
    private readonly ModelProvider<FilearchiveToolbarModel> fileArchivModelProvider;

    /// <summary> Провайдер схем </summary>
    private readonly ISchemaProvider schemaProvider;

    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="deps">Базовя зависимость</param>
    /// <param name="fileArchivModelProvider">Провайдер для запроса данных из filearchive</param>
    /// <param name="schemaProvider">Провайдер схем</param>
    public FileArchiveToolbarController(AdapterControllerDeps<ToolbarAdapter> deps,
        ModelProvider<FilearchiveToolbarModel> fileArchivModelProvider, ISchemaProvider schemaProvider) : base(deps)
    {
        this.fileArchivModelProvider = fileArchivModelProvider;
        this.schemaProvider = schemaProvider;
    }

    /// <summary> Загрузка панели инструментов с командами архива файлов </summary>
    public async Task<ActionResult<ToolbarOutcome>> LoadOutcome([FromBody] ToolbarRequestDto requestDto,
        CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
            return ModelStateError();

        var outcome = await schemaProvider
            .GetToolbar(requestDto.identifier, requestDto.modificationTime, cancellationToken);

        // A null outcome is replaced by a new one flagged IsNotModified, and a non-null outcome
        // without a root is passed back untouched.
        if (outcome?.TreeOutcome?.Tree?.Root == null)
            return outcome ?? new ToolbarOutcome { IsNotModified = true};

        // The session's own data source qualifies only when its ComplexMask is exactly 1L << 37,
        // so a mask that also has any other bit set fails. Alternative sources are matched on 1L
        // << ComplexId, so ComplexId 37 matches.
        var fileArchiveDataSource = UserSession.DataSource.Connection.ComplexMask == 1L << 37
            ? UserSession.DataSource
            : UserSession.AlternativeDataSources
                .FirstOrDefault(dataSource => 1L << dataSource.ComplexId == 1L << 37);

        if (fileArchiveDataSource == null)
            return outcome;

        // The model is resolved with the controller's DataSource, while the archive data source
        // found above is passed to the load call.
        var model = fileArchivModelProvider.ResolveModel(DataSource, null, null, cancellationToken);

        var fileArchiveToolbarOutcome = await model
            .LoadFilearchiveToolbarAsync(requestDto.identifier.ObjectCode, fileArchiveDataSource, cancellationToken);

        if (fileArchiveToolbarOutcome is null || fileArchiveToolbarOutcome.TreeOutcome.Tree.DirectChildren.Nodes.Count <= 0)
            return outcome;

        var nodes = fileArchiveToolbarOutcome.TreeOutcome.Tree.DirectChildren.Nodes.ToList();

        foreach (var node in nodes)
        {
            outcome.TreeOutcome.Tree.Root.AddChild(node.Data);

            if (!node.HasChild)
                continue;

            // Each node is appended to the root, and its children then go under Root.LastChild,
            // the node just added. Levels below these children are not copied.
            foreach (var childrenNode in node.DirectChildren.Nodes)
                outcome.TreeOutcome.Tree.Root.LastChild.AddChild(childrenNode.Data);
        }

        return outcome;
    }
}
