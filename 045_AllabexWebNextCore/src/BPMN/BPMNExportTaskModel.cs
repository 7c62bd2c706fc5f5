/*
 * Exports BPMN routes to a file through BPMNEximModel. ExportModelAsync reads the object's
 * settings from a schema provider and turns each link array into a three-part entry. It picks a
 * file name only for single-file export, then builds a BPMNEximObject with physical and web paths
 * under a new session id. That object goes to the exim model together with the session's data
 * source. The injected constructor resolves the exim model and creates the schema provider lazily,
 * while the UserSession constructor builds its own exim model and needs the caller to pass a
 * schema provider.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Core.BPMN;

/// <summary>
/// Модель для работы с экспортом/импортом маршрутов 
/// </summary>
public class BPMNExportTaskModel
{
    private readonly Func<string, ISchemaProvider> m_schemaProviderFactory;
    
    /// <summary>
    ///  прикладная сессия
    /// </summary>
    private readonly UserSession m_userSession;
    
    private ISchemaProvider m_SchemaProvider;
    /// <summary>
    /// Created with key "core" on first use, unless the overload taking an ISchemaProvider has
    /// already stored one. An instance built by the UserSession constructor has no factory, so it
    /// must go through that overload.
    /// </summary>
    private ISchemaProvider SchemaProvider => m_SchemaProvider ??= m_schemaProviderFactory.Invoke("core");
    
    private readonly BPMNEximModel m_bpmnEximModel;
    
    public BPMNExportTaskModel(
        IUserSessionAccessor userSessionAccessor,
        Func<string, ISchemaProvider> schemaProviderFactory,
        Allabex.Core.DomainModels.Abstract.ModelProvider<BPMNEximModel> bpmnEximModelProvider)
    {
        m_schemaProviderFactory = schemaProviderFactory;
        m_userSession = userSessionAccessor.UserSession;
        
        // The exim model is resolved for the session's data source, the same source later passed
        // to its ExportModelAsync.
        m_bpmnEximModel = bpmnEximModelProvider.ResolveModel(m_userSession.DataSource);
    }
    
    /// <summary>
    /// The export of the session's user; the schema provider is given to
    /// <see cref="ExportModelAsync(ISchemaProvider, CancellationToken, BPMNExportTaskModelIdentifier)"/>.
    /// </summary>
    public BPMNExportTaskModel(UserSession userSession)
    {
        m_userSession = userSession;
        m_bpmnEximModel = new BPMNEximModel(new Allabex.Core.DomainModels.Abstract.BaseModelDeps(), new Allabex.DbClient.DbAccessProvider());
    }

    /// <summary>
    /// The export with the objects' settings read from the given schema provider.
    /// </summary>
    public Task<HtmlResult> ExportModelAsync(ISchemaProvider schemaProvider, CancellationToken cancellationToken, BPMNExportTaskModelIdentifier identifier)
    {
        // Stores the provider in the lazy field, so this call and any later call on the instance
        // use it instead of the factory.
        m_SchemaProvider = schemaProvider;
        return ExportModelAsync(identifier, cancellationToken);
    }

    public async Task<HtmlResult> ExportModelAsync(
        BPMNExportTaskModelIdentifier identifier,
        CancellationToken cancellationToken = default)
    {
        // One new guid per call goes both into the physical path and into the exim object, tying
        // the two together.
        var sessionId = Guid.NewGuid().ToString();
        
        var objCode = identifier.ObjCode;
        var links = identifier.Links;
        var isSingleFileExport = identifier.IsSingleFileExport;
        var type = identifier.Type;

        // Settings may be null; the caption and object aliases then stay null.
        var settings = await GetSettings(identifier.ObjCode, cancellationToken);

        var caption = settings?.Title;
        var verifiedLinks = ProcessEximObjectLinks(links);
        
        // Multi-file exports pass a null file name to the path provider.
        var fileName = isSingleFileExport
            ? GetSingleExportFileName(type, verifiedLinks, caption)
            : null;
        
        var path = PathProvider.BPMNEodUnloadFilePathPhis(sessionId, fileName);
        var pathWeb = PathProvider.BPMNEodDownloadUrl(m_userSession);
        
        BPMNEximObject obj = new()
        {
            IsExportXml = true,
            BPMNExport = identifier.Type,
            ObjCode = objCode,
            Links = verifiedLinks,
            Caption = settings?.Title,
            Path = path,
            ObjectAliases = settings?.ObjectAliases,
            IsWeb = true,
            PathWeb = pathWeb,
            SessionId = sessionId,
        };

        return await m_bpmnEximModel.ExportModelAsync(obj, m_userSession.DataSource, cancellationToken);
    }

    private async Task<DocumentSettingsOutcome> GetSettings(string objCode, CancellationToken cancellationToken)
    {
        return await SchemaProvider.GetSettingsAsync(objCode, null, true, false, cancellationToken);
    }
    
    /// <summary>
    /// Normalises each link array to [name, code, bpm code], where the third element is the code,
    /// or a new guid when the code is missing. For example ["Route A"] gives ["Route A", null,
    /// guid], ["Route A", "R1"] gives ["Route A", "R1", "R1"], and an empty array gives [null,
    /// null, guid]. Elements past the second are dropped.
    /// </summary>
    private List<string[]> ProcessEximObjectLinks(List<string[]> links)
    {
        var result = new List<string[]>();
        foreach (var link in links)
        {
            var length = link.Length;
            var name = length >= 1 ? link[0] : null;
            var objLinkCode = length >= 2 ? link[1] : null;
            var bpmLinkCode = objLinkCode ?? Guid.NewGuid().ToString();

            result.Add(new[] { name, objLinkCode, bpmLinkCode });
        }
        return result;
    }
    
    private string GetSingleExportFileName(BPMNExport type, List<string[]> links, string caption)
    {
        var ext = GetFileExtByType(type);
        // Only the first link names the file, using its code or the settings caption when the code
        // is null. An empty list throws here, and a null caption with no code yields a bare
        // extension such as ".xml".
        var firstObject = links[0];

        var fileName = ToFileNamePart(firstObject[1] ?? caption);
        
        return fileName + ext;
    }

    private static string ToFileNamePart(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return name;
        }

        var invalid = Path.GetInvalidFileNameChars();
        var chars = name.ToCharArray();
        for (var i = 0; i < chars.Length; i++)
        {
            // Slash and backslash are replaced explicitly because the platform's invalid-character
            // list may not contain both. For example, a code "main/sub" becomes "main_sub.xml".
            if (chars[i] == '/' || chars[i] == '\\' || Array.IndexOf(invalid, chars[i]) >= 0)
            {
                chars[i] = '_';
            }
        }

        return new string(chars);
    }

    private string GetFileExtByType(BPMNExport type)
    {
        // Every type other than XPDL gets the .xml extension.
        return type == BPMNExport.XPDL ? ".xpdl" : ".xml";
    }

}
