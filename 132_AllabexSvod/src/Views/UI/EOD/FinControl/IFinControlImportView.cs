using System;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.EOD.FinControl
{
    /// <summary>
    /// View of the fin control import screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IFinControlImportView : IBaseSvodView
    {
        event ViewEventHandler<IFinControlImportView, ObjectGroupOperationEventArgs> GroupOperation;
        event ViewEventHandler<IFinControlImportView, EventArgs> ImportFromFincontrol;

        object FormCodes { get; }
        object Organizations { get; }
    }
}
