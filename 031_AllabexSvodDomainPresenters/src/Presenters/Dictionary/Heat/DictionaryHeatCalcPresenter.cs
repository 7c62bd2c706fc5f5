/*
 * Presents a dictionary of calculations whose rows refer to a tariff type, an organisation and an
 * Mo entry. Picking a reference value opens the matching selection presenter. The chosen entry's
 * codes and names are copied into the edited row, and the row is then closed with EndEdit. Group
 * operations either open a related relation dictionary in a window, filtered by the current
 * calculation code, or find in the background the organisation linked to that code today and open
 * it. Anything not handled here goes to the shared dictionary template.
 */
using System;
using System.Collections.Generic;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Dictionary.Heat;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.Heat;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Heat;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat
{
    /// <summary>
    /// Справочник расчётов тарифов на работы.
    /// </summary>
    public class DictionaryHeatCalcPresenter : BaseDictionaryPresenterTemplate<IDictionaryHeatCalcView, DictionaryHeatCalcModel>
    {
        #region [ Overrided Methods ]
        
        #region [ GetSelectablePresenterKey ]

        /// <summary>
        /// Maps the three relation IDs used by the grid's reference columns to the presenters that
        /// list their values; every other ID gets the base template's choice.
        /// </summary>
        public override Allabex.Core.DomainControllers.Abstract.Select.SelectablePresenterKey GetSelectablePresenterKey(Allabex.Core.Views.Events.SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                case @"TarifType":
                    return new SelectablePresenterKey(typeof(DictionaryHeatTarifPresenter));
                case @"DICTIONARY_UCHR":
                    return new SelectablePresenterKey(typeof(Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions.OrganizationsDictionaryPresenter));
                case @"Mo":
                    return new SelectablePresenterKey(typeof(DictionaryHeatMOPresenter));
                default:
                    return base.GetSelectablePresenterKey(selectingViewArgs);
            }
        }
        #endregion
        #region [ OnValuesSelected ]
        
        /// <summary>
        /// Обработка события выбора данных в редакторе ссылочных значений.
        /// </summary>
        /// <param name="sender"> Объект-источник. </param>
        /// <param name="selectedValues"> Список(не всегда) словарей выбранных данных. </param>
        /// <param name="modifyingContext"> Контекст действия пользователя. </param>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            // In the handled relations, Current is a row index into SimpleModel.Data.Rows rather
            // than a row, and only the first selected entry is read.
            switch (modifyingContext.RelationID)
            {
                case "TarifType":
                    var dataRow = SimpleModel.Data.Rows[Convert.ToInt32(modifyingContext.Current)];
                    dataRow["LINK_TARIF"] = selectedValues[0]["LINK_DICTION_ROW"];
                    dataRow["CODE_TARIF"] = selectedValues[0]["CODE"];

                    // EndEdit ends any pending edit on the row, so the values just written become
                    // its current version.
                    dataRow.EndEdit();
                    break;
                case "DICTIONARY_UCHR":
                    // The organisation branch copies four fields (link, code, INN and name), while
                    // the other two branches copy only a link and a code, plus a name for Mo.
                    var dataRow1 = SimpleModel.Data.Rows[Convert.ToInt32(modifyingContext.Current)];
                    dataRow1["LINK_ORGANIZATION"] = selectedValues[0]["LINK_ORGANIZATION"];
                    dataRow1["CODE_ORG"] = selectedValues[0]["CODE"];
                    dataRow1["INN"] = selectedValues[0]["INN"];
                    dataRow1["NAME_ORG"] = selectedValues[0]["NAME"];

                    dataRow1.EndEdit();
                    break;
                case "Mo":
                    var dataRow2 = SimpleModel.Data.Rows[Convert.ToInt32(modifyingContext.Current)];
                    dataRow2["LINK_MO"] = selectedValues[0]["LINK_DICTION_ROW"];
                    dataRow2["CODE_MO"] = selectedValues[0]["CODE"];
                    // The Mo name comes from COL1 of the selected entry, and its link comes from
                    // LINK_DICTION_ROW.
                    dataRow2["NAME_MO"] = selectedValues[0]["COL1"];

                    dataRow2.EndEdit();
                    break;
                default:
                    base.OnValuesSelected(sender, selectedValues, modifyingContext);
                    break;
            }
            
            // Called after every branch, including the default one that has already delegated to
            // the base handler.
            View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }
        #endregion
        #region [ BackgroundOperation ]

        /// <summary>
        /// The operation code decides the action. Both relation lookups read the calculation code
        /// from the GRID_FILTER extra value, which is empty when absent, and pass it to the opened
        /// presenter as a CODE_CALC column filter.
        /// </summary>
        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            switch (args.OperationCode)
            {
                case @"FIND_USAGES":
                    // The relation presenter is resolved with a new identifier in its own window
                    // with a fixed caption. It is then opened with the filter already set in its
                    // view state.
                    var relCalcOrg = this.ResolveSimplePresenter<DictionaryHeatRelCalcOrgPresenter>(new BaseDictionaryIdentifier(), new FrameContext(FrameType.Window){FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo(){Text = @"Связи расчетов и организаций"}});
                    relCalcOrg.BeginOpen(new BaseDictionaryViewState() {GridColumnFilters = new List<KeyValuePair<string, object>>(){new KeyValuePair<string, object>(@"CODE_CALC", args.GetAdditional<string>(@"GRID_FILTER", string.Empty))} });
                    break;
                case @"FIND_ORG":
                    TryOpenOrganization(args);
                    break;
                case @"FIND_MO":
                    var relCalcMO = this.ResolveSimplePresenter<DictionaryHeatRelCalcMOPresenter>(new BaseDictionaryIdentifier(), new FrameContext(FrameType.Window){FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo(){Text = @"Связи расчетов и МО"}});
                    relCalcMO.BeginOpen(new BaseDictionaryViewState() {GridColumnFilters = new List<KeyValuePair<string, object>>(){new KeyValuePair<string, object>(@"CODE_CALC", args.GetAdditional<string>(@"GRID_FILTER", string.Empty))} });
                    break;
                default:
                    base.BackgroundOperation(args);
                    break;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Runs the lookup as a background command and reports the result when it completes.
        /// organizationLink is a captured local that carries the found link from the worker
        /// delegate to the completion delegate; it stays null when nothing matches.
        /// </summary>
        private void TryOpenOrganization(ObjectGroupOperationEventArgs args)
        {
            int? organizationLink = null;
            BeginBackgroundCommand(@"Поиск организации", BghInViewContextBuilder.FromBackgroundCommand(delegate(IBackgroundHandler bghandler, out object result, object[] parameters)
                                                          {
                                                              // The relation model is resolved and built inside
                                                              // the worker, and Build receives the background
                                                              // handler, so its data is prepared within this
                                                              // background command.
                                                              var relCalcOrg = SimpleModel.ResolveSimpleModel<DictionaryHeatRelCalcOrgModel>();
                                                              relCalcOrg.Build(bghandler);

                                                              // Keeps the rows for this calculation code that have
                                                              // an organisation and whose validity period contains
                                                              // the current moment; an empty end date counts as
                                                              // open-ended. Single quotes in the code are doubled
                                                              // to fit DataTable filter syntax, so O'K becomes
                                                              // O''K. The current time is inserted as formatted
                                                              // text.
                                                              var query = relCalcOrg.Data.Select(string.Format(@"[code_calc] = '{0}' and [link_organization] is not null and [begin_date] <= '{1}' and ('{1}' <= [end_date] or [end_date] is null)", (args.GetAdditional<string>(@"GRID_FILTER", string.Empty) ?? string.Empty).Replace("'", "''"), DateTime.Now));

                                                              // When several rows match, the first is used.
                                                              if (query.Length > 0)
                                                              {
                                                                  // возьмем первую
                                                                  organizationLink = Convert.ToInt32(query[0]["LINK_ORGANIZATION"]);
                                                              }

                                                              // The command returns no result object; the found
                                                              // link travels through the captured local instead.
                                                              result = null;
                                                              return true;
                                                          }, new object[0])
                                                          .OnCompleted(delegate(object s2, CompleteState e2)
                                                          {
                                                              // Nothing is shown unless the command completed
                                                              // successfully. Exceptions go to the OnFailed
                                                              // handler, which saves and shows the error.
                                                              if (e2 == CompleteState.Successfully)
                                                              {
                                                                  if (organizationLink != default(int?))
                                                                  {
                                                                      SystemDictionsTasks.OpenOrganization(this, DataSource, organizationLink.Value);
                                                                  }
                                                                  else
                                                                  {
                                                                      // A successful search that found no matching row
                                                                      // shows an error box and opens nothing.
                                                                      ChooseBox.Show(@"Не удалось найти организацию", @"Внимание", ChooseBoxButtons.Ok, ChooseIcons.Error);
                                                                  }
                                                              }
                                                          }).OnFailed(delegate(object s3, Exception e3){Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(@"Ошибка при поиске организации", e3);}));
        }
    }
}
