using System.Threading;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.Views.UI.Dictionary.Abstract
{
    /// <summary>
    /// View of the base dictionary screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IBaseDictionaryView : IListWithLocalDbView, IBaseDictionaryView2, IBaseSvodView
    {
        System.Threading.Tasks.Task AfterBackgroundOperationAsync(ObjectGroupOperationEventArgs args, CancellationToken token);
    }
}
