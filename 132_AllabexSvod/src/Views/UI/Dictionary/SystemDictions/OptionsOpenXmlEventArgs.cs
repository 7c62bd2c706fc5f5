namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// Data of the view's options open xml request.
    /// </summary>
    public class OptionsOpenXmlEventArgs : EventArgs
    {
        public int Link { get; set; }
    }
}
