/*
 * Runs document save, control and finalize requests against a core save adapter through a proxy,
 * using the current session's data source. ControlDocument first checks the document locally: it
 * loads the edit schema's control schemas, maps each one to its alias table name, evaluates them
 * with the string expression parser against the edit outcome, and returns failures as result 3
 * without calling the adapter. Only when there are no control schemas or none fail is the request
 * passed on to the adapter.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using System.Linq;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.ExpressionParser.Interfaces;

namespace Allabex.WebNext.Core.SaveProviders
{
    public class SaveDocumentProviderCore : ISaveDocumentProvider
    {
        private readonly IProxy<SaveDocumentAdapter> m_saveDocumentProxy;
        private readonly ISchemaProvider m_schemaProvider;
        private readonly UserSession m_userSession;
        private readonly IStringExpressionParser m_stringExpressionParser;
        public SaveDocumentProviderCore(
            System.Func<string, ISchemaProvider> schemaProviderFactory, 
            IUserSessionAccessor userSessionAccessor,
            IStringExpressionParser stringExpressionParser,
            IProxy<SaveDocumentAdapter> saveDocumentProxy)
        {
            m_schemaProvider = schemaProviderFactory("core");
            m_userSession = userSessionAccessor.UserSession;
            m_stringExpressionParser = stringExpressionParser;
            m_saveDocumentProxy = saveDocumentProxy;
        }

        public async Task<HtmlResult> SaveDocument(DocumentSaveIdentifier documentSaveIdentifier, CancellationToken cancellationToken = default(CancellationToken))
        {
            var arguments = new CommandArguments(m_userSession.DataSource);
            
            return await m_saveDocumentProxy.ExecuteAsync(a => a.SaveDocumentAsync(arguments, documentSaveIdentifier, cancellationToken), cancellationToken);
        }

        public async Task<HtmlResult> ControlDocument(DocumentSaveIdentifier documentSaveIdentifier, CancellationToken cancellationToken = default(CancellationToken))
        {
            var schemaIdentifier = new DocumentSchemaIdentifier(documentSaveIdentifier.ObjectCode) { Link = documentSaveIdentifier.Link };

            // Subtracting minus three minutes yields a time three minutes ahead; at 12:00 the
            // provider receives 12:03.
            DocumentEditSchemaOutcome cSchemaOutcome = await m_schemaProvider.GetEditSchemaAsync(schemaIdentifier, DateTime.Now.Subtract(TimeSpan.FromMinutes(-3)), true, true, cancellationToken);

            ControlSchemasDictionary controlSchemas = cSchemaOutcome.ControlSchemas;

            if (controlSchemas != null)
            {
                var aliases = documentSaveIdentifier.Aliases;

                // Aliases are loaded only when the identifier has none and are stored back on it,
                // so a later call with the same identifier skips this lookup; a null settings
                // result leaves them null and skips the renaming.
                if (aliases == null)
                    aliases = documentSaveIdentifier.Aliases = (await m_schemaProvider.GetSettingsAsync(documentSaveIdentifier.ObjectCode, null, true, false, cancellationToken))?.ObjectAliases;

                if (aliases != null)
                {
                    foreach (var controlSchema in controlSchemas.Values)
                    {
                        // Schemas whose table order has no alias keep their existing table name.
                        var alias = aliases.GetAliasByOrder(controlSchema.TableOrder);
                        if (alias != null) controlSchema.TableName = alias.Name;
                    }
                }


                var controlCheck = ControlCheckUtils.ControlCheck(m_stringExpressionParser, controlSchemas, documentSaveIdentifier.DocumentEditOutcome);

                if (controlCheck != null && controlCheck.Count > 0)
                {
                    // Each failure becomes a two-item array of its key and its value, e.g. key K
                    // with value V gives [K, V].
                    var listControls = controlCheck.Keys.Select(key => new object[] { key, controlCheck[key] }).ToList(); 

                    return new HtmlResult { Result = 3, ControlResult = listControls };
                }
            }

            // Reached when there are no control schemas or the check returned null or an empty
            // result.
            var arguments = new CommandArguments(m_userSession.DataSource);

            return await m_saveDocumentProxy.ExecuteAsync(a => a.ControlDocumentAsync(arguments, documentSaveIdentifier, cancellationToken), cancellationToken);
        }

        public async Task<SaveResult> FinalizeSaving(DocumentSaveIdentifier documentSaveIdentifier, CancellationToken cancellationToken = default(CancellationToken))
        {
            var arguments = new CommandArguments(m_userSession.DataSource);

            return await m_saveDocumentProxy.ExecuteAsync(a => a.FinalizeSavingAsync(arguments, documentSaveIdentifier), cancellationToken);
        }
    }
}
