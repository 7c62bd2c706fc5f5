using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// View of the check sums editor 2 screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ICheckSumsEditor2View : IView
    {
        void ErrorBox(string text, string text2, object value);
        void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext, DataSet dsFormInfo);
    }
}
