/*
 * Declares what a uni dict item screen raises and what can be called back on it. The screen raises
 * the events. The Before and After methods are then called on it. Most of these are named after
 * one of the events, for example LoadUniDictPoint and AfterLoadUniDictPoint. Some events have no
 * such method, for example Export and SyncUniDict.
 */
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary
{
    /// <summary>
    /// View of the uni dict item 2 screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUniDictItemView2 : IBaseSvodView, IShowProtocol
    {
        event ViewEventHandler<IUniDictItemView2, ChangeDictionCodeItemEventArgs> ChangeDictionCodeItem;
        /// <summary>
        /// This event and the others typed with plain ViewEventArgs have no request-specific
        /// arguments class, unlike events such as ChangeDictionCodeItem.
        /// </summary>
        event ViewEventHandler<IUniDictItemView2, ViewEventArgs> ClearServerCache;
        event ViewEventHandler<IUniDictItemView2, CloneDictionHierarchyEventArgs> CloneDictionRowHierarchy;
        event ViewEventHandler<IUniDictItemView2, UniDictExportEventArgs> Export;
        event ViewEventHandler<IUniDictItemView2, UniDictOperationEventArgs> GroupOperation;
        event ViewEventHandler<IUniDictItemView2, LoadUniDictExcelDataEventArgs> LoadExcelData;
        event ViewEventHandler<IUniDictItemView2, LoadUniDictPointEventArgs> LoadUniDictPoint;
        event ViewEventHandler<IUniDictItemView2, ViewEventArgs> LoadUniDictRights;
        event ViewEventHandler<IUniDictItemView2, LoadUniDictHierarchyEventArgs> LoadUniDictRowsHierarchy;
        event ViewEventHandler<IUniDictItemView2, ViewEventArgs> LoadUniDictRowsHierarchyList;
        event ViewEventHandler<IUniDictItemView2, OpenUniDictDictionaryEventArgs> OpenUniDict;
        event ViewEventHandler<IUniDictItemView2, ViewEventArgs> PrepareUniDict;
        event ViewEventHandler<IUniDictItemView2, ViewEventArgs> RebuildHierarchy;
        event ViewEventHandler<IUniDictItemView2, ViewEventArgs> SyncUniDict;
        event ViewEventHandler<IUniDictItemView2, ViewEventArgs> ValidateDictionary;

        bool IsBudgetTreeVisible { get; }

        void AfterCompositeCodeChange();
        void AfterGroupOperation(string operationCode);
        void AfterLoadExcelData();
        void AfterLoadUniDictPoint();
        void AfterLoadUniDictRights();
        void AfterLoadUniDictRowsHierarchy(int historyLink, DateTime date, bool value);
        void AfterLoadUniDictRowsHierarchyList();
        void AfterPrepareUniDict();
        /// <summary>
        /// Takes the same operation code as AfterGroupOperation, so a Before call and an After call
        /// can be matched by that code.
        /// </summary>
        void BeforeGroupOperation(string operationCode);
    }
}
