using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary.Abstract
{
    /// <summary>
    /// View of the base dictionary view inheritable screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IBaseDictionaryViewInheritable : IView
    {
        object GridSettings { get; }

        void AfterBackgroundOperation(ObjectGroupOperationEventArgs args);
        void BindData();
        /// <summary>The values of the column <paramref name="parameter"/> in the checked rows.</summary>
        System.Collections.Generic.List<object> GetValuesFromCheckedRows(object parameter);

        void PaintGrid();
        void UnBindData();
        void UpdateGridStatusBar();
    }
}
