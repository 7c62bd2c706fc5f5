using System;
using System.Collections.Generic;
using Allabex.Core.DomainObjects.EOD.ExchangeAdapters;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.EOD
{
    /// <summary>
    /// View of the fin control import screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IFinControlImportView : IBaseSvodView
    {
        event ViewEventHandler<IFinControlImportView, ObjectGroupOperationEventArgs> GroupOperation;
        event ViewEventHandler<IFinControlImportView, ViewEventArgs> ImportFromFincontrol;

        List<string> FormCodes { get; }
        List<FinControlOrganizationDescription> Organizations { get; }
    }
}
