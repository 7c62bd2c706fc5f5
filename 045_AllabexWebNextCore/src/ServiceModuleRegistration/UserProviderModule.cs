/*
 * Registers the core avatar provider both by name and as the default. It also adds a factory that
 * resolves a provider by name and falls back to the core one.
 */
using Autofac;
using Allabex.WebNext.Core.UserProviders;
using System;

namespace Allabex.WebNext.Core.ServiceModuleRegistration
{
  public class UserProviderModule : Module
  {
    protected override void Load(ContainerBuilder builder)
    {
      builder.RegisterType<UserAvatarProvider>()
       .Named<IUserAvatarProvider>("core")
       .As<IUserAvatarProvider>();

      builder.Register<Func<string, IUserAvatarProvider>>(c =>
      {
        var context = c.Resolve<IComponentContext>();
        return s =>
        {
          // An unknown name, for example "other", returns the provider named "core".
          if (!context.TryResolveNamed<IUserAvatarProvider>(s, out var migrator))
            migrator = context.ResolveNamed<IUserAvatarProvider>("core");
          return migrator;
        };
      });
    }
  }
}
