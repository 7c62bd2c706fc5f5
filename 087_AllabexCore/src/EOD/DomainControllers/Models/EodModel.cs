namespace Allabex.Core.EOD.DomainControllers.Models
{
    /// <summary>
    /// The model of the electronic document (EOD) exchange; its assembly holds the exchange's
    /// presenters, models and brick presenters, which the modules register from it.
    /// </summary>
    public class EodModel
    {
    }
}
