namespace Allabex.Smeta.DomainObjects.Adapters
{
   using Allabex.Core.DomainObjects.Abstract.Adapters;
   using Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

   /// <summary>
   /// Represents smeta document edit adapter.
   /// </summary>
   public class SmetaDocumentEditAdapter : SmetaDocumentEditAdapter<SmetaDocumentEditIdentifier>
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="SmetaDocumentEditAdapter"/> class.
      /// </summary>
      /// <param name="context"> An instance of <see cref="IAdapterContext"/> object. </param>
      /// <param name="settingsAdapter"> An instnce of <see cref="SettingsAdapter"/> object </param>
      /// <param name="htmlReportAdapter"> An instnce of <see cref="HtmlReportAdapter"/> object </param>
      /// <param name="registrationAdapter"> An instnce of <see cref="RegistrationAdapter"/> object </param>
      /// <param name="documentSettingsAdapter"> An instnce of <see cref="DocumentSettingsAdapter"/> object</param>
      /// <param name="objectsAdapter"> An instnce of <see cref="ObjectsAdapter"/> object </param>
      public SmetaDocumentEditAdapter(
          IAdapterContext context,
          Core.DomainObjects.Adapters.SettingsAdapter settingsAdapter,
          Core.DomainObjects.Adapters.HtmlReportAdapter htmlReportAdapter,
          Core.DomainObjects.Adapters.RegistrationAdapter registrationAdapter,
          Core.DomainObjects.Adapters.DocumentSettingsAdapter documentSettingsAdapter,
          Core.DomainObjects.Adapters.ObjectsAdapter objectsAdapter)
          : base(context, settingsAdapter, htmlReportAdapter, registrationAdapter, documentSettingsAdapter, objectsAdapter)
      {
      }
   }
}
