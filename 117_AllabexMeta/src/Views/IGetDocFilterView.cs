using Allabex.Core.Views.Events;
using Allabex.Meta.Views.Events;

namespace Allabex.Meta.Views
{
    /// <summary>
    /// The document search filter: a grid of conditions (field, operation, value) filled by the user;
    /// date and time values are asked for through <see cref="ChangeDate"/>.
    /// </summary>
    public interface IGetDocFilterView : IBaseDocumentEditView
    {
        event ViewEventHandler<IGetDocFilterView, ChangeDateGetDocFilterEventArgs> ChangeDate;

        string GetObjectCode();

        void ResetFilter();

        void BeginSearch();

        void SetDateValue(string[] data, int rowIndex, bool insertToGrid);
    }
}
