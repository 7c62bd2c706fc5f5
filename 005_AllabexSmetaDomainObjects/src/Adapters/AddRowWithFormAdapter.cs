/*
 * Binds the add-row-with-form identifier to the generic smeta document edit adapter. The
 * constructor only forwards the context and the five collaborating adapters to the base class, so
 * all behaviour comes from SmetaDocumentEditAdapter.
 */
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Smeta.DomainObjects.Adapters
{
    public class AddRowWithFormAdapter : SmetaDocumentEditAdapter<AddRowWithFormIdentifier>
    {

        public AddRowWithFormAdapter(IAdapterContext context, SettingsAdapter settingsAdapter, HtmlReportAdapter htmlReportAdapter, RegistrationAdapter registrationAdapter, DocumentSettingsAdapter documentSettingsAdapter, ObjectsAdapter objectsAdapter) : base(context, settingsAdapter, htmlReportAdapter, registrationAdapter, documentSettingsAdapter, objectsAdapter)
        {

        }
    }
}
