using System.Data;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD.Import;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// View of the base do import screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IBaseDoImportView : IView
    {
        event ViewEventHandler<IBaseDoImportView, SavedFormImportFilePathArguments> AnalyzeFiles;
        event ViewEventHandler<IBaseDoImportView, SavedFormsPrepareImportEventArgs> PrepareImport;
        event ViewEventHandler<IBaseDoImportView, SavedFormsStartImportEventArgs> StartImport;

        void ShowAnalyzeResult(DataSet value);
    }
}
