using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.WebNext.Models.Providers.DocumentProviders;
using Autofac;

namespace Allabex.Core.WebNext.AutofacModules;

/// <summary>
/// The document providers of the web core: the schema provider of each source of documents (resolved
/// as Func&lt;string, ISchemaProvider&gt; with the source's code) and the adapters of the objects'
/// settings, records, forms, lists, dictionaries, service operations and users.
/// </summary>
public class DocumentProviderModule : Module
{
    protected override void Load(ContainerBuilder builder)
    {
        builder.RegisterType<SchemaProvider>().As<ISchemaProvider>();

        builder.RegisterType<DocumentSettingsAdapter>();
        builder.RegisterType<DocumentEditAdapter>();
        builder.RegisterType<DocumentEditSchemaAdapter>();
        builder.RegisterType<SaveDocumentAdapter>();
        builder.RegisterType<DictionaryAdapter>();
        builder.RegisterType<DocumentListAdapter>();
        builder.RegisterType<ServiceModuleAdapter>();
        builder.RegisterType<UsersGroupsAdapter>();
        builder.RegisterType<CertificateAdapter>();
        builder.RegisterType<Allabex.Core.DomainModels.AdministrationCertificateModel>();
        // the HTML answers of the objects' procedures and the record-selection action of the documents
        builder.RegisterType<HtmlReportAdapter>();
        builder.RegisterType<Allabex.Core.DomainObjects.Adapters.MacroAdapters.BindDSAdapter>();
        builder.RegisterType<UserInfoAdapter>();
        // the storage paths of documents' attached files
        builder.RegisterType<ImagesListAdapter>();
        builder.RegisterType<ToolbarAdapter>();
    }
}
