using System;
using Autofac;

namespace Allabex.WebNext.Core.Models.Documents;

/// <summary>
/// Schema providers by source of documents: a source registers its <see cref="ISchemaProvider"/>
/// under its code, and the factory gives it, or the "core" one when the source has none. The core
/// source's own is <see cref="SchemaProviderService"/>, the client of the schema-description service.
/// </summary>
public class SchemaProviderModule : Module
{
    protected override void Load(ContainerBuilder builder)
    {
        builder.RegisterType<SchemaProviderService>().Named<ISchemaProvider>("core");
        // What it reads from the session's database itself: the main menu and the objects' access.
        builder.RegisterType<Allabex.Core.DomainObjects.Adapters.MainMenuAdapter>().PreserveExistingDefaults();
        builder.RegisterType<Allabex.Core.DomainObjects.Adapters.SettingsAdapter>().PreserveExistingDefaults();
        builder.Register<Func<string, ISchemaProvider>>(c =>
        {
            var context = c.Resolve<IComponentContext>();
            return source => !string.IsNullOrEmpty(source) && context.TryResolveNamed<ISchemaProvider>(source, out var provider)
                ? provider
                : context.ResolveNamed<ISchemaProvider>("core");
        });
    }
}
