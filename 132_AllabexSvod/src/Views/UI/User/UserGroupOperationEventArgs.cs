using System.Data;

namespace Allabex.Svod.Views.UI.User
{
    /// <summary>
    /// Data of the view's user group operation request.
    /// </summary>
    public class UserGroupOperationEventArgs : EventArgs
    {
        public string OperationCode { get; set; }

        public List<string> Columns { get; set; }

        public object Value { get; set; }

        public IEnumerable<DataTable> Tables { get; set; }
    }
}
