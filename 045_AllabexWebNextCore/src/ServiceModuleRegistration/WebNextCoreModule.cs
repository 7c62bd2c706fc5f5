using Autofac;
using Allabex.WebNext.Core.Cache;

namespace Allabex.WebNext.Core.ServiceModuleRegistration
{
  /// <summary>
  /// Serves the modules written on the web core (Allabex.Core.WebNext: their controllers on
  /// BaseController and BaseControllerDeps) from this host's sessions: the core's session
  /// accessor, storages and cache are the host's own, registered by <see cref="SessionStorageModule"/>
  /// and the host's services. The adapters' context gets the data source of the request's session, and
  /// the attachments of the web core are the storage of its file loader.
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
      // The adapters work on the database of the request's session, as on the web core's host.
      builder.Register<Allabex.Core.DomainObjects.Abstract.Adapters.IAdapterContext>(c => new Allabex.Core.DomainObjects.Adapters.AdapterContext(
        c.Resolve<Allabex.Core.WebNext.Models.Core.IUserSessionAccessor>().UserSession?.DataSource, c.Resolve<Allabex.DbClient.DbAccessProvider>()));
      // The schema provider of the web core, as its host registers it: Func<string, ISchemaProvider> gives the
      // provider of the named source of documents (the settings and toolbars of its objects).
      builder.RegisterType<Allabex.Core.WebNext.Models.Providers.DocumentProviders.SchemaProvider>()
        .As<Allabex.Core.WebNext.Models.Providers.DocumentProviders.ISchemaProvider>();
      builder.RegisterType<Allabex.Core.DomainObjects.Adapters.ToolbarAdapter>().PreserveExistingDefaults();
      builder.RegisterType<Allabex.Core.WebNext.Models.Providers.ImageListProviders.ImagesListProvider>()
        .As<Allabex.Core.WebNext.Models.Providers.ImageListProviders.IImagesListProvider>().InstancePerLifetimeScope();
    }
  }
}
