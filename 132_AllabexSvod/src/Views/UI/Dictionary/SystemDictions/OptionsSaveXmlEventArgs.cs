namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// Data of the view's options save xml request.
    /// </summary>
    public class OptionsSaveXmlEventArgs : EventArgs
    {
        /// <summary>The options as XML text (as <c>OpenOptions</c> gave them and the user changed them).</summary>
        public string Opt { get; set; }
    }
}
