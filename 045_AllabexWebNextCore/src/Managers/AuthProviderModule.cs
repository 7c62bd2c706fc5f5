using System;
using Autofac;
using Allabex.WebNext.Core.Models.Login;

namespace Allabex.WebNext.Core.Managers;

/// <summary>
/// Sign-in managers by name: a project registers its own <see cref="ILoginManager"/> under its name,
/// and the factory gives it, or the core <see cref="LoginManager"/> when the name has none.
/// </summary>
public class AuthProviderModule : Module
{
    protected override void Load(ContainerBuilder builder)
    {
        builder.RegisterType<LoginManager>().Named<ILoginManager>("core").SingleInstance();

        builder.Register<Func<string, ILoginManager>>(c =>
        {
            var context = c.Resolve<IComponentContext>();
            return name => context.TryResolveNamed<ILoginManager>(name ?? "core", out var manager) ? manager : context.ResolveNamed<ILoginManager>("core");
        });
    }
}
