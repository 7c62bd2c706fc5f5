/*
 * Presents a notice list that opens the chosen report and handles printing. TryEditRecord turns
 * either the selected row or a not-yet-saved record (negative link) into a ReportIdentifier, then
 * opens the saved form in an MDI frame through SavedFormTasks. The PRINT_OPTIONS relation is
 * handled in two steps. GetSelectablePresenterKey opens a PrintOptionsPresenter in a window, and
 * OnValuesSelected turns that dialog's result into print arguments for OnPrintReport. Other
 * relations use the base key, and every selection is then passed on to View.Select.
 */
using System;
using System.Data;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Monads;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.RPN;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Options;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Options;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.RPN;
using Allabex.Svod.DomainModels.Tasks;

namespace Allabex.Svod.DomainPresenters.Presenters.RPN
{
    public class NoticeListPresenter : BaseDictionaryPresenterTemplate<INoticeListView, NoticeListModel>
    {
        public override void TryEditRecord(EditBaseDictionaryEntityArgs args)
        {
            ReportIdentifier reportIdentifier = new ReportIdentifier();

            // A negative link is filled from the model's first detail row and primary form
            // description instead of the list data. The negative value is used as both the
            // saved-form link and the task link.
            if (args.Link < 0)
            {
                // Requires Details to hold at least one row; an empty table makes Rows[0] throw.
                DataRow primaryRow = SimpleModel.Details.Rows[0];

                reportIdentifier.SavedFormLink = args.Link;
                reportIdentifier.TaskLink = args.Link;
                reportIdentifier.FormLink = SimpleModel.PrimaryFormDescription.GetIntValue("LINK_FORM");
                reportIdentifier.CopyLink = null;
                // The period is built from the current day of the year and the current year.
                reportIdentifier.Period = new Period((byte)16, DateTime.Now.DayOfYear, DateTime.Now.Year);
                reportIdentifier.BudgetLink = primaryRow.FieldInt("LINK_BUDGET");
                reportIdentifier.OrganizationLink = primaryRow.FieldInt("LINK_ORGANIZATION");
            }
            else
            {
                // Finds the row whose close-code column equals the link. A close code "ID" with
                // link 12 gives the filter "ID = 12", and only the first match is used.
                var row = SimpleModel.Data.Select(string.Format("{0} = {1}", SimpleModel.CloseCode, args.Link)).FirstOrDefault();

                // When no row matches, a message is shown and the method returns before anything
                // is opened.
                if (row == null)
                {
                    ChooseBox.Show("Отчет не найден");
                    return;
                }

                // Only the saved-form and task links are set on this path; form, period, budget
                // and organization are not assigned here.
                reportIdentifier.SavedFormLink = row.FieldInt("LINK_SAVED_FORM");
                reportIdentifier.TaskLink = row.FieldInt("LINK_TASK");
            }

            // Both paths converge here, opening the identified saved form in a new MDI frame on
            // the presenter's data source.
            SavedFormTasks.OpenSavedFormInternal(DataSource, reportIdentifier
                , new FrameContext(FrameType.MDI_Frame), null);
        }

        #region Overrides of SimpleAndBindingPresenter<INoticeListView,NoticeListModel>

        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            var key = selectingViewArgs.RelationID;
            // The current selection is cast to a list of SavedFormOpenInfo, so the caller must
            // supply that type for this relation.
            if (key == "PRINT_OPTIONS")
                return new SelectablePresenterKey(typeof(PrintOptionsPresenter), selectingViewArgs.RelationID,
                    new PrintOptionsIdentifier((System.Collections.Generic.List<SavedFormOpenInfo>)selectingViewArgs.Current),
                    new Core.Views.Abstract.ViewContext.FrameContext(Core.Views.Abstract.Frame.FrameType.Window_Frame)
                    {
                        FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo { Text = "Настройки печати " }
                    });

            return base.GetSelectablePresenterKey(selectingViewArgs);
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            var key = modifyingContext.RelationID;
            if (key == "PRINT_OPTIONS")
            {
                var optionsDlg = (PrintOptionsPresenter)sender;


                // Expects at least one selected entry, whose first element is a string-keyed
                // SerializableDictionary holding a DataTable under "DATA".
                var options = ((DictionaryList)selectedValues)[0];
                var options2 = (SerializableDictionary<string>)options;

                var data = ((DataTable)options2["DATA"]);

                // The saved forms to print come from the dialog's own identifier, not from the
                // selected values.
                var items = optionsDlg.SimpleModel.Identifier.SavedForms.Select(sf => new SavedFormPrintInfo(sf)).ToList();

                Svod.Utils.Utils.PrintReportEventArgs printArgs = new Svod.Utils.Utils.PrintReportEventArgs
                {
                    PrintOptions = data,
                    SavedForms = items,
                    PrintMode = PrintMode.Default
                };

                // The whole options dictionary is passed along with the args, so OnPrintReport
                // receives more than the DATA table.
                OnPrintReport(printArgs, options2);
            }
            // Runs for every relation, including PRINT_OPTIONS after printing has been started.
            View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }
        #endregion
    }
}
