namespace Allabex.Svod.Views.UI.Dictionary.RRO
{
    /// <summary>
    /// Data of the view's execute query request.
    /// </summary>
    public class ExecuteQueryEventArgs : EventArgs
    {
        public string Message { get; set; }

        public string Script { get; set; }

        public bool NeedReload { get; set; }
    }
}
