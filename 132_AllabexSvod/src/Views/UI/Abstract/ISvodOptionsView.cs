using Allabex.Core.Views.Events;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// The settings screen: it asks for its groups of settings (user, visual, mail, event journal ...)
    /// with an operation each and shows them when they are loaded.
    /// </summary>
    public interface ISvodOptionsView : IBaseSvodView
    {
        event ViewEventHandler<ISvodOptionsView, ObjectGroupOperationEventArgs> BackgroundOperation;

        /// <summary>The operation <paramref name="args"/> asked for is done.</summary>
        void AfterBackgroundOperation(ObjectGroupOperationEventArgs args);
    }
}
