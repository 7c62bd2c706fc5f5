using System.Collections.Generic;

namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// Data of the view's delete schema request.
    /// </summary>
    public class DeleteSchemaEventArgs : EventArgs
    {
        public List<int> SchemaLinks { get; set; }
    }
}
