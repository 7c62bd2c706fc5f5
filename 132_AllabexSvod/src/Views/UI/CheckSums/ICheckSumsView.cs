/*
 * Declares the contract of the check sum rules screen. It raises events to edit, copy, include,
 * exclude, export and transfer rules and groups, and to run group operations. The presenter calls
 * back after a group operation, and it reads or restores the active rows of the grids.
 */
using Allabex.Core.Collections;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// View of the check sums screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ICheckSumsView : IBaseSvodView
    {
        event ViewEventHandler<ICheckSumsView, CopyCheckSumRuleEventArgs> CopyCheckSumRule;
        /// <summary>
        /// CopyKSGroup and ModifyKSGroup share ModifyKSGroupEventArgs; its CopyRules flag and
        /// ToDataRow give the handler the group values as a row.
        /// </summary>
        event ViewEventHandler<ICheckSumsView, ModifyKSGroupEventArgs> CopyKSGroup;
        event ViewEventHandler<ICheckSumsView, CreateCheckSumRuleEventArgs> CreateCheckSumRule;
        event ViewEventHandler<ICheckSumsView, DeleteKSGroupEventArgs> DeleteKSGroup;
        event ViewEventHandler<ICheckSumsView, EditCheckSumRuleEventArgs> EditCheckSumRule;
        event ViewEventHandler<ICheckSumsView, ExcludeRulesFromGroupEventArgs> ExcludeRulesFromGroup;
        event ViewEventHandler<ICheckSumsView, ExportCheckSumRulesEventArgs> ExportRules;
        event ViewEventHandler<ICheckSumsView, GroupOperationArgs> GroupOperation;
        event ViewEventHandler<ICheckSumsView, IncludeRulesInGroupEventArgs> IncludeRulesInGroup;
        event ViewEventHandler<ICheckSumsView, ModifyKSGroupEventArgs> ModifyKSGroup;
        /// <summary>
        /// The Excel edit events, replace and transfer all use TransferCheckSumsRulesEventArgs.
        /// That carries a group link, an array of rule links and the IsSystem and IsCopy flags.
        /// </summary>
        event ViewEventHandler<ICheckSumsView, TransferCheckSumsRulesEventArgs> OnExcelEdit;
        event ViewEventHandler<ICheckSumsView, TransferCheckSumsRulesEventArgs> OnExcelEditR;
        event ViewEventHandler<ICheckSumsView, IncludeRulesInGroupEventArgs> OnGroupSelected;
        event ViewEventHandler<ICheckSumsView, TransferCheckSumsRulesEventArgs> OnReplace;
        event ViewEventHandler<ICheckSumsView, TransferCheckSumsRulesEventArgs> TransferRules;

        void AfterGroupOperation(GroupOperationArgs args);
        /// <summary>
        /// The get and set methods pass the same string-to-int dictionary, so the presenter can
        /// read the active rows and hand them back later.
        /// </summary>
        SerializableDictionary<string, int> GetActiveGridRows();
        void SetActiveGridRows(SerializableDictionary<string, int> newSerializableDictionarystringint);
    }
}
