/*
 * Presenter for a tree of universal dictionaries that turns view events into actions: opening a
 * dictionary, import and export, deleting dictionaries, clearing the server cache and running
 * group operations on selected dictionaries. SubscribeToViewEvents and UnsubscribeFromViewEvents
 * attach and detach the same set of handlers, and OnClosed releases model resources. Opening goes
 * through the static OpenDictionary overloads; the richest one builds an identifier, frame context
 * and view state, then picks either the light form or a resolved UniDictItemPresenter. Longer work
 * (deletion, cache clearing, loading the forms tree) is passed to BeginBackgroundCommand with
 * completion, failure and termination callbacks. Deletion gathers failure reports from each save
 * into one protocol table, and GetSaveResult turns that table into the result shown by the view.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using Allabex.Core.Data;
    using Allabex.Core.DomainControllers.Abstract.Multithreading;
    using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
    using Allabex.Core.DomainObjects;
    using Allabex.Core.DomainObjects.Nodes;
    using Allabex.Core.Identifiers;
    using Allabex.Core.Multithreading;
    using Allabex.Core.Tree;
    using Allabex.Core.Views;
    using Allabex.Core.Views.Abstract.Frame.FrameInfo;
    using Allabex.Core.Views.Abstract.ViewContext;
    using Allabex.Svod.DomainModels;
    using static Allabex.Svod.DomainModels.Abstract.LoadDataModel2;
    using Allabex.Svod.DomainModels.Dictionary;
    using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
    using Allabex.Svod.DomainModels.Dictionary.UniDict;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary._86N;
    using Allabex.Svod.DomainPresenters.Tasks;
    using Allabex.Svod.Views.UI.Abstract;
    using Allabex.Svod.Views.UI.Dictionary._86N;
    using Allabex.Svod.Views.UI.Dictionary.Abstract;
    using Allabex.Svod.Views.UI.Dictionary.UniDict;
    using Allabex.Svod.Views.ViewStates;
    using Allabex.Svod.DomainModels.Abstract;
    using Allabex.Core.Views.Events;

    public class UniDictTreePresenter : BaseSvodSimplePresenter<IUniDictTreeView, UniDictTreeModel>
    {
        /// <summary>
        /// Calls the base first, then attaches eight handlers. Any handler added here must also be
        /// removed in UnsubscribeFromViewEvents with a matching delegate.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            this.View.Export += new ViewEventHandler<IBaseExportView, BaseSvodExportEventArgs>(this.View_Export);
            this.View.Import += new ViewEventHandler<IBaseImportView, BaseSvodImportEventArgs>(this.View_Import);
            this.View.OpenDictionary += new ViewEventHandler<IUniDictTreeView, OpenUniDictDictionaryEventArgs>(this.View_OpenDictionary);
            this.View.DeleteUniDict += new ViewEventHandler<IUniDictTreeView, DeleteUniDictEventArgs>(this.View_DeleteUniDict);
            this.View.ClearCache += new ViewEventHandler<IUniDictTreeView, EventArgs>(this.View_ClearCache);
            this.View.ClearCacheFull += new ViewEventHandler<IUniDictTreeView, EventArgs>(this.View_ClearCacheFull);

            this.View.ImportOgs += new ViewEventHandler<IUniDictTreeView, EventArgs>(this.View_ImportOgs);
            this.View.BackgroundOperation += new ViewEventHandler<IUniDictTreeView, ObjectGroupOperationEventArgs>(this.View_BackgroundOperation);
        }

        /// <summary>
        /// Detaches the same eight handlers. Removal works with new delegate instances because C#
        /// delegates compare equal when target and method match.
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            this.View.Export -= new ViewEventHandler<IBaseExportView, BaseSvodExportEventArgs>(this.View_Export);
            this.View.Import -= new ViewEventHandler<IBaseImportView, BaseSvodImportEventArgs>(this.View_Import);
            this.View.OpenDictionary -= new ViewEventHandler<IUniDictTreeView, OpenUniDictDictionaryEventArgs>(this.View_OpenDictionary);
            this.View.DeleteUniDict -= new ViewEventHandler<IUniDictTreeView, DeleteUniDictEventArgs>(this.View_DeleteUniDict);
            this.View.ClearCache -= new ViewEventHandler<IUniDictTreeView, EventArgs>(this.View_ClearCache);
            this.View.ClearCacheFull -= new ViewEventHandler<IUniDictTreeView, EventArgs>(this.View_ClearCacheFull);

            this.View.ImportOgs -= new ViewEventHandler<IUniDictTreeView, EventArgs>(this.View_ImportOgs);
            this.View.BackgroundOperation -= new ViewEventHandler<IUniDictTreeView, ObjectGroupOperationEventArgs>(this.View_BackgroundOperation);

            // The base runs last here, mirroring SubscribeToViewEvents where it runs first, so the
            // base teardown sees this presenter's handlers already gone.
            base.UnsubscribeFromViewEvents();
        }

        public override void OnClosed()
        {
            // Model resources are released before the base close logic runs.
            this.SimpleModel.ClearResources();
            base.OnClosed();
        }

        /// <summary>
        /// Builds the identifier, frame and view state from loose values and forwards them to the
        /// four-argument overload. The frame title falls back to a fixed default when dictionName
        /// is null or empty. selfLink goes into both identifier and view state, while order goes
        /// only into the view state.
        /// </summary>
        public static void OpenDictionary(Allabex.Core.Data.DataSource dataSource, int dictionLink, int? selfLink, int? order, string dictionName, int? copyLink, Allabex.Svod.Utils.Enums.UniDictIdentifierOpenMode mode)
        {
            var identifier = new UniDictItemIdentifier { Link = dictionLink, SelfLink = selfLink, CopyLink = copyLink, Mode = mode };
            var ctx = new FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.MainFrame) { FrameInfo = new FrameInfo { Text = string.IsNullOrEmpty(dictionName) ? "Справочник" : dictionName } };
            var viewState = new UniDictItemViewState { SelfLink = selfLink, Order = order };
            OpenDictionary(dataSource, ctx, identifier, viewState);
        }

        /// <summary>
        /// Opens by link alone; a null name is passed on to UniDictTasks.OpenUniDict.
        /// </summary>
        public static void OpenDictionary(Allabex.Core.Data.DataSource dataSource, int dictionLink)
        {
            UniDictTasks.OpenUniDict(dataSource, dictionLink, null);
        }

        /// <summary>
        /// Same as the two-argument overload but passes the caller's name through.
        /// </summary>
        public static void OpenDictionary(Allabex.Core.Data.DataSource dataSource, int dictionLink, string dictionName)
        {
            UniDictTasks.OpenUniDict(dataSource, dictionLink, dictionName);
        }

        public static void OpenDictionary(
            DataSource dataSource, FrameContext context, UniDictItemIdentifier identifier, UniDictItemViewState viewState)
        {
            // LIGHT_FORM short-circuits. Only identifier.Link is used, and the context and
            // viewState arguments are ignored.
            if (identifier.Mode == Allabex.Svod.Utils.Enums.UniDictIdentifierOpenMode.LIGHT_FORM)
            {
                UniDictTasks.OpenUniDictLight(dataSource, identifier.Link);
                return;
            }

            // For every other mode the item presenter is resolved with the identifier and frame
            // context, and the view state is applied when it opens.
            var presenter = DomainProvider.ResolvePresenter<UniDictItemPresenter>(dataSource, identifier, context);
            presenter.BeginOpen(viewState);
        }

        /// <summary>
        /// Forwards every field of the event to the seven-argument OpenDictionary. OpenMode decides
        /// later whether the light form is used.
        /// </summary>
        private void View_OpenDictionary(IUniDictTreeView sender, OpenUniDictDictionaryEventArgs args)
        {
            int dictionLink = args.DictionLink;
            string shortName = args.ShortName;
            int? selfLink = args.SelfLink;
            OpenDictionary(this.DataSource, dictionLink, selfLink, args.Order, shortName, args.CopyLink, args.OpenMode);
        }

        private void View_Import(IBaseImportView sender, BaseSvodImportEventArgs args)
        {
            // The import presenter opens in a modal frame; the event arguments are not used.
            var presenter = DomainProvider.ResolvePresenter<UniDictImportPresenter>(
                this.DataSource, new FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.ModalFrame));
            presenter.BeginOpen();
        }

        private void View_Export(IBaseExportView sender, BaseSvodExportEventArgs args)
        {
            // Exports only the items checked in the view; the third argument is passed as null.
            UniDictTasks.ExportUniDict(this.DataSource, args.CheckedItems, null);
        }

        private void View_DeleteUniDict(IUniDictTreeView sender, DeleteUniDictEventArgs args)
        {
            // protocol and reload are captured by the command body and by every callback, so the
            // callbacks see what the loop accumulated.
            DataTable protocol = null;
            bool reload = false;
            
            this.BeginBackgroundCommand("Удаление справочников...",
                BghInViewContextBuilder.FromBackgroundCommand(
                    delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
                        {
                            result = null;
                            // Each link is deleted and saved on its own. A failed save is rolled
                            // back, but it does not undo links that were already saved.
                            for (int i = 0; i < args.Links.Count; i++)
                            {
                                // The percentage is computed before the item is processed, using
                                // integer division. For four links it shows 0, 25, 50 and 75,
                                // never 100. An empty list skips the loop, so no division by zero
                                // occurs.
                                ModelUtils.ShowBgState(bgHandler, 0, (object) string.Format("Обработано {0}%...", ((i*100)/args.Links.Count)));
                                int pLink = args.Links[i];
                                SimpleModel.DeleteItem(pLink);
                                SimpleModel.DeleteDiction(pLink);
                                Allabex.Svod.Utils.Structures.SvodSaveResult saveRslt = (Allabex.Svod.Utils.Structures.SvodSaveResult)SimpleModel.Save();
                                // ErrorID 0 counts as success. reload becomes true once any link
                                // succeeds and is never reset.
                                if (saveRslt.ErrorID == 0)
                                {
                                    SimpleModel.Outcome.Data.AcceptChanges();
                                    reload = true;
                                }
                                else
                                {
                                    // Rejecting changes and clearing DeletedDictions discards this
                                    // link's pending deletion, so the next iteration's Save does
                                    // not carry it again.
                                    SimpleModel.Outcome.Data.RejectChanges();
                                    SimpleModel.DeletedDictions = null;
                                    if (saveRslt.ReportOutputTable != null)
                                    {
                                        if (protocol == null)
                                        {
                                            // The first report is copied so later merges do not
                                            // change the table owned by that save result. Later
                                            // reports are merged into the copy.
                                            protocol = saveRslt.ReportOutputTable.Copy();
                                        }
                                        else
                                        {
                                            protocol.Merge(saveRslt.ReportOutputTable);
                                        }
                                    }
                                }

                            }

                            // Returns true even when some links failed. Those failures are
                            // reported only through protocol.
                            return true;
                        }).OnCompleted(
                            (s2, e2) =>
                                {
                                    // Shows the combined result, then reloads the tree only if at
                                    // least one deletion was saved.
                                    View.OnOutcomeSaved(GetSaveResult(protocol));
                                    if (reload)
                                    {
                                        this.BeginReload();
                                    }
                                }).OnFailed(
                                    (s3, e3) =>
                                        {
                                            // After showing the error, whatever protocol gathered
                                            // before the failure is still reported to the view.
                                            Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3);
                                            this.View.OnOutcomeSaved(GetSaveResult(protocol));
                                        }).OnTerminate(
                                            s4 =>
                                                {
                                                    // On termination the partial protocol is reported,
                                                    // and UnhandledException is returned as the
                                                    // termination type.
                                                    this.View.OnOutcomeSaved(GetSaveResult(protocol));
                                                    return TerminationType.UnhandledException;
                                                }).OnProgress(OnProgress));
        }
        
        /// <summary>
        /// Maps the accumulated protocol to a save result. A null or empty table gives a default
        /// result. Otherwise ErrorID is -1 and the table is attached, so two failed links with
        /// reports yield one merged table and ErrorID -1.
        /// </summary>
        private Allabex.Svod.Utils.Structures.SvodSaveResult GetSaveResult(DataTable protocol)
        {
            if (protocol == null || protocol.Rows.Count == 0)
            {
                return new Allabex.Svod.Utils.Structures.SvodSaveResult();
            }
            
            return new Allabex.Svod.Utils.Structures.SvodSaveResult
                {
                    ErrorID = -1,
                    ReportOutputTable = protocol
                };
        }

        private void View_ClearCache(IUniDictTreeView sender, EventArgs args)
        {
            // Asks the server to clear the universal dictionary cache, with the full flag set to
            // false. There is no completion callback; only failures are shown.
            this.BeginBackgroundCommand("Очистка кэша универсального справочника на сервере...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
            {
                result = null;
                // default(int?) is null, so no single dictionary link is passed.
                LoadDataModel2.RaDictionCacheClear(bgHandler, default(int?), false, new LoadDataContext2(DataSource, false));
                return true;
            }).OnFailed((object s3, Exception e3) =>
            {
                Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3);
            }).OnTerminate(s4 => TerminationType.UnhandledException).OnProgress(OnProgress));
        }

        private void View_ClearCacheFull(IUniDictTreeView sender, EventArgs args)
        {
            // Identical to View_ClearCache except for the status text and the flag passed as true.
            this.BeginBackgroundCommand("Полная очистка кэша универсального справочника на сервере...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
            {
                result = null;
                LoadDataModel2.RaDictionCacheClear(bgHandler, default(int?), true, new LoadDataContext2(DataSource, false));
                return true;
            }).OnFailed((object s3, Exception e3) =>
            {
                Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3);
            }).OnTerminate(s4 => TerminationType.UnhandledException).OnProgress(OnProgress));
        }

        private void View_ImportOgs(IUniDictTreeView sender, EventArgs args)
        {
            // Resolved from this presenter through DomainResolvingMixin, not through
            // DomainProvider with an explicit frame as import does.
            var presenter = DomainResolvingMixin.ResolveSimplePresenter<OGSDictionaryImportPresenter>(this);
            presenter.BeginOpen();
        }

        private void View_BackgroundOperation(IUniDictTreeView sender, ObjectGroupOperationEventArgs args)
        {
            // Dispatches on the operation code string; codes not listed are silently ignored.
            switch (args.OperationCode)
            {
                case "FORM_USING":
                    UniDictTasks.ShowUniDictsUsing(this.DataSource, args.ObjectLinks);
                    break;
                case "DICT_USING":
                    UniDictTasks.ShowUniDictUsingInOtherDicts(this.DataSource, args.ObjectLinks);
                    break;
                case "SYNC_UNIDICTS":
                    // Each option is read with a default of false and passed through
                    // Convert.ToBoolean, so a missing key means false.
                    UniDictTasks.SyncUniDicts(this, args.ObjectLinks, Convert.ToBoolean(args.GetAdditional("exportonlystructure", false)), Convert.ToBoolean(args.GetAdditional("delnotexistsdictionrow", false)), Convert.ToBoolean(args.GetAdditional("closenotexistsdictionrow", false)));
                    break;
                case "GET_DICT_FORMS":
                    // Assigned inside the command body and handed to the view through args.
                    ITree<INavigationItem> formsTree = null;

                    this.BeginBackgroundCommand("Загрузка списка форм...",
                                                BghInViewContextBuilder.FromBackgroundCommand(
                                                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                                                        {
                                                            result = null;
                                                            // Builds the forms tree from three loads: form
                                                            // groups, group links and all forms. Each load gets
                                                            // its own LoadDataContext2, and ShowForms is set so
                                                            // forms appear as tree nodes.
                                                            formsTree =
                                                                ReportStructGroupsDictionaryModel.BuildFormsTree(bgHandler,
                                                                    LoadDataModel2.GetDictFormGroups(bgHandler,
                                                                        new LoadDataContext2(this.DataSource)),
                                                                    LoadDataModel2.GetDictFormGroupsLinks(bgHandler,
                                                                        new LoadDataContext2(this.DataSource)),
                                                                    LoadDataModel2.GetDictForms(bgHandler, null, new LoadDataContext2(this.DataSource)),
                                                                        null,
                                                                        new BuildTreeFormsContext
                                                                                     {
                                                                                         ShowForms = true
                                                                                     });
                                                                    // Storing the tree in args lets the view read it
                                                                    // when AfterBackgroundOperation receives the same
                                                                    // args object.
                                                                    args.SetAdditional(formsTree);
                                                        return true;
                        }).OnCompleted(
                                    (s2, e2) =>
                                        {
                                            // Runs only on completion and passes back the args
                                            // that now carry the forms tree.
                                            this.View.AfterBackgroundOperation(args);
                                        })
                                .OnFailed((s3, e3) => Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3))
                                .OnProgress(OnProgress));
                    break;
            }
        }
    }
}
