/*
 * Presenter for the list of selections: editing opens the selection editor, and group operations
 * either open a result window, create a new selection, build an export script in the background or
 * fall through to the base presenter. For "SELECT" and "OPEN_IN_EXCEL" it resolves a child result
 * presenter keyed by the selection link and reloads it if already open, otherwise opens it,
 * passing an Excel flag in the view state. On save, non-administrators who deleted another user's
 * selection get a warning and all pending changes are rolled back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Selection;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Selection;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Selection;
using Allabex.Svod.Views.ViewStates.Selection;
using SvodApplication = Allabex.Svod.Utils.SvodApplication;

namespace Allabex.Svod.DomainPresenters.Presenters.Selection
{
    public class SelectionListPresenter : BaseDictionaryPresenterTemplate<ISelectionListView, SelectionListModel>
    {
        public override void TryEditRecord(EditBaseDictionaryEntityArgs args)
        {
            // The editor receives the record link, the copy link and the model's IsrRpn value with
            // no initial view state.
            SelectionEditPresenter.OpenSelection(DataSource, args.Link, args.CopyLink, null, SimpleModel.IsrRpn);
        }

        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            switch (args.OperationCode)
            {
                case "SELECT":
                case "OPEN_IN_EXCEL":
                    {
                        // Only the first selected link is used; the caption name is looked up in
                        // the model data by LINK_SELECT and is empty when no row matches.
                        int link = args.ObjectLinks[0];
                        System.Data.DataRow[] rows = SimpleModel.Data.Select(string.Format("[{0}] = {1}", "LINK_SELECT", link));
                        string selname = rows.Length > 0 ? rows[0]["NAME"].ToString().Trim() : string.Empty;

                        string captionSuffix = selname;
                        // Both operation codes share this branch and differ only in this flag,
                        // which goes into the result view state.
                        bool openInExcel = string.Equals("OPEN_IN_EXCEL", args.OperationCode);

                        SelectionResultIdentifier identifier = new SelectionResultIdentifier() { SelectionLink = link };
                        SelectionResultPresenter presenter = this.ResolveSimplePresenter<SelectionResultPresenter>(identifier,
                            new FrameContext(Core.Views.Abstract.Frame.FrameType.Child)
                            {
                                FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo()
                                {
                                    Text = string.Format("Результат выборки {0}", captionSuffix),
                                }
                            });

                        // An already open result window for this link is reloaded instead of being
                        // opened a second time.
                        if (presenter.View.IsOpened)
                            presenter.BeginReload(new SelectionResultViewState() {OpenInExcel = openInExcel});
                        else
                            presenter.BeginOpen(new SelectionResultViewState() { OpenInExcel = openInExcel});
                    }
                    break;
                case "CREATE_SELECTION":
                    {
                        // Additional must be a string-keyed dictionary whose "LINKS" entry is a
                        // list of nullable ints holding the selection code first and the group
                        // link second.
                        List<int?> data = (List<int?>)((Dictionary<string, object>)args.Additional)["LINKS"];
                        var codeSelection = data[0];
                        int? groupLink = data[1];
                        var fakeLink = DictionaryHelper.GetIntValue(args.Additional, "FAKE_LINK");
                        // A zero or absent FAKE_LINK is replaced by a newly generated fake link,
                        // so the editor always opens with a nonzero record link.
                        if (fakeLink == 0)
                        {
                            fakeLink = SvodConstants.GetFakeLink();
                        }

                        SelectionEditPresenter.OpenSelection(DataSource, fakeLink, codeSelection, new BaseSelectViewState(){GroupLink = groupLink}, SimpleModel.IsrRpn);
                    }
                    break;
                case "EXPORT_SELECTION":
                    {
                        // script is captured by both lambdas: the background command writes it and
                        // the completion handler reads it.
                        string script = null;
                        List<int> links = args.ObjectLinks;

                        BackgroundCommand bgCommand = (IBackgroundHandler bghNotifier, out object result, object[] hlp) =>
                        {
                            result = null;

                            // The export script is built from every selected link using a load
                            // context over the presenter's DataSource.
                            script = LoadDataModel2.GetSelectionExportScript(bghNotifier, links,
                                new LoadDataContext2(DataSource, false));

                            return true;
                        };

                        this.BeginBackgroundCommand("Формирование скрипта...",
                            BghInViewContextBuilder.FromBackgroundCommand(bgCommand).OnCompleted((sender, e) =>
                            {
                                // Additional is created when missing so the script can be stored
                                // in it for the view.
                                if (args.Additional == null)
                                {
                                    args.Additional = new ObjectAttributeDictionary();
                                }

                                // The view is notified only when a non-empty script was produced;
                                // otherwise completion does nothing visible.
                                if (!string.IsNullOrEmpty(script))
                                {
                                    ((Dictionary<string, object>)args.Additional).Add("SCRIPT", script);

                                    View.AfterBackgroundOperation(args);
                                }
                            }));
                        break;
                    }
                // Any other operation code is left to the base dictionary presenter.
                default:
                    base.BackgroundOperation(args);
                    break;
            }
        }

        public override bool OnSaving()
        {
            // The row check reads LINK_USER from the original row version, since deleted rows hold
            // no current values; administrators skip this check.
            if (!SvodApplication.CurrentUser.IsAdministrator &&
                SimpleModel.Data.Rows.Cast<DataRow>().Any(row => row.RowState == DataRowState.Deleted && !((int)row["LINK_USER", DataRowVersion.Original] == SvodApplication.CurrentUser.GetUserLink(DataSource))))
            {
                ChooseBox.Show("Нельзя удалять выборки других пользователей.", "Внимание",
                    ChooseBoxButtons.OK, ChooseIcons.Critical);
                // RejectChanges undoes every pending change in the table, including edits and
                // additions, not only the offending deletions.
                SimpleModel.Data.RejectChanges();

                // Returning true here without calling the base OnSaving means the base save logic
                // does not run.
                return true;
            }
            return base.OnSaving();
        }
    }
}
