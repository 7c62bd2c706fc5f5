using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.DataConvert
{
    /// <summary>
    /// View of the svod data convert base screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISvodDataConvertBaseView : IView
    {
        /// <summary>The user asks to convert the data.</summary>
        event ViewEventHandler<ISvodDataConvertBaseView, ConvertEventArgs> ConvertData;

        /// <summary>The user asks to open the protocol of a conversion.</summary>
        event ViewEventHandler<ISvodDataConvertBaseView, OpenProtocolEventArgs> OpenProtocol;

        /// <summary>Stops the timer that shows the progress of a conversion.</summary>
        void DisposeTimer();
    }
}
