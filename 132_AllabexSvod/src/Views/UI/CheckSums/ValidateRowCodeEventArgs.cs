namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// Data of the view's validate row code request.
    /// </summary>
    public class ValidateRowCodeEventArgs : EventArgs
    {
        public int DictionLink { get; set; }

        public string Code { get; set; }

        public object TermControl { get; set; }
    }
}
