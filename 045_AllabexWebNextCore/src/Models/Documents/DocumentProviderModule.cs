using System;
using Allabex.Core.DomainModels.Documents;
using Allabex.Core.DomainObjects.Adapters;
using Autofac;

namespace Allabex.WebNext.Core.Models.Documents;

/// <summary>
/// The providers of documents of the web core: the loader of document lists (into the list
/// caches) and the adapters of the objects' lists, settings, records, forms, dictionaries,
/// service operations and users; the document provider of the core source (<see cref="DocumentProviderCore"/>), which
/// the factory gives for a source with none of its own, and its save provider (<see cref="SaveProviders.SaveDocumentProviderCore"/>).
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
        builder.RegisterType<UsersTreeAdapter>();
        builder.RegisterType<SaveDocumentAdapter>();

        builder.RegisterType<DocumentProviderCore>().Named<IDocumentProvider>("core");
        builder.Register<Func<string, IDocumentProvider>>(c =>
        {
            var context = c.Resolve<IComponentContext>();
            return source => !string.IsNullOrEmpty(source) && context.TryResolveNamed<IDocumentProvider>(source, out var provider)
                ? provider
                : context.ResolveNamed<IDocumentProvider>("core");
        });

        // The saving of the core source's documents, their forms' control rules checked in the rules' condition language.
        builder.RegisterType<Allabex.Core.DomainModels.Utils.LogicalAnalyzer>().As<Allabex.Core.DomainModels.ExpressionParser.Interfaces.IStringExpressionParser>();
        builder.RegisterType<SaveProviders.SaveDocumentProviderCore>().Named<SaveProviders.ISaveDocumentProvider>("core");
    }
}
