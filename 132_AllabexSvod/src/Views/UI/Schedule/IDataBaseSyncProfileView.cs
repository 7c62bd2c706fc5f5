using System;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Schedule
{
    /// <summary>
    /// View of the data base sync profile screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDataBaseSyncProfileView : IBaseSvodView, Allabex.Svod.Views.UI.Abstract.IActivateSaveButton
    {
        event ViewEventHandler<IDataBaseSyncProfileView, EditBaseDictionaryEntityArgs> LoadBudgetTree;
        event ViewEventHandler<IDataBaseSyncProfileView, EventArgs> LoadUnidict;

        void AfterLoadBudgetTree(EditBaseDictionaryEntityArgs args);
        void AfterLoadUniDict();
    }
}
