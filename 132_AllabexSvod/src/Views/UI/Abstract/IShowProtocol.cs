namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// A view that shows the protocol (html text) of an operation.
    /// </summary>
    public interface IShowProtocol
    {
        void ShowProtocol(string protocol);
    }
}
