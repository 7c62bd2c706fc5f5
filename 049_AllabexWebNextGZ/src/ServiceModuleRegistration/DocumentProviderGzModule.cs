/*
 * Registers the GZ document and save providers under the name "gz". It also adds factories that
 * choose a provider by name. A factory call with a name that has no registration falls back to the
 * provider named "core".
 */
using Autofac;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.SaveProviders;
using Allabex.WebNext.GZ.Models.Provider;
using System;

namespace Allabex.WebNext.GZ.ServiceModuleRegistration
{
    public class DocumentProviderGzModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<DocumentProviderGz>()
                .Named<IDocumentProvider>("gz");

            // The factory maps "gz" to DocumentProviderGz; any name with no registration, e.g.
            // "abc", gets the "core" provider.
            builder.Register<Func<string, IDocumentProvider>>(c =>
            {
                // The context passed to this lambda is temporary, so a lasting IComponentContext
                // is resolved and captured for later factory calls.
                var context = c.Resolve<IComponentContext>();
                return s =>
                {
                    if (!context.TryResolveNamed(s, out IDocumentProvider documentProvider))
                    {
                        // If nothing is registered under "core" either, ResolveNamed throws, so a
                        // bad name only works when a "core" provider exists.
                        documentProvider = context.ResolveNamed<IDocumentProvider>("core");
                    }
                    return documentProvider;
                };
            });

            builder.RegisterType<SaveDocumentProviderGz>()
                .Named<ISaveDocumentProvider>("gz");

            builder.Register<Func<string, ISaveDocumentProvider>>(c =>
            {
                var context = c.Resolve<IComponentContext>();
                return s =>
                {
                    // Save providers use the same lookup-then-"core" fallback as document
                    // providers.
                    if (!context.TryResolveNamed(s, out ISaveDocumentProvider documentProvider))
                    {
                        documentProvider = context.ResolveNamed<ISaveDocumentProvider>("core");
                    }
                    return documentProvider;
                };
            });
        }
    }
}
