using System;
using System.Data;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// View of the organization screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IOrganizationView : IView, ISelectedView
    {
        event ViewEventHandler<IOrganizationView, ViewEventArgs> ApproveEditRequest;
        event ViewEventHandler<IOrganizationView, EventArgs> CheckEGRUL;
        event ViewEventHandler<IOrganizationView, ViewEventArgs> RejectEditRequest;

        void AfterCheckEGRUL(DataTable dt);
    }
}
