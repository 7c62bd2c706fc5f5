namespace Allabex.Smeta.DomainObjects.Adapters
{
   using Allabex.Core.DomainObjects;
   using Allabex.Core.DomainObjects.Abstract.Adapters;
   using Allabex.Core.DomainObjects.Adapters;
   using Allabex.Core.DomainObjects.Adapters.ListQueries;
   using Allabex.Core.DomainObjects.OutcomeIdentifiers;
   using Allabex.Smeta.DomainObjects.OutcomeIdentifiers;
   using Allabex.Smeta.Utils;

   /// <summary>
   /// Represents smeta document list adapter.
   /// </summary>
   public class SmetaDocumentListAdapter : DocumentListAdapter<SmetaDocumentListIdentifier, DocumentListOutcome>
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="SmetaDocumentListAdapter"/> class.
      /// </summary>
      /// <param name="context"> An instance of <see cref="IAdapterContext"/> object. </param>
      /// <param name="settingsAdapter"> An instnce of <see cref="SettingsAdapter"/> object. </param>
      /// <param name="htmlReportAdapter"> An instnce of <see cref="HtmlReportAdapter"/> object. </param>
      /// <param name="objectsAdapter"> An instnce of <see cref="ObjectsAdapter"/> object. </param>
      /// <param name="listQuery"> An instnce of <see cref="ListQuery"/> object. </param>
      public SmetaDocumentListAdapter(
          IAdapterContext context,
          SettingsAdapter settingsAdapter,
          Core.DomainObjects.Adapters.HtmlReportAdapter htmlReportAdapter,
          ObjectsAdapter objectsAdapter,
          ListQuery listQuery = null)
          : base(context, settingsAdapter, htmlReportAdapter, objectsAdapter, listQuery)
      {
      }
   }
}
