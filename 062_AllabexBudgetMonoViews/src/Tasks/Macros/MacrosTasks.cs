/*
 * Registers budget macro tasks: each Task attribute gives the task name, plus the plugin names it
 * serves where ImplementedPlugins is set, and each method only forwards the MacroSequence to the
 * matching wrapper's Execute, so all argument handling lives in those wrappers. BR_ChangeTitle is
 * called on a new instance and the others statically, and InitStatusBarGrid comes from the
 * DomainControllers wrapper namespace instead of this one.
 */
using Allabex.Budget.MonoViews.Tasks.Macros.MacrosWrapperClasses;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.Tasks;

namespace Allabex.Budget.MonoViews.Tasks.Macros
{
    public static class MacrosTasks
    {
        #region Task extensions

        [Task("Budget.Document.UserPrompt", ImplementedPlugins = new[] { "UserPrompt" })]
        public static void UserPrompt(MacroSequence macro)
        {
            Macros.MacrosWrapperClasses.UserPrompt.Execute(macro);
        }

        [Task("Budget.Document.BR_ChangeTitle",
            ImplementedPlugins = new[] { "Allabex.Budget.Plugins.DocumentPlugins.BR_ChangeTitle", "BR_ChangeTitle" })]
        public static void BR_ChangeTitle(MacroSequence macro)
        {
            // A new wrapper instance is made on every call, so no instance state carries over
            // between runs.
            new Macros.MacrosWrapperClasses.BR_ChangeTitle().Execute(macro);
        }

        [Task("Budget.Dictionary.CheckAccountAndBIC",
            ImplementedPlugins = new[] { "CheckAccountAndBIC" })]
        public static void CheckAccountAndBIC(MacroSequence macro)
        {
            CheckAccountAndBic.Execute(macro);
        }

        [Task("Budget.Document.DictAccountValidDict",
            ImplementedPlugins = new[]
                {
                    "dict_account_valid_dict",
                    "Allabex.Budget.Plugins.DocumentPlugins.dict_account_valid_dict"
                })]
        public static void DictAccountValidDict(MacroSequence macro)
        {
            Macros.MacrosWrapperClasses.DictAccountValidDict.Execute(macro);
        }

        [Task("Budget.Document.IlRecipTypeChange",
            ImplementedPlugins = new[] { "il_recip_type_change" })]
        public static void IlRecipTypeChange(MacroSequence macro)
        {
            Macros.MacrosWrapperClasses.IlRecipTypeChange.Execute(macro);
        }

        [Task("Budget.Dictionary.SetAttr",
            ImplementedPlugins = new[] { "SetAttr" })]
        public static void SetAttr(MacroSequence macro)
        {
            Macros.MacrosWrapperClasses.SetAttr.Execute(macro);
        }

        [Task("InitStatusBarGrid", ImplementedPlugins = new[] { "Allabex.Budget.Plugins.DocumentPlugins.InitStatusBarGrid" })]
        public static void InitStatusBarGrid(MacroSequence macro)
        {
            DomainControllers.Tasks.Macros.MacrosWrapperClasses.InitStatusBarGrid.Execute(macro);
        }

        /// <summary>
        /// Unlike most tasks here, this one has no ImplementedPlugins entry.
        /// </summary>
        [Task("Budget.Document.SetEnableProperty")]
        public static void SetEnableProperty(MacroSequence macro)
        {
            Macros.MacrosWrapperClasses.SetEnableProperty.Execute(macro);
        }

        // для грида
        [Task("Budget.Document.SetEnableCellProperty", ImplementedPlugins = new[] { "SetEnableCellProperty" })]
        public static void SetEnableCellProperty(MacroSequence macro)
        {
            Macros.MacrosWrapperClasses.SetEnableCellProperty.Execute(macro);
        }

        // для грида
        [Task("RestrictExpandRow")]
        public static void RestrictExpandRow(MacroSequence macro)
        {
            Macros.MacrosWrapperClasses.RestrictExpandRow.Execute(macro);
        }

        #endregion
    }
}
