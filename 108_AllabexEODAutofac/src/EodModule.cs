using Allabex.Archiver.Engines.SharpZipLib;
using Allabex.Core;
using Allabex.EOD.Core.Models.Files;
using Autofac;

namespace Allabex.EOD.Autofac;

/// <summary>
/// Registrations of the electronic-document core: its document files, made new on each resolve,
/// and the archiver the exchange packs its files with.
/// </summary>
public class EodModule : Module
{
    private readonly IAppEnvironment m_appEnvironment;

    public EodModule()
    {
    }

    public EodModule(IAppEnvironment appEnvironment)
    {
        m_appEnvironment = appEnvironment;
    }

    protected override void Load(ContainerBuilder builder)
    {
        if (m_appEnvironment != null)
            builder.RegisterInstance(m_appEnvironment).As<IAppEnvironment>().IfNotRegistered(typeof(IAppEnvironment));

        builder.RegisterType<EodFileXml>().AsSelf();
        builder.RegisterType<SharpZipLibArchiver>().AsSelf().SingleInstance().IfNotRegistered(typeof(SharpZipLibArchiver));
    }
}
