/*
 * Presenter for editing a news item and the users it is addressed to. When the view asks to pick
 * users or user groups, it opens a modal UserAdmPresenter. The picked entries come back through
 * OnValuesSelected, which appends one row per new user to the model's "tabNewsUser" table. After a
 * save that reports ErrorID 0, it asks the opened dictionary presenter registered as
 * "NEWS_LIST_MODEL" to reload so the news list shows the change. The two relation IDs must appear
 * in both switches. If one were added only to GetSelectablePresenterKey, its picks would fall
 * through to base.OnValuesSelected.
 */
using System;
using System.Data;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.Utils;
using Allabex.Core.Data;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.News;
using Allabex.Svod.DomainObjects.ModelIdentifiers.News;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Views.UI.News;
using Allabex.Core.DomainControllers.Abstract.Events;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Views.Events;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Admin;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Admin;
using Allabex.Core.DomainControllers.Abstract.Select;

namespace Allabex.Svod.DomainPresenters.Presenters.News
{
    public class NewsEditPresenter : BaseSvodSimplePresenter<INewsEditView, NewsEditModel>
    {

        /// <summary>
        /// Получить связанный презентер выбора
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // Both relation IDs open the same presenter type in a modal frame. The requested
            // relation ID and the model's outcome identifier are passed through unchanged, and the
            // frame caption is the text of the view's current value.
            switch (selectingViewArgs.RelationID)
            {
                //Справочник пользователей (только отметка)
                case "SVOD_USER_LIST":
                //Справочник пользовательских групп (только отметка)
                case "SVOD_USER_GROUP_LIST":
                    return new SelectablePresenterKey(typeof(UserAdmPresenter), selectingViewArgs.RelationID, selectingViewArgs.OutcomeIdentifier,
                                                      new Core.Views.Abstract.ViewContext.FrameContext(Core.Views.Abstract.Frame.FrameType.Modal)
                                                      {
                                                          FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo
                                                          {
                                                              Text = selectingViewArgs.Current.ToString()
                                                          }
                                                      });
            }
            // Any other relation ID returns null rather than deferring to the base implementation,
            // unlike OnValuesSelected, which falls back to the base class for unknown IDs.
            return null;
        }

        /// <summary>
        /// Обработчик сохранения модели
        /// </summary>
        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            base.OnSaved(sender, args);
            // The hard cast requires the save result to be a SvodSaveResult. Only an ErrorID of 0
            // triggers the news list reload, so a failed save leaves the opened list as it was.
            if (((Utils.Structures.SvodSaveResult)args.SaveResult).ErrorID == 0)
                // Обновляем панель оповещения
                BaseDictionaryPresenterTemplate<IBaseDictionaryView, BaseDictionaryModel>.TryReloadOpenedPresenter<BaseDictionaryPresenter, BaseDictionaryModel, IBaseDictionaryView>(DataSource, "NEWS_LIST_MODEL");
        }

        /// <summary>
        /// Добавляет отмеченые строки в справочник
        /// </summary>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                //Справочник пользователей (только отметка)
                case "SVOD_USER_LIST":
                //Справочник пользовательских групп (только отметка)
                case "SVOD_USER_GROUP_LIST":
                    // Each selected entry is a string-keyed dictionary. Its LINK_USER, USER, FIO
                    // and TYPE values are copied into the row's LINK_USER, USER_NAME, FIO and
                    // USER_TYPE columns.
                    foreach (SerializableDictionary<string> selectedValue in selectedValues)
                    {
                        // LINK_USER is converted to int only to build the duplicate filter; the
                        // row itself receives the raw value from the entry.
                        int linkUser = Convert.ToInt32(selectedValue["LINK_USER"]);
                        // The filter looks like "[LINK_USER] = 42". If the table already has a row
                        // for that user, the entry is skipped, so picking the same user twice, or
                        // picking an already linked user, adds nothing.
                        if (SimpleModel.Outcome.Data.Tables["tabNewsUser"].Select(String.Format("[{0}] = {1}", "LINK_USER", linkUser)).Count() == 0)
                        {
                            // NewRow builds a row with the table's schema; the row is not part of
                            // the table until Rows.Add.
                            DataRow row = SimpleModel.Outcome.Data.Tables["tabNewsUser"].NewRow();
                            // Every added row points at the news item being edited through the
                            // model identifier's NewsLink.
                            row["LINK_NEWS"] = SimpleModel.OutcomeIdentifier.NewsLink;
                            row["LINK_USER"] = selectedValue["LINK_USER"];
                            row["USER_NAME"] = selectedValue["USER"];
                            row["FIO"] = selectedValue["FIO"];
                            row["USER_TYPE"] = selectedValue["TYPE"];
                            SimpleModel.Outcome.Data.Tables["tabNewsUser"].Rows.Add(row);
                            row.EndEdit();
                        }
                    }
                    break;
                default:
                    // Relation IDs other than the two user lists are handled by the base
                    // presenter.
                    base.OnValuesSelected(sender, selectedValues, modifyingContext);
                    break;
            }
        }
    }
}
