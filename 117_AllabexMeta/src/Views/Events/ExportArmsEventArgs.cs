namespace Allabex.Meta.Views.Events
{
    /// <summary>
    /// ARMs (their links) are to be exported to a file.
    /// </summary>
    public class ExportArmsEventArgs : ArmsEventArgs
    {
        public string FileName { get; set; }
    }
}
