/*
 * Declares lookups for document list schemas, edit schemas and settings, as well as toolbars, the
 * main menu, id and link column names, object initialisation and document access. Most lookups
 * take an optional modification time together with allwaysReturnFull and forceMemory flags. Every
 * asynchronous method accepts a cancellation token, and CleanEditSchema and the two settings-based
 * column getters are the only synchronous members.
 */
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using System;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.WebNext.Core.Dto;
using System.Threading;
using Allabex.Core.Data;

namespace Allabex.WebNext.Core;

/// <summary>
///  Interface describes current unit of work as Schema type
/// </summary>
public interface ISchemaProvider
{
    /// <summary>
    /// Addresses the list schema by object code, document code and link. The three flags default to
    /// full output and no forced memory.
    /// </summary>
    Task<DocumentListSchemaOutcome> GetListSchemaAsync(string objCode, string docCode, string link, DateTime? modificationTime = null, bool allwaysReturnFull = true, bool forceMemory = false, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    /// Takes the same request as a single DocumentSchemaIdentifier. Here the modification time,
    /// both flags and the token have no defaults and must be passed.
    /// </summary>
    Task<DocumentListSchemaOutcome> GetListSchemaIdentifierAsync(DocumentSchemaIdentifier identifier, DateTime? modificationTime, bool allwaysReturnFull, bool forceMemory, CancellationToken cancellationToken);
    Task<DocumentEditSchemaOutcome> GetEditSchemaAsync(DocumentSchemaIdentifier identifier, DateTime? modificationTime = null, bool allwaysReturnFull = true, bool forceMemory = false, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    /// Addressed by the same three codes as GetListSchemaAsync, not by an identifier.
    /// </summary>
    void CleanEditSchema(string objCode, string docCode, string link);
    Task<DocumentSettingsOutcome> GetSettingsAsync(string objCode, DateTime? modificationTime = null, bool allwaysReturnFull = true, bool forceMemory = false, CancellationToken cancellationToken = default(CancellationToken));
    Task<ToolbarOutcome> GetToolbar(ToolbarIdentifier identifier, DateTime? modificationTime, CancellationToken cancellationToken);
    Task<MainMenuDto> GetMainMenu(DateTime? modificationTime, CancellationToken cancellationToken);
    Task PrepareOutcomeDataSetAsync(string objCode, SchemableRelationalOutcome outcome, CancellationToken cancellationToken);
    /// <summary>
    /// Column names can come in two ways: asynchronously from an object code, or synchronously from
    /// a DocumentSettingsOutcome the caller already holds.
    /// </summary>
    Task<string> GetIdColumnAsync(string ObjCode, CancellationToken cancellationToken = default);
    Task<string> GetLinkColumnAsync(string ObjCode, CancellationToken cancellationToken = default);
    string GetLinkColumn(DocumentSettingsOutcome settings);
    string GetIdColumn(DocumentSettingsOutcome settings);
    /// <summary>
    /// Edit initialisation also takes a recordId string.
    /// </summary>
    Task<StartDocInfoDto> InitObjectAsync(string objCode, bool allwaysReturnFull, bool forceMemory, CancellationToken cancellationToken);
    Task<StarEditDocDto> InitEditObjectAsync(string objCode, string recordId, bool allwaysReturnFull, bool forceMemory, CancellationToken cancellationToken);
    /// <summary>
    /// The ia flag is passed as it stands, next to the object code.
    /// </summary>
    Task<QueryResult> GetDocumentAccessAsync(string objCode, bool ia, CancellationToken cancellationToken);
}
