using System.Data;

namespace Allabex.Svod.Views.Events
{
    /// <summary>
    /// Data of the view's load additional data request.
    /// </summary>
    public class LoadAdditionalDataEventArgs : EventArgs
    {
        public string Code { get; set; }

        public DataSet Data { get; set; }
    }
}
