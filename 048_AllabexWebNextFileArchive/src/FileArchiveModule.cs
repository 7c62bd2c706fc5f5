using Autofac;
using Allabex.FileArchive.DomainModels;
using Allabex.FileArchive.DomainObjects.Adapters;
using Allabex.WebNext.FileArchive.Services;

namespace Allabex.WebNext.FileArchive
{
    /// <summary>
    /// Регистрации модуля архива файлов: модель связей карточек с ее адаптером и сервис подготовки
    /// карточек, по экземпляру на область (запрос).
    /// </summary>
    public class FileArchiveModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<EcardRelationAdapter>().AsSelf().InstancePerLifetimeScope();
            builder.RegisterType<FileArchiveModel>().AsSelf().InstancePerLifetimeScope();
            builder.RegisterType<FilearchiveToolbarModel>().AsSelf().InstancePerLifetimeScope();
            builder.RegisterType<VoucherService>().As<IVoucherService>().InstancePerLifetimeScope();
        }
    }
}
