/*
 * Connects a report-creation view to its model. Three view events start background commands:
 * loading a form's tables, loading its tables and attributes, and preparing a dictionary pick for
 * an attribute cell. Each command works on the model and then calls back into the view. A
 * dictionary pick goes out through OnValuesSelecting with relation "UNIDICT_SELECT" and a context
 * dictionary. When the selection returns, OnValuesSelected reads that context to fill the matching
 * edit-table row before passing the values to the view. Build failures go through a public static
 * routine that reports the error and closes the build task's view context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Exceptions;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainModels.Report.ReportCalculations;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Report.ReportCalculations;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    [KnownModelType(typeof(ReportCreationModel))]
    [KnownViewType(typeof(IReportCreationView))]
    public class ReportCreationPresenter : BaseSvodSimplePresenter<IReportCreationView, ReportCreationModel>
    {
        #region Overrides

        /// <summary>
        /// Base subscription runs first, then the three handlers are attached. Each must be
        /// detached in UnsubscribeFromViewEvents, or a later resubscribe would attach it twice.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            
            View.LoadFormTablesAndAttributes += View_LoadFormTablesAndAttributes;
            View.LoadFormTables += View_LoadFormTables;
            View.SelectAttributeDiction += View_SelectAttributeDiction;
        }

        /// <summary>
        /// Own handlers are detached before the base cleanup, mirroring the order in
        /// SubscribeToViewEvents.
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            View.LoadFormTablesAndAttributes -= View_LoadFormTablesAndAttributes;
            View.LoadFormTables -= View_LoadFormTables;
            View.SelectAttributeDiction -= View_SelectAttributeDiction;

            base.UnsubscribeFromViewEvents();
        }

        protected override void OnBuildFailed(object sender, Exception error)
        {
            ProcessBuildFailedMessage(View, sender, error);
        }

        #endregion

        #region Static methods
        
        /// <summary>
        /// A LicensingException is shown in the view as an HTML protocol, but only when a view is
        /// given. Any other error, or a licensing error with a null view, goes to the task error
        /// store. The error must be non-null because its Message is read on both paths.
        /// </summary>
        public static void ProcessBuildFailedMessage(IBaseSvodView view, object sender, Exception error)
        {
            //вывод сообщения об ограничении лицензии
            if (error is LicensingException && view != null)
            {
                var protoString = SvodHtmlProtocol.GetHtmlProtocol(new StringBuilder("<span class='error'>" + error.Message + "</span>"), "Ограничение лицензии");
                view.ShowHtmlProtocol(protoString.ToString());                
            }
            else
            {
                Tasks.SaveAndShowSvodError(error.Message, error);
            }
            //закрытие задачи сборки
            var bgHandlerInViewContext = sender as IBackgroundHandlerInViewContext;
            // Senders that are not background handlers bound to a view context are left untouched.
            // A handler with a null view context is cancelled but nothing is closed.
            if (bgHandlerInViewContext != null)
            {
                bgHandlerInViewContext.CancelOperation();
                var viewContext = bgHandlerInViewContext.ViewContext;
                if (viewContext != null)
                {
                    viewContext.Close();
                }
            }
        }

        #endregion

        /// <summary>
        /// Every selection request, whatever its relation, is served by UniDictItemSelectPresenter,
        /// keyed by the request's relation id.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewEventArgs)
        {
            return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter), selectingViewEventArgs.RelationID);
        }

        /// <summary>
        /// Only "UNIDICT_SELECT" gets extra row handling. Results for every other relation id go
        /// straight to View.Select.
        /// </summary>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            var relationID = modifyingContext.RelationID;
            switch (relationID)
            {
                case "UNIDICT_SELECT":
                    {
                        var context = modifyingContext.Current as SerializableDictionary<string, object>;
                        if (context != null)
                        {
                            // These keys are the ones written into the context by
                            // View_SelectAttributeDiction. DATA_ROW_INDEX holds the view's list
                            // index.
                            var formLink = context.GetIntValue("LINK_FORM");
                            var attributeLink = context.GetIntValue("LINK_ATTRIBUTE");
                            var dataRowIndex = context.GetIntValue("DATA_ROW_INDEX");
                            var dataTable = SimpleModel.GetAttributeEditTable(formLink);
                            // An index at or past the row count skips the row update. For example,
                            // index 5 on a 5-row table is skipped.
                            if (dataTable!= null && dataRowIndex < dataTable.Rows.Count)
                            {
                                var row = dataTable.Rows[dataRowIndex];
                                // Without a forms manager for the form, the row is not filled, but
                                // it is still attached to the selected values below.
                                if (SimpleModel.FormsManagers.ContainsKey(formLink))
                                {
                                    SimpleModel.FormsManagers[formLink].FillEditRowByUniDictValues(row, attributeLink, selectedValues[0]);
                                }
                                // The row is added to the first selected entry under a key built
                                // from the index, such as "SET_ROW_3", so the view receives the
                                // updated row together with the selection.
                                selectedValues[0].Add(string.Format("SET_ROW_{0}", dataRowIndex), row.ToDictionary());
                            }
                        }
                    }
                    break;
            }
            View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }

        #region handlers

        /// <summary>
        /// The active form link is set before the background load starts. The view callback runs
        /// only if the view context still exists and is not disposed, so a window closed during the
        /// load gets no callback.
        /// </summary>
        private void View_LoadFormTables(IReportCreationView sender, ReportCreationLoadDataEventArgs args)
        {
            SimpleModel.ActiveFormLink = args.FormLink;
            this.BeginBackgroundCommand("Загрузка таблиц формы...", BghInViewContextBuilder.FromBackgroundCommand(
                delegate(IBackgroundHandler bgHandler, out object result, object[] arguments)
                {
                    SimpleModel.LoadFormTables(bgHandler, args.FormLink);
                    result = null;
                    return true;
                }).OnCompleted((s, e) =>
                {
                    if (this.ViewContext != null && !this.ViewContext.IsDisposed)
                    {
                        this.View.AfterLoadFormTables(args.FormLink);
                    }
                }).OnFailed((s, e) => Tasks.SaveAndShowSvodError("Ошибка при получении таблиц формы", e)));
        }

        /// <summary>
        /// Follows the same pattern as View_LoadFormTables, but the model also loads the form's
        /// attributes, and the view is notified through AfterLoadFormTablesAndAttributes.
        /// </summary>
        private void View_LoadFormTablesAndAttributes(IReportCreationView sender, ReportCreationLoadDataEventArgs args)
        {
            SimpleModel.ActiveFormLink = args.FormLink;
            this.BeginBackgroundCommand("Загрузка таблиц и атрибутов...", BghInViewContextBuilder.FromBackgroundCommand(
                delegate(IBackgroundHandler bgHandler, out object result, object[] arguments)
                {
                    SimpleModel.LoadFormTablesAndAttributes(bgHandler, args.FormLink);
                    result = null;
                    return true;
                }).OnCompleted((s, e) =>
                {
                    if (this.ViewContext != null && !this.ViewContext.IsDisposed)
                    {
                        this.View.AfterLoadFormTablesAndAttributes(args.FormLink);
                    }
                }).OnFailed((s, e) => Tasks.SaveAndShowSvodError("Ошибка при получении таблиц и атрибутов формы", e)));
        }

        private void View_SelectAttributeDiction(IReportCreationView sender, SelectAttributeDictionEventArgs args)
        {
            int attributeLink;
            // The column key carries the attribute link, optionally followed by "_TEXT". For
            // example, "123_TEXT" gives 123. A key that does not parse ends the handler with no
            // message.
            if (!Int32.TryParse(args.ColKey.Replace("_TEXT", string.Empty), out attributeLink))
            {
                return;
            }

            // The filter string becomes, for example, "[LINK_ATTRIBUTE] = 123". A missing row, or
            // a null, DBNull or empty LINK_DICTION, means no dictionary pick is started.
            var attributesRow = SimpleModel.AttributesDictionary.Select(string.Format("[{0}] = {1}", "LINK_ATTRIBUTE", attributeLink)).FirstOrDefault();
            if (attributesRow != null)
            {
                var dictionLinkObj = attributesRow["LINK_DICTION"];
                if (!Core.Utils.Utils.IsNullOrDBNullOrEmpty(dictionLinkObj))
                {
                    var dictionLink = Convert.ToInt32(dictionLinkObj);
                    // attr may be null here. It is checked inside the background delegate before
                    // filters are built.
                    var attr = SimpleModel.FormsManagers[args.FormLink].TaskAttributes.Values.Find(la => la.AttributeLink == attributeLink);
                    var filters = new List<string>();
                    var organizationLink = SimpleModel.Identifier.OrganizationLink;
                    // The organization comes from the model identifier unless the view passes a
                    // budget hierarchy item, whose organization then goes into the filter
                    // parameters.
                    if (args.BudgetHierarchyItem != null)
                    {
                        organizationLink = args.BudgetHierarchyItem.OrganizationLink;
                    }
                    var additionalParams = new Dictionary<string, object>
                    {
                        {"PERIOD", SimpleModel.Identifier.Period},
                        {"LINK_ORGANIZATION", organizationLink},
                        {"LINK_BUDGET", SimpleModel.Identifier.BudgetLink},
                        {"DATASOURCE", SimpleModel.DataSource}
                    };
                    this.BeginBackgroundCommand(
                        "Подготовка данных",
                        BghInViewContextBuilder.FromBackgroundCommand(
                            delegate(IBackgroundHandler bghandler, out object result, object[] parameters)
                            {
                                // Filters are computed only when the attribute has a dictionary
                                // filter. Otherwise the list stays empty. The captured variable is
                                // reassigned here and read later in the completion callback.
                                if (attr != null && attr.DictFilter != null)
                                {
                                    filters = SavedFormTableModel.GetColumnDictionaryFilters(
                                        bghandler,
                                        null,
                                        null,
                                        SimpleModel.FormsManagers[args.FormLink].AttributesDictionary.ToDataTable(),
                                        attr.DictFilter,
                                        null,
                                        additionalParams);
                                }
                                result = null;
                                return true;
                            })
                        .OnCompleted((s, e) =>
                        {
                            // The context dictionary carries the keys that OnValuesSelected reads
                            // back. BaseFilter joins the computed filters with " OR ", so ["A",
                            // "B"] becomes "A OR B".
                            OnValuesSelecting(new SelectingViewEventArgs.Builder(
                                relationID: "UNIDICT_SELECT",
                                current: new SerializableDictionary<string, object>
                                {
                                    { "LINK_ATTRIBUTE", attributeLink },
                                    {"DATA", args.Data},
                                    {"DATA_ROW_INDEX", args.ListIndex},
                                    { "LINK_FORM", args.FormLink }
                                })
                                .OutcomeIdentifier(new UniDictItemSelectIdentifier
                                {
                                    DictionLink = dictionLink,
                                    Date = SimpleModel.PeriodDate,
                                    BudgetLink = SimpleModel.Identifier.BudgetLink,
                                    OrganizationLink = SimpleModel.Identifier.OrganizationLink,
                                    BaseFilter = Allabex.Utilities.StringHelper.ToString(filters, " OR ")
                                })
                                .BlockingViewContext(this.ViewContext)
                                .Build());
                        })
                        .OnFailed((s, e) => Tasks.SaveAndShowSvodError("Ошибка при выборе значения из справочника", e)));
                }
            }

        }

        #endregion
    }
}
