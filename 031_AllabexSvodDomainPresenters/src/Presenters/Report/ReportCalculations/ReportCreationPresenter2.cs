/*
 * Drives the report creation window: form tables, or tables with attributes, are loaded as
 * background commands, and a dictionary value is picked for an attribute column. Picking is a
 * round trip: View_SelectAttributeDiction builds dictionary filters and picks a data source in the
 * background, then raises OnValuesSelecting with relation "UNIDICT_SELECT" and a context
 * dictionary. GetSelectablePresenterKey sends every selection to the UniDict item select
 * presenter, and OnValuesSelected reads the same context keys back to fill the edited row before
 * handing the selection to the view. Build failures go through the static
 * ProcessBuildFailedMessage, which other code can also call; the load and select commands report
 * their own failures through Tasks.SaveAndShowSvodError.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    #region Using

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;

    using Core.Collections;
    using Core.DomainControllers.Abstract.Multithreading;
    using Core.DomainControllers.Abstract.Presenters;
    using Core.DomainControllers.Abstract.Select;
    using Core.DomainModels.Abstract;
    using Core.Exceptions;
    using Core.Multithreading;
    using Core.Utils;
    using Core.Views.Abstract.ViewContext;
    using Core.Views.Events;
    using Core.Views.Multithreading;

    using DomainModels;
    using DomainModels.Abstract;
    using DomainModels.Report.ReportCalculations;


    using Utils;
    using Utils.Html;
    using Utils.Utils;

    using Views.UI.Abstract;
    using Views.UI.Report.ReportCalculations;

    using DomainModels.Utils;

    using Utils.Structures.Report.SavedForm;
    using DomainObjects.ModelIdentifiers.Dictionary.UniDict;
    using Core.Data;
    using DomainModels.Tasks;
    using DomainModels.Report.SavedForm;

    #endregion

    /// <summary>
    /// Презентер окна отчета ф.0503737
    /// </summary>
    [KnownViewType(typeof(IReportCreationView2))]
    [KnownModelType(typeof(ReportCreationModel2))]
    public class ReportCreationPresenter2 : BaseSvodSimplePresenter
            < IReportCreationView2, ReportCreationModel2 >
    {
        #region Methods

        /// <summary>
        /// Подписаться на события представления
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.LoadFormTablesAndAttributes +=
                View_LoadFormTablesAndAttributes;
            View.LoadFormTables += View_LoadFormTables;
            View.SelectAttributeDiction +=
                View_SelectAttributeDiction;
        }

        /// <summary>
        /// Отписаться от событий представления
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            View.LoadFormTablesAndAttributes -=
                View_LoadFormTablesAndAttributes;
            View.LoadFormTables -= View_LoadFormTables;
            View.SelectAttributeDiction -=
                View_SelectAttributeDiction;

            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// Обработка сообщения об ошибке при загрузки отчета за выбранный период
        /// </summary>
        /// <param name="sender">Фоновый процесс</param>
        /// <param name="error">Ошибка при загрузке отчета</param>
        protected override void OnBuildFailed(object sender, Exception error)
        {
            // Hands this presenter's view to the static helper, which also cancels the failing
            // background handler.
            ProcessBuildFailedMessage(View, sender, error);
        }

        /// <summary>
        /// Обработка сообщения об ошибке при загрузки отчета за выбранный период
        /// </summary>
        /// <param name="view"></param>
        /// <param name="sender">Фоновый процесс</param>
        /// <param name="error">Ошибка при загрузке отчета</param>
        public static void ProcessBuildFailedMessage(IBaseSvodView view, object sender, Exception error)
        {
            // A licensing error is shown as an HTML protocol titled with a licence message in the
            // given view; any other error, or a licensing error with no view, goes to
            // Tasks.SaveAndShowSvodError.
            var licenceError = error as LicensingException;
            if (licenceError != null && view != null)
            {
                var sb = new StringBuilder("<span class='error'>" + error.Message + "</span>");
                var html = SvodHtmlProtocol.GetHtmlProtocol(sb, "Ограничение лицензии");
                view.ShowHtmlProtocol(html.ToString());
            }
            else            
               Tasks.SaveAndShowSvodError(error.Message, error);

            // This cleanup runs for every error type: when the sender is a background handler
            // bound to a view context, the operation is cancelled and that context, if present, is
            // closed.
            var backgroundHandler = sender as IBackgroundHandlerInViewContext;

            if (backgroundHandler != null)
            {
                backgroundHandler.CancelOperation();
                var viewContext = backgroundHandler.ViewContext;
                if (viewContext != null) viewContext.Close();
            }
        }

        /// <summary>
        /// Получает ключ презентера, через который выбираются значения в диалоговом окне.
        /// </summary>
        /// <param name="selectingViewEventArgs"> Идентификатор для отображения объектов в диалоговом окне.</param>
        /// <returns></returns>
        public override SelectablePresenterKey GetSelectablePresenterKey(Core.Views.Events.SelectingViewEventArgs selectingViewEventArgs)
        {
            // The RelationID from the event is carried in the key, and the same presenter type is
            // used whatever that RelationID is.
            return new SelectablePresenterKey(typeof(Presenters.Dictionary.UniDict.UniDictItemSelectPresenter), selectingViewEventArgs.RelationID);                       
        }

        /// <summary>
        /// Событие, вызываемое после подтверждения выбора во время выбора.
        /// </summary>
        /// <param name="modifyingContext">Текущий контекст, для сопоставления запроса с ответом.</param>
        /// <param name="selectedValues">выбранные словарём элементы.</param>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {           
            // In this presenter, View_SelectAttributeDiction starts selections with relation
            // UNIDICT_SELECT and the context keys read below; every other relation skips straight
            // to the view.
            var taskType = modifyingContext.RelationID;
            if(taskType == "UNIDICT_SELECT")
            {
                var context = modifyingContext.Current as SerializableDictionary<string, object>;
                if (context != null)
                {
                    // Parsing and reformatting gives the standard hyphenated GUID text used as the
                    // key for GetAttributeEditTable and FormsManagers; text that is not a GUID
                    // throws here.
                    var guid = Guid.Parse(context["GUID"].ToString()).ToString();
                    var attrLink = DictionaryHelper.GetIntValue(context, "LINK_ATTRIBUTE");
                    var dataRowIndex = DictionaryHelper.GetIntValue(context, "DATA_ROW_INDEX");
                    var table = SimpleModel.GetAttributeEditTable(guid);
                    // A missing edit table or an index at or past the row count skips row filling,
                    // and the selection still reaches the view.
                    if(table != null && dataRowIndex < table.Rows.Count)
                    {
                        var row = table.Rows[dataRowIndex];
                        if (SimpleModel.FormsManagers.ContainsKey(guid))
                            SimpleModel.FormsManagers[guid].FillEditRowByUniDictValues(row, attrLink, selectedValues[0]);
                        // The row is attached to the first selected value under "SET_ROW_" plus
                        // the index, e.g. "SET_ROW_3" for row 3, so the view receives the row
                        // contents together with the selection.
                        selectedValues[0].Add("SET_ROW_" + dataRowIndex, (SerializableDictionary<string, object>)row.ToDictionary());
                    }
                }
            }
            // Reached for every relation, including when the context or table checks above fail.
            View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }

        private void View_LoadFormTables(IReportCreationView2 sender, ReportCreationLoadDataEventArgs2 args)
        {
            // Set before the background load starts, so the model's active form changes at once,
            // even if the load later fails.
            SimpleModel.ActiveFormGuid = args.FormGuid;

            BeginBackgroundCommand("Загрузка таблиц формы...", BghInViewContextBuilder.FromBackgroundCommand(
                (IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                {
                    SimpleModel.LoadFormTables(bgHandler, args.FormGuid, DataSource);
                    result = null;
                    return true;
                }).OnCompleted((s2, e2) =>
                {
                    // The window may be closed during the load; the view is updated only while its
                    // context exists and is not disposed.
                    if (ViewContext != null && !ViewContext.IsDisposed)
                        View.AfterLoadFormTables(args.FormGuid);
                }).OnFailed((s3, e3) =>
                {                   
                    // A failure is only reported; AfterLoadFormTables is not called, so the view
                    // gets no completion notice.
                    Tasks.SaveAndShowSvodError("Ошибка при получении таблиц формы", e3);
                }));
        }
        private void View_LoadFormTablesAndAttributes(IReportCreationView2 sender, ReportCreationLoadDataEventArgs2 args)
        {
            // As in View_LoadFormTables, the active form changes before loading; here budget and
            // organisation links from the event are also passed to the model.
            SimpleModel.ActiveFormGuid = args.FormGuid;

            BeginBackgroundCommand("Загрузка таблиц и атрибутов...", BghInViewContextBuilder.FromBackgroundCommand(
                (IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                {
                    SimpleModel.LoadFormTablesAndAttributes(bgHandler, args.FormGuid, args.BudgetLink, args.OrgLink);
                    result = null;
                    return true;
                }).OnCompleted((s2, e2) =>
                {
                    // Reads ActiveFormGuid when the load completes rather than args.FormGuid, so a
                    // later request that changed the active form decides which form the view is
                    // told about.
                    if (ViewContext != null && !ViewContext.IsDisposed)
                        View.AfterLoadFormTablesAndAttributes(SimpleModel.ActiveFormGuid);
                }).OnFailed((s3, e3) =>
                {                   
                    Tasks.SaveAndShowSvodError("Ошибка при получении таблиц и атрибутов формы", e3);
                }));
        }

        private void View_SelectAttributeDiction(IReportCreationView2 sender, SelectAttributeDictionEventArgs2 args)
        {
            int attributeLink;
            // Column keys are a numeric attribute link with an optional "_TEXT" suffix, e.g.
            // "12_TEXT" gives 12; a key that does not parse ends the handler without any message.
            if (!int.TryParse(args.ColKey.Replace("_TEXT", string.Empty), out attributeLink)) return;
            // The attribute's definition row supplies its dictionary link; with no such row, or an
            // empty LINK_DICTION, there is no dictionary and no dialog opens.
            var row = SimpleModel.AttributesDictionary.Select(string.Format("[{0}] = {1}", "LINK_ATTRIBUTE", attributeLink)).FirstOrDefault();
           
            if (row == null) return;
            var dictLink = row["LINK_DICTION"];
            if (dictLink.IsNullOrDBNullOrEmpty()) return;
            var dictionLink = Convert.ToInt32(dictLink);                       
  
            // The form's task attribute supplies DictFilter; when it is null, or has no filter,
            // the filter list stays empty.
            var attr = SimpleModel.FormsManagers[args.FormGuid].TaskAttributes.Values.Find(a=>a.AttributeLink == attributeLink);            
            List<string> filters = new List<string>();
            int budgetLink = SimpleModel.Identifier.BudgetLink;
            int orgLink  = SimpleModel.Identifier.OrganizationLink;
            // A hierarchy item chosen in the view replaces the identifier's budget and
            // organisation for the filters, the data source and the dialog identifier.
            if(args.BudgetHierarchyItem != null)
            {
                orgLink = args.BudgetHierarchyItem.OrganizationLink;
                budgetLink = args.BudgetHierarchyItem.BudgetLink.Value;
            }
            // Starts as the model's data source; it is replaced only for users with external data
            // sources when a hierarchy item was chosen.
            Core.Data.DataSource dataSource = SimpleModel.DataSource;
            // Period, organisation, budget and data source are given to GetColumnDictionaryFilters
            // along with the attribute's DictFilter.
            var additionalParams = new Dictionary<string, object>
                                       { {"PERIOD", SimpleModel.Identifier.Period},
                                        {"LINK_ORGANIZATION", orgLink},
                                        {"LINK_BUDGET", budgetLink},
                                        {"DATASOURCE", SimpleModel.DataSource}
                                       };

            BeginBackgroundCommand("Подготовка данных", BghInViewContextBuilder.FromBackgroundCommand(
            (IBackgroundHandler bghandler, out object result, object[] parameters) =>
            {
                result = null;
                // Filters are built inside the background step from the form's attribute
                // dictionary table, and the completion callback reads them through the captured
                // list.
                if (attr != null && attr.DictFilter != null)
                    filters = SavedFormTableModel.GetColumnDictionaryFilters(bghandler, null, null, SimpleModel.FormsManagers[args.FormGuid].AttributesDictionary.ToDataTable(), attr.DictFilter, null,
                                                                        additionalParams);
                // The data sources map is filled in the background and queried with the effective
                // budget and organisation links.
                if (SvodApplication.CurrentUser.HasExternalDataSources && args.BudgetHierarchyItem != null)
                {
                    var dsMap = new SvodDataSourcesMap();
                    dsMap.Fill(bghandler, null);
                    dataSource = dsMap.GetDataSource(budgetLink, orgLink);
                }
                return true;
            }).OnCompleted((s2, e2) =>
            {
                // These context keys are the ones OnValuesSelected reads back under
                // UNIDICT_SELECT; the filter list reaches the dialog as one base filter with " OR
                // " as separator, and the period date, budget and organisation go into the
                // identifier.
                OnValuesSelecting(new SelectingViewEventArgs.Builder("UNIDICT_SELECT",
                     new SerializableDictionary<string, object>
                         {
                             {"LINK_ATTRIBUTE", attributeLink}, 
                             {"DATA", args.Data},
                             {"DATA_ROW_INDEX", args.ListIndex},
                             {"GUID", args.FormGuid}
                         })
                                 .OutcomeIdentifier(new UniDictItemSelectIdentifier { DictionLink = dictionLink, Date = SimpleModel.PeriodDate, BudgetLink = budgetLink, OrganizationLink = orgLink, BaseFilter = Allabex.Utilities.StringHelper.ToString(filters, " OR ") })
                                 .DataSource(dataSource)
                                 .BlockingViewContext(ViewContext).Build());
            }).OnFailed((s3, e3) =>
            {
                // Errors from filter building or the data sources map arrive here, and no dialog
                // is opened.
                Tasks.SaveAndShowSvodError("Ошибка при выборе значения из справочника", e3);
            }));
        }

        #endregion
    }
}
