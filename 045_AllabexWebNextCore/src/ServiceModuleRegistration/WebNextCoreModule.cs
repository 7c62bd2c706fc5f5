using Autofac;
using Allabex.WebNext.Core.Cache;

namespace Allabex.WebNext.Core.ServiceModuleRegistration
{
  /// <summary>
  /// Serves the modules written on the web core (Allabex.Core.WebNext: their controllers on
  /// BaseController and BaseControllerDeps) from this host's sessions: the core's session
  /// accessor, storages and cache are the host's own, registered by <see cref="SessionStorageModule"/>
  /// and the host's services.
  /// </summary>
  public class WebNextCoreModule : Module
  {
    protected override void Load(ContainerBuilder builder)
    {
      builder.Register(c => (Allabex.Core.WebNext.Models.Core.IUserSessionAccessor)c.Resolve<IUserSessionAccessor>())
        .As<Allabex.Core.WebNext.Models.Core.IUserSessionAccessor>();
      builder.Register(c => new WebNextUserSessionStorage(c.Resolve<IUserSessionStorage>()))
        .As<Allabex.Core.WebNext.Models.Cache.IUserSessionStorage>().SingleInstance();
      builder.Register(c => (Allabex.Core.WebNext.Models.Cache.ISessionStorage)c.Resolve<ISessionStorage>())
        .As<Allabex.Core.WebNext.Models.Cache.ISessionStorage>();
      builder.Register(c => (Allabex.Core.WebNext.Models.Cache.ICacheStorage)c.Resolve<ICacheStorage>())
        .As<Allabex.Core.WebNext.Models.Cache.ICacheStorage>();

      builder.RegisterType<Allabex.Core.WebNext.Controllers.BaseControllerDeps>().InstancePerLifetimeScope();
      builder.RegisterGeneric(typeof(Allabex.Core.WebNext.Controllers.AdapterControllerDeps<>)).InstancePerLifetimeScope();
      builder.RegisterType<Allabex.Core.WebNext.Models.Error.WebErrorHelper>().SingleInstance();
    }
  }
}
