using Allabex.Core.DomainModels.Abstract;


namespace Allabex.Svod.DomainPresenters.Presenters
{
    /// <summary>
    /// Конвертация данных в ГБУЗ Реестр документов 
    /// </summary>
    [KnownEntityID("MQ")]
    public class MQPresenter : BaseSvodSimplePresenter<Views.UI.IMQView, DomainModels.MQModel>
    {
    }
}
