namespace Allabex.Svod.Views.UI.DataConvert
{
    /// <summary>
    /// Data of the view's open convert expert mode request.
    /// </summary>
    public class OpenConvertExpertModeEventArgs : EventArgs
    {
        public Allabex.Core.Views.ViewStates.IViewState ViewState { get; set; }
    }
}
