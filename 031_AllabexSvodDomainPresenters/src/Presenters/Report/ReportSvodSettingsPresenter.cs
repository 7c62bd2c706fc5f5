/*
 * Drives the report consolidation settings screen: it listens to two view load events, runs the
 * matching model load in the background and then calls the view's completion method. It also
 * answers view UI calls and dictionary selections. A "LOAD_ENTITY2" UI call pushes a new list of
 * form links into the model through BeginUpdate. Dictionary selection goes to
 * UniDictItemSelectPresenter, and for relation "UNIDICT_SELECT" SelectUniDict copies the chosen
 * dictionary row onto every related attribute before the view receives the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.DomainModels;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Report;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Report;
using System.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;

namespace Allabex.Svod.DomainPresenters.Presenters.Report
{
    /// <summary>
    /// Контроллер для управления отчетом на основе сводного выбора
    /// </summary>
    [KnownModelType(typeof(ReportSvodSettingsModel))]
    [KnownViewType(typeof(IReportSvodSettingsView))]
    public class ReportSvodSettingsPresenter :
        BaseSvodSimplePresenter<IReportSvodSettingsView, ReportSvodSettingsModel>
    {
        /// <inheritdoc/>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            // Each event gets its own handler, which starts a background load for args.FormLink
            // and notifies the view only after the load completes.
            View.LoadSvodSettingsData += SvodSettingsViewLoadSvodSettingsData;
            View.LoadFormTables += View_LoadFormTables;
        }

        /// <inheritdoc/>
        public override void UnsubscribeFromViewEvents()
        {
            // Detaches the same two handlers added in SubscribeToViewEvents, and does so before
            // the base class unsubscribes, which is the reverse of the subscription order.
            View.LoadSvodSettingsData -= SvodSettingsViewLoadSvodSettingsData;
            View.LoadFormTables -= View_LoadFormTables;

            base.UnsubscribeFromViewEvents();
        }

        /// <inheritdoc/>
        protected override void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
            switch (e.Event)
            {
                case "LOAD_ENTITY2":

                    // The event data must be an object array whose second element is a List<int>
                    // of form links; any other shape throws an invalid cast here.
                    List<int> linkForms = (List<int>)((ViewEventArgs<object[]>) e).Data[1];

                    ReportSvodSettingsIdentifier reportSvodForms = new ReportSvodSettingsIdentifier();
                    reportSvodForms.FormLinks = linkForms;

                    // The merger copies only FormLinks from the new identifier onto the current
                    // one, so the update changes the form links and keeps the other identifier
                    // fields.
                    BeginUpdate(reportSvodForms, new IdentifierMerger<ReportSvodSettingsIdentifier>(
                        (i1, i2) =>
                            {
                                i1.FormLinks = i2.FormLinks;
                            }));

                    break;
                default:
                    // Every other UI event is left to the base presenter.
                    base.DefaultViewUICallHandler(sender, e);
                    break;
            }
        }

        /// <summary>
        /// Возвращает ключ контроллера, который должен быть вызван при вызове метода View.Select()
        /// </summary>
        /// <param name="selectingViewEventArgs">Параметры вызова выбора</param>
        /// <returns>Ключ контроллера, который должен быть вызван при вызове метода View.Select()</returns>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewEventArgs)
        {
            // Every selection request uses the same dictionary item select presenter; only the
            // relation ID from the request tells selections apart.
            return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter),
                                              selectingViewEventArgs.RelationID);
        }

        /// <summary>
        /// Обработка события, когда закончен выбор - <see cref="ISelectedView"/>
        /// </summary>
        /// <param name="sender">Отправитель события</param>
        /// <param name="selectedValues">Значения выбранные выбранные пользователем</param>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues,
                                              BaseSelectModifyingContext modifyingContext)
        {
            // Only "UNIDICT_SELECT" results are processed further; other relations reach the view
            // unchanged.
            switch (modifyingContext.RelationID)
            {
                case "UNIDICT_SELECT":
                    SelectUniDict(SimpleModel.AttributesDictionary, SimpleModel.Data, selectedValues, modifyingContext);
                    break;
            }

            // Runs for every relation, so for "UNIDICT_SELECT" without a DATA table the view gets
            // selectedValues already extended with the UNIDICT_ entries.
            View.Selected(sender, selectedValues, modifyingContext, SimpleModel);
        }

        /// <summary>
        /// Корректирует колекцию данных выбора
        /// </summary>
        /// <param name="attributesDictionary">Коллекция атрибутов словаря со структурой <see cref="ReportSvodSettingsIdentifier.SvodAttributesTable"/></param>
        /// <param name="additionalData">Данные для выбора из набора данных со структурой <see cref="ReportSvodSettingsModel.Data"/>
        /// и дополнительной коллекцией атрибутов <see cref="ReportSvodSettingsIdentifier.FormAttributesTableName"/></param>
        /// <param name="selectedValues">Выбранные значения со структурой колонок словаря <see cref="UniDictItemSelectIdentifier.UniDictTable"/></param>
        /// <param name="modifyingContext">Самомодифицирующий контекст выбора в виде словаря</param>
        public static void SelectUniDict(DataTable attributesDictionary, DataSet additionalData,
                                            DictionaryList selectedValues,
                                            BaseSelectModifyingContext modifyingContext)
        {
            // Only the first selected row is used; an empty selection fails here.
            var uniDictRow = selectedValues[0];
            // The context must be a string-keyed dictionary holding LINK_ATTRIBUTE, LINK_FORM and
            // DATA_ROW_INDEX, and it may also hold a DATA table.
            SerializableDictionary<string, object> context =
                (SerializableDictionary<string, object>)modifyingContext.Current;

            int linkAttribute = Convert.ToInt32(context["LINK_ATTRIBUTE"]);
            int linkFormID = Convert.ToInt32(context["LINK_FORM"]);

            DataTable formAttributes = additionalData.Tables["FORM_ATTRIBUTES"];

            // Starts from the attribute the user picked a value for; if the attribute dictionary
            // has no such row, selRows is empty and nothing is written.
            DataRow[] selRows = attributesDictionary.Select(string.Format("[{0}] = {1}", "LINK_ATTRIBUTE", linkAttribute));

            if (selRows.Length > 0)
            {
                DataRow selRow = selRows[0];

                object linkDiction = selRow["LINK_DICTION"];

                // When the attribute is bound to a dictionary, the set widens to every attribute
                // of the current form linked to the same dictionary. For example, if attribute 5
                // uses dictionary 12 and form 7 holds attributes 5, 8 and 9, of which only 8 also
                // uses dictionary 12, then rows for 5 and 8 are filled.
                if (!Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(linkDiction))
                {
                    // Collects the IDs of all attributes of the current form from FORM_ATTRIBUTES;
                    // the cast requires LINK_ATTRIBUTE to be stored there as int.
                    List<int> linkAttributes =
                        formAttributes.Select(string.Format("[{0}] = {1}",
                                                                "LINK_FORM",
                                                                linkFormID))
                            .Select(dr => (int)dr["LINK_ATTRIBUTE"]).ToList();

                    selRows = attributesDictionary.Select(string.Format("[{0}] = {1} AND [{2}] IN ({3})",
                                                                        "LINK_DICTION",
                                                                        linkDiction,
                                                                        "LINK_ATTRIBUTE",
                                                                        StringHelper.ToString(linkAttributes, ',')));
                }
            }

            // For each affected attribute, the value is read from the dictionary column that
            // attribute uses and is stored either in the data table or in the selected row.
            foreach (DataRow row in selRows)
            {
                linkAttribute = Convert.ToInt32(row["LINK_ATTRIBUTE"]);

                // The invariant culture keeps this key independent of locale, because it is used
                // as a column name of the data table.
                string attr = linkAttribute.ToString(System.Globalization.CultureInfo.InvariantCulture);

                // The companion column holds the text or the dictionary row ID; for example,
                // attribute 5 gives "5_VALUE".
                string uniDictDataAttr = string.Format("{0}_{1}", linkAttribute, "VALUE");

                int typeAttribute = Convert.ToInt32(row["TYPE_ATTRIBUTE"]);

                // The attribute reads the CODE column unless DICTION_COL_ORDER is a nonzero byte
                // n, which selects "COLn" (3 gives "COL3"); zero, DBNull or a value of another
                // type keeps CODE.
                string colName = "CODE";
                object colOrder = row["DICTION_COL_ORDER"];

                if (colOrder is byte && ((byte)colOrder != 0))
                    colName = string.Format("COL{0}", colOrder);

                object oVal = null,
                        oValText = null;

                switch (typeAttribute)
                {
                    // For a value list, the value and its text are the same dictionary cell.
                    case (int)AttributeTypes.valList:

                        oVal = uniDictRow[colName];
                        oValText = uniDictRow[colName];

                        break;
                    // For a reference list, the companion field gets the dictionary row ID rather
                    // than text; any other attribute type leaves both values null.
                    case (int)AttributeTypes.refList:

                        oVal = uniDictRow[colName]; //Код значения в справочнике
                        oValText = uniDictRow["LINK_DICTION_ROW"]; //ID строки

                        break;
                }


                // The target row position comes from the context and is the same for every
                // attribute in the loop.
                int index = Convert.ToInt32(context["DATA_ROW_INDEX"]);

                // With a DATA table, the values go straight into its row; without one, they are
                // attached to the selected row under keys suffixed with the attribute ID.
                if(context.ContainsKey("DATA"))
                {
                    DataTable tableData = (DataTable)context["DATA"];
                    DataRow rowData = tableData.Rows[index];

                    // The table needs a column named by the attribute ID and its _VALUE companion,
                    // and the index must be a valid row position.
                    rowData[attr] = oVal;
                    rowData[uniDictDataAttr] = oValText;
                }
                else
                {
                    uniDictRow.Add(string.Format("UNIDICT_DATA_ROW_INDEX_{0}", attr), index);
                    uniDictRow.Add(string.Format("UNIDICT_VALUE_{0}", attr), oVal);
                    // This entry holds the companion column name, not a value; the value for that
                    // column is stored under UNIDICT_SET_KEY_VALUE.
                    uniDictRow.Add(string.Format("UNIDICT_KEY_VALUE_{0}", attr), uniDictDataAttr);
                    uniDictRow.Add(string.Format("UNIDICT_SET_KEY_VALUE_{0}", attr), oValText);
                }
            }

        }

        private void View_LoadFormTables(IReportSvodSettingsView sender, LoadSvodSettingsAdditionalData args)
        {
            // Loads the form tables in the background; AfterLoadFormTables is called with the same
            // form link only on success, and a failure is logged and shown to the user.
            BeginBackgroundCommand("Загрузка данных...",
                                        new BackgroundHandlerInViewContextBuilder(
                                                (IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                                                    {
                                                        result = null;

                                                        SimpleModel.LoadFormTables(args.FormLink);

                                                        // The result stays null, and returning true marks
                                                        // the work as finished.
                                                        return true;
                                                    }).OnCompleted((s2, e2) => View.AfterLoadFormTables(args.FormLink)).OnFailed((s3, e3) =>
                                                        {
                                                            // В случае ошибки логируем сообщение и показываем его пользователю
                                                            ErrorHelper.ShowAndLogError(e3.Message, e3);
                                                        }));
        }

        private void SvodSettingsViewLoadSvodSettingsData(
            IReportSvodSettingsView sender, LoadSvodSettingsAdditionalData args)
        {
            // Follows the same pattern as View_LoadFormTables, but loads the form data and
            // finishes with AfterLoadSvodSettings.
            BeginBackgroundCommand("Загрузка данных...",
                                        new BackgroundHandlerInViewContextBuilder(
                                                (IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                                                    {
                                                        result = null;
                                                        // A first failure of LoadFormData is only logged and
                                                        // the load is tried once more; an exception from the
                                                        // second attempt is not caught here.
                                                        try
                                                        {
                                                            SimpleModel.LoadFormData(args.FormLink);
                                                        }
                                                        catch(Exception e)
                                                        {
                                                            ErrorHelper.LogError(e.Message, e);
                                                            SimpleModel.LoadFormData(args.FormLink);
                                                        }

                                                        return true;
                                                    }).OnCompleted((s2, e2) => View.AfterLoadSvodSettings(args.FormLink)).OnFailed((s3, e3) =>
                                                        {
                                                            // В случае ошибки логируем сообщение и показываем его пользователю
                                                            ErrorHelper.ShowAndLogError(e3.Message, e3);
                                                        }));
        }
    }
}
