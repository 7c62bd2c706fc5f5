using System;
using System.Threading;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// View of the user contact form screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUserContactFormView : IView, ISelectedView
    {
        event AsyncViewEventHandler<IUserContactFormView, EventArgs> SubmitMailAsync;

        System.Threading.Tasks.Task AfterSubmitMailAsync(CancellationToken token);
    }
}
