using System;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// The settings page of a server job: the data base it runs on and its command.
    /// </summary>
    public interface IServerJobSettingsView : IBaseNestedView
    {
        event ViewEventHandler<IServerJobSettingsView, EventArgs> CommandCheck;
    }
}
