/*
 * Declares a dictionary adapter for ListInstallPOIdentifier that produces DocumentListOutcome. It
 * adds no members, so its loading behaviour comes from DictionaryAdapter, and the constructor only
 * forwards its dependencies to the base.
 */
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Smeta.DomainObjects.Adapters;

public class ListInstallPOAdapter : DictionaryAdapter<ListInstallPOIdentifier, DocumentListOutcome>
{
	public ListInstallPOAdapter(IAdapterContext context, SettingsAdapter settingsAdapter, HtmlReportAdapter htmlReportAdapter, DataBaseServiceAdapter dataBaseServiceAdapter, ObjectsAdapter objectsAdapter)
		: base(context, settingsAdapter, htmlReportAdapter, dataBaseServiceAdapter, objectsAdapter)
	{
	}
}
