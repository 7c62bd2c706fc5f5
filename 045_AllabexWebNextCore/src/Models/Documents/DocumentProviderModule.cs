using Allabex.Core.DomainModels.Documents;
using Allabex.Core.DomainObjects.Adapters;
using Autofac;

namespace Allabex.WebNext.Core.Models.Documents;

/// <summary>
/// The providers of documents of the web core: the loader of document lists (into the list
/// caches) and the adapters of the objects' lists, settings, records, forms, dictionaries,
/// service operations and users.
/// </summary>
public class DocumentProviderModule : Module
{
    protected override void Load(ContainerBuilder builder)
    {
        builder.RegisterGeneric(typeof(DocListLoaderModel<,,>));

        builder.RegisterType<DocumentListAdapter>();
        builder.RegisterType<KsIdListAdapter>();
        builder.RegisterType<Allabex.Core.DomainObjects.Adapters.BPMS.BPMSDocumentListAdapter>();
        builder.RegisterType<DocumentSettingsAdapter>();
        builder.RegisterType<DocumentEditAdapter>();
        builder.RegisterType<BPMNAdapter>();
        builder.RegisterType<DocumentEditSchemaAdapter>();
        builder.RegisterType<DictionaryAdapter>();
        builder.RegisterType<ServiceModuleAdapter>();
        builder.RegisterType<UsersGroupsAdapter>();
        builder.RegisterType<UnloadDocStructureAdapter>();
    }
}
