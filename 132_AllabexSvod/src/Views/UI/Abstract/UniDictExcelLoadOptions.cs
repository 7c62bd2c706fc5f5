namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// How the rows of a universal dictionary are loaded from Excel, as the user set it: whether the protocol of the load is shown.
    /// </summary>
    public class UniDictExcelLoadOptions
    {
        public bool ShowProtocol { get; set; }
    }
}
