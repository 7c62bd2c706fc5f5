namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// Data of the view's options save xml request.
    /// </summary>
    public class OptionsSaveXmlEventArgs : EventArgs
    {
        public object Opt { get; set; }
    }
}
