/*
 * Loads a BPMN route's outcome through the adapter proxy for the session's data source. It then
 * runs a BPMNDataPreparer over that outcome and reports whether the route is a system route and
 * whether it opens read-only. The preparer's steps run in a fixed order: the outcome data set is
 * awaited first, then PrepareData, and only then is IsSystemRoute asked.
 */
using System;
using Allabex.Core.DomainObjects;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Core.BPMN
{
    public class BPMNLoader
    {
        private readonly IProxy<BPMNAdapter> m_bpmnProxy;
        private readonly ISchemaProvider m_schemaProvider;
        private readonly BPMNIdentifier m_bpmnIdentifier;
        private readonly UserSession m_userSession;

        public BPMNLoader(IProxy<BPMNAdapter> bpmnBpmnProxy, ISchemaProvider schemaProvider, UserSession userSession,
            BPMNIdentifier bpmnIdentifier)
        {
            m_bpmnProxy = bpmnBpmnProxy;
            m_schemaProvider = schemaProvider;
            m_bpmnIdentifier = bpmnIdentifier;
            m_userSession = userSession;
        }

        public async Task<BPMNLoaderLoadResult> Load(CancellationToken cancellationToken)
        {
            DocumentEditOutcome outcome = await m_bpmnProxy.ExecuteAsync(a =>
                    a.LoadOutcomeAsync(new CommandArguments(m_userSession.DataSource), m_bpmnIdentifier,
                        cancellationToken),
                cancellationToken);

            BPMNDataPreparer preparer = new BPMNDataPreparer(m_bpmnIdentifier, outcome, m_userSession);

            await preparer.PrepareOutcomeDataSet(m_schemaProvider, cancellationToken);
            preparer.PrepareData();

            bool isSystemRoute = preparer.IsSystemRoute();
            // Read-only when the route is a system route or AccessFlag is above 1. For example,
            // AccessFlag 2 is always read-only, while 0 or 1 on a non-system route stays editable.
            var isReadOnly = isSystemRoute || outcome.AccessFlag > 1;

            var result = new BPMNLoaderLoadResult()
            {
                IsSystemRoute = isSystemRoute,
                IsReadOnly = isReadOnly,
                Outcome = outcome
            };
            return result;
        }
    }
    
    /// <summary>
    /// A plain result holder. Outcome is the same object the preparer worked on, so whatever the
    /// preparer changed in it is carried along.
    /// </summary>
    public class BPMNLoaderLoadResult
    {
        public bool IsSystemRoute;
        public bool IsReadOnly;
        public DocumentEditOutcome Outcome;
    }
}
