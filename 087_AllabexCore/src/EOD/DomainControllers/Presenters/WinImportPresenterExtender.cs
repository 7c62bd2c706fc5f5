namespace Allabex.Core.EOD.DomainControllers.Presenters
{
    /// <summary>
    /// The desktop's extender of the EOD import presenters, registered with
    /// PresenterProvider.RegisterImportPresenterExtender.
    /// </summary>
    public class WinImportPresenterExtender
    {
    }
}
