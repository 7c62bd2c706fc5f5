using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// View of the calculate rule group screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ICalculateRuleGroupView : IBaseDictionaryView
    {
        void AfterBackgroundOperation(ObjectGroupOperationEventArgs newObjectGroupOperationEventArgs);
        void SaveScript(string script);
    }
}
