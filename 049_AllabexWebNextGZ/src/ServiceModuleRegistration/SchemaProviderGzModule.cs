/*
 * Registers SchemaProviderGz under the name "gz" and a factory that turns a name into a schema
 * provider.
 */
using Autofac;
using Allabex.WebNext.Core;
using Allabex.WebNext.GZ.Models.Provider;
using System;

namespace Allabex.WebNext.GZ.ServiceModuleRegistration
{
    public class SchemaProviderGzModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<SchemaProviderGz>().Named<ISchemaProvider>("gz");
            builder.Register<Func<string, ISchemaProvider>>(c =>
            {
                // Resolving IComponentContext yields a context the returned delegate can still use
                // after this registration callback ends.
                var context = c.Resolve<IComponentContext>();
                return s =>
                {
                    // Unknown names such as "xyz" fall back to the provider named "core", while
                    // "gz" yields SchemaProviderGz.
                    if (!context.TryResolveNamed<ISchemaProvider>(s, out var resolve))
                        resolve = context.ResolveNamed<ISchemaProvider>("core");
                    return resolve;
                };
            });
        }
    }
}
