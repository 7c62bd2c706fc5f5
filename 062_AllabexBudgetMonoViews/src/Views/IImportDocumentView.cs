using Allabex.Core.Views.UI;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// Import of electronic documents as the import's settings (ImportDocumentModel) give it.
    /// </summary>
    public interface IImportDocumentView : IImportView
    {
    }
}
