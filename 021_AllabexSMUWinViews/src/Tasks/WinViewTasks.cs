/*
 * Macro tasks, registered under TaskAttribute names, that act on controls of the document's
 * Windows view: a tab control, a masked text box, grid toolbars, an attachment table and an e-mail
 * field. Each task receives the running MacroSequence and reaches the view through its
 * DocumentOutcomeInfo. The tasks not marked DumbMacro end their step with
 * macro.InvokeStepComplete. EnableGridToolbar calls it in a finally block, so the step is
 * completed even after an exception.
 */
using Allabex.Meta.DomainObjects.Adapters;

namespace Allabex.SMU.WinViews.Tasks
{
    using System;
    using System.Linq;
    using Core.DomainControllers.Macro;
    using Core.Tasks;
    using Core.Utils;
    using Core.Views.Objects;
    using Infragistics.Win.UltraWinGrid;
    using Meta.DomainObjects;
    using Meta.Views;
    using Meta.Views.Controls;
    using Meta.Views.Objects;
    using Meta.WinViews.KSControls;
    using Meta.WinViews.UI;
    using SMU.Utils.Extensions;
    using SMU.Views.Extensions;
    using SMU.WinViews.Extensions;
    using SMU.WinViews.Filters.DrawFilters;
    using SMU.WinViews.Utils;

    public static partial class WinViewTasks
    {
        /// <summary>
        /// SMU.SetActiveTab
        /// Проверяет, установлена ли активная вкладка. Если не установлена - вызывает метод установки активной вкладки,
        /// который устанавливает видимую и активную вкладку как активную вкладку содержащего их контрола.
        /// </summary>
        [TaskAttribute("SMU.SetActiveTab")]
        [DumbMacro]
        public static void SetActiveTab(MacroSequence macro)
        {
            // Takes the first KSTabControl among the edit view's controls and offers its current
            // active page as the tab to keep. If any null-conditional step yields null, the
            // private overload receives a null control and does nothing.
            var documentEditView = macro.DocumentOutcomeInfo.View<DocumentEditView>();
            var controls = documentEditView?.GetKSLinearControlsCollection();
            var tabControl = controls?.FindKSControls(control => control is KSTabControl)
                .Cast<KSTabControl>().FirstOrDefault();
            var ultraTabControl = tabControl;
            SetActiveTab(ultraTabControl, ultraTabControl?.ActiveTab?.TabPage);
        }

        /// <summary>
        /// Keeps the given page when it is both visible and enabled; otherwise it falls back to
        /// another tab. ActiveTab and SelectedTab are always set to the same tab.
        /// </summary>
        private static void SetActiveTab(
          Infragistics.Win.UltraWinTabControl.UltraTabControl tabControl,
          Infragistics.Win.UltraWinTabControl.UltraTabPageControl toSetActiveTabPageControl)
        {
            if (tabControl == null)
            {
                return;
            }
            if (toSetActiveTabPageControl != null && toSetActiveTabPageControl.Visible && toSetActiveTabPageControl.Enabled)
            {
                tabControl.ActiveTab = toSetActiveTabPageControl.Tab;
                tabControl.SelectedTab = toSetActiveTabPageControl.Tab;
            }
            else
            {
                // Picks the lowest-index tab that is enabled and visible. For example, with tab 0
                // disabled, tab 1 hidden and tab 2 usable, tab 2 is chosen. If no tab is usable,
                // both properties become null.
                var firstTab =
                  tabControl.Tabs.Cast<Infragistics.Win.UltraWinTabControl.UltraTab>()
                    .OrderBy(tab => tab.Index)
                    .FirstOrDefault(tab => tab.Enabled && tab.Visible);
                tabControl.ActiveTab = firstTab;
                tabControl.SelectedTab = firstTab;
            }
        }

        /// <summary>
        /// SMU.SetMask
        /// Устанавливает маску KSTextBox2 контрола документа.
        /// Маска должна быть описана в View документа.
        /// Обязательные аргументы:
        /// X_CCONTROLCODE - Алиас контрола, которому необходимо установить маску
        /// X_CMASK - Маска
        /// </summary>
        [TaskAttribute("SMU.SetMask", "MSU.SetMask")]
        [DumbMacro]
        public static void SMU_SET_MASK(MacroSequence macro)
        {
            string controlCode = macro.TryGetStringArgument("X_CCONTROLCODE");
            string mask = macro.TryGetStringArgument("X_CMASK");
            var outcome = macro.DocumentOutcomeInfo as BaseViewableOutcomeInfo;
            // Returns when the outcome is not viewable or the code is the empty string. The mask
            // is passed to SetInputMask as read, without being checked.
            if (outcome == null || controlCode == string.Empty)
            {
                return;
            }
            var view = outcome.View as IDocumentEditView;
            if (view == null)
            {
                return;
            }
            // Only a control that implements IKSControl gets a mask; any other control is ignored.
            var control = view.GetControlByCode(controlCode) as IKSControl;
            if (control != null)
            {
                SetInputMask(view, control, mask);
            }
        }

        /// <summary>
        /// Отображает/прячет панель инструментов Грида
        /// </summary>
        /// <remarks>
        /// X_GRIDCODE = ALIAS грида
        /// X_TOOLS = "do_PrintData, do_ExportExcel, do_Refresh, do_Filter, do_History" - Может быть любое
        /// X_ENABLEVALUE = True / False- доступность
        /// X_MODE = 1,2 - Отображает или скрывает (Если X_ENABLEVALUE = False - иначе неверно работает)
        /// </remarks>
        [TaskAttribute("SMU.EnableGridToolbar")]
        public static void EnableGridToolbar(MacroSequence macro)
        {
            try
            {
                var attributeCode = macro.TryGetArgument("X_GRIDCODE").ToString();
                var tools = macro.TryGetArgument("X_TOOLS");
                // X_ENABLEVALUE and X_MODE are converted with To<>. Mode 1 also changes
                // visibility, while any other mode changes only whether tools are enabled.
                var enableValue = macro.TryGetArgument("X_ENABLEVALUE").To<bool>();
                var mode = macro.TryGetArgument("X_MODE").To<int>();
                var gridControl = macro.DocumentOutcomeInfo.View<DocumentEditView>()?.GetControlByCode(attributeCode) as KSGrid2;
                if (gridControl == null)
                {
                    return;
                }
                var grid = gridControl;
                // With an X_TOOLS list, only the named tools are touched. Without one, every tool
                // is enabled or disabled at once.
                if (!tools.IsNullOrDBNullOrEmpty())
                {
                    var arr = tools.ToString().Split(
                        new[]
                        {
                                ","
                        }, StringSplitOptions.RemoveEmptyEntries);
                    for (var i = 0; i < arr.Length; i++)
                    {
                        // Tool keys are stored with the grid alias as a prefix, e.g. "Grid1" with
                        // "do_Refresh" gives "Grid1_do_Refresh". Spaces after commas are trimmed, so
                        // " do_Refresh" also becomes "Grid1_do_Refresh".
                        arr[i] = $"{attributeCode}_{arr[i].Trim()}";
                    }
                    UltraToolbarsManagerUtils.EnableTool(grid.ToolbarsManager, enableValue, arr);
                    if (mode == 1)
                    {
                        // VisibleTool receives the same X_ENABLEVALUE flag as EnableTool, so mode
                        // 1 sets visibility and enabled state from one value.
                        UltraToolbarsManagerUtils.VisibleTool(grid.ToolbarsManager, enableValue, arr);
                    }
                    return;
                }
                UltraToolbarsManagerUtils.EnableAllTool(grid.ToolbarsManager, enableValue, new string[] { "" });
                if (mode != 1)
                    return;

                // Here visibility is set per tool using its real key, without the alias prefix
                // added to X_TOOLS entries.
                foreach (var tool in grid.ToolbarsManager.Tools)
                {
                    UltraToolbarsManagerUtils.VisibleTool(grid.ToolbarsManager, enableValue, new[] { tool.Key });
                }
            }
            finally
            {
                macro.InvokeStepComplete();
            }
        }

        /// <summary>
        /// Выполняет добавления файла в документ
        /// </summary>
        [TaskAttribute("MSS.Email.AddFile")]
        public static void EmailAddFile(MacroSequence macro)
        {
            // Only a DocumentEditOutcomeInfo can take attachments; any other outcome completes the
            // step at once.
            var outcomeInfo = macro.DocumentOutcomeInfo as DocumentEditOutcomeInfo;
            if (outcomeInfo == null)
            {
                macro.InvokeStepComplete();
                return;
            }
            using (var openFileDialog = new System.Windows.Forms.OpenFileDialog
            {
                Filter = @"Все файлы (*.*)|*",
                FilterIndex = 1,
                RestoreDirectory = true,
                Multiselect = true
            })
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                foreach (var fileName in openFileDialog.FileNames)
                {
                    var fileInfo = new System.IO.FileInfo(fileName);
                    // The third table of the data set, taken by position, holds the attachments in
                    // FILE_NAME and FILE_DATA. A file whose bare name equals an existing FILE_NAME
                    // exactly is reported and skipped, and the loop moves on.
                    if ((from row in outcomeInfo.Outcome.Data.Tables[2].Rows.Cast<System.Data.DataRow>()
                         where row["FILE_NAME"] as string == fileInfo.Name
                         select row).Any())
                    {
                        ChooseBox.Show(
                            $"{fileInfo.Name} Файл с таким именем уже добавлен.",
                            "Внимание",
                            ChooseBoxButtons.Ok, ChooseIcons.Warning);
                        continue;
                    }
                    // Row count and total size are recomputed for each chosen file, so files added
                    // earlier in this loop count toward both limits.
                    var dataCount = outcomeInfo.Outcome.Data.Tables[2].Rows.Count;
                    long filesLengthSummary = 0;
                    foreach (System.Data.DataRow row in outcomeInfo.Outcome.Data.Tables[2].Rows)
                    {
                        filesLengthSummary += ((byte[])row["FILE_DATA"]).Length;
                    }
                    // The count is checked before adding, so with 10 rows present the warning is
                    // shown, the step completes and the remaining files are not added.
                    if (dataCount == 10)
                    {
                        ChooseBox.Show(
                            @"Размер вложения превышает допустимый предел в 10 файлов.",
                            "Внимание",
                            ChooseBoxButtons.Ok,
                            ChooseIcons.Warning);
                        macro.InvokeStepComplete();
                        return;
                    }
                    // The limit is 1024*1024*7 = 7,340,032 bytes, and the new file is measured by
                    // its length on disk. For example, 5,242,880 existing bytes plus a
                    // 3,145,728-byte file give 8,388,608, so this file and all later ones are
                    // dropped.
                    filesLengthSummary += fileInfo.Length;
                    if (filesLengthSummary > 1024 * 1024 * 7)
                    {
                        ChooseBox.Show(
                            @"Размер вложения превышает допустимый предел в 7 Мб.",
                            "Внимание",
                            ChooseBoxButtons.Ok,
                            ChooseIcons.Warning);
                        macro.InvokeStepComplete();
                        return;
                    }
                    var documentEditView = outcomeInfo.View as IDocumentEditView;
                    if (documentEditView == null)
                    {
                        return;
                    }
                    documentEditView.GetGridControl(outcomeInfo.Outcome.Data.Tables[2].TableName);
                    // Maps every table name in the data set to the row index the view reports for
                    // it. AddNewDocumentRow uses this map and the attachment table's name to
                    // create the row.
                    var dataRowIndexes =
                        outcomeInfo.Outcome.Data.Tables.Cast<System.Data.DataTable>()
                            .ToDictionary(
                                table => table.TableName,
                                table =>
                                ((IBaseDocumentEditView)outcomeInfo.View).GetDataRowIndex(table.TableName));

                    var newRow = outcomeInfo.AddNewDocumentRow(outcomeInfo.Outcome.Data.Tables[2].TableName, dataRowIndexes, true);

                    newRow["FILE_NAME"] = fileInfo.Name;
                    // The whole file is read into memory and stored in FILE_DATA.
                    newRow["FILE_DATA"] = System.IO.File.ReadAllBytes(fileName);
                }
            }
            // Called once after all chosen files are handled, including when the dialog is cancelled.
            macro.InvokeStepComplete();
        }

        /// <summary>
        /// Валидация Email адреса
        /// </summary>
        [TaskAttribute("MSS.CheckEmailAddress")]
        public static void CheckEmailAddress(DocumentEditOutcomeInfo outcomeInfo, MacroSequence macro)
        {
            // The first macro argument is cast to DictionaryArguments, which carries the control
            // code, text, schema and state used below.
            var arguments = (Meta.Views.Objects.DictionaryArguments)macro.Arguments.Values.ElementAt(0);
            var view = (DocumentEditView)outcomeInfo.View;
            if (view.GetControlByAlias(arguments.ControlCode) == null)
            {
                macro.InvokeStepComplete();
                return;
            }
            // An unknown alias or empty text ends the step without touching the control's status,
            // so a status set by an earlier check remains.
            if (string.IsNullOrEmpty(arguments.ControlText))
            {
                macro.InvokeStepComplete();
                return;
            }
            try
            {
                // The MailAddress constructor acts as the format check: it throws FormatException
                // for text it cannot parse, and only that outcome matters here.
                var emailAddress = new System.Net.Mail.MailAddress(arguments.ControlText);
            }
            catch (FormatException)
            {
                arguments.ControlStateInfo.Status = Meta.Views.Objects.ControlStatus.Error;
                view.SetControlStatus(arguments.ControlSchema, arguments.ControlStateInfo);
                macro.InvokeStepComplete();
                return;
            }
            // A parsed address sets the status back to Standard, clearing any Error left by an
            // earlier failed check.
            arguments.ControlStateInfo.Status = Meta.Views.Objects.ControlStatus.Standard;
            view.SetControlStatus(arguments.ControlSchema, arguments.ControlStateInfo);
            macro.InvokeStepComplete();
        }
    }
}
