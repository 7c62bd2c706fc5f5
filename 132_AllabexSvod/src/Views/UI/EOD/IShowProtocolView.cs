using System;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.EOD
{
    /// <summary>
    /// View of the show protocol screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IShowProtocolView : IView
    {
        event ViewEventHandler<IShowProtocolView, EventArgs> CloseViewUI;
    }
}
