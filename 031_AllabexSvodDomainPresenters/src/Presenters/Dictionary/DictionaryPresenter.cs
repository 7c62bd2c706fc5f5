/*
 * Presents a general dictionary list in a tab and changes two behaviours of the shared simple
 * presenter. While the dictionary loads, the background caption names the kind of dictionary,
 * chosen by the model's entity ID; other message types go to the base class. When a value is
 * picked in a reference editor, the row being edited is updated in place from the first selected
 * entry, according to the relation. The selection is then passed to the view together with the
 * model. No relation opens a selection presenter here, because the key lookup returns null for
 * every relation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.Events;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.Views.Abstract.Frame;
using System.Linq;
using Allabex.Svod.Views.ViewStates;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
    /// <summary>
    /// Презентер справочника.
    /// </summary>
    [KnownViewContext(FrameType.Tab)]
    public class DictionaryPresenter : BaseSvodSimplePresenter<IDictionaryListView, DictionaryModel>
    {
        #region [ Public Methods ]
        
        #region [ GetBackgroundMessage ]

        /// <summary>
        /// Only the Load message is customised. The entity ID picks a noun that goes on a second
        /// line after the shared heading: DICTIONARY_BUDG gives the heading, a line break, the word
        /// for budgets and an ellipsis. Every other message type, for every entity, goes to the
        /// base message with the error passed on.
        /// </summary>
        public override string GetBackgroundMessage(BackgroundMessageType messageType, Exception error)
        {
            // An ID that matches none of the cases falls to the default branch.
            switch (SimpleModel.EntityID.ToSafeString())
            {
                case @"DICTIONARY_UCHR":
                    string Organization = @"организаций";

                    return BackgroundMessageType.Load == messageType
                        ? string.Format("Загрузка справочника{0}{1}...", Environment.NewLine, Organization)
                        : base.GetBackgroundMessage(messageType, error);
                case @"DICTIONARY_UCHR_TYPE":
                    string OrganizationType = @"типов организаций";

                    return BackgroundMessageType.Load == messageType
                           ? string.Format("Загрузка справочника{0}{1}...", Environment.NewLine, OrganizationType)
                           : base.GetBackgroundMessage(messageType, error);
                case@"DICTIONARY_BUDG":
                    string Budgets = @"бюджетов";

                    return BackgroundMessageType.Load == messageType
                           ? string.Format("Загрузка справочника{0}{1}...", Environment.NewLine, Budgets)
                           : base.GetBackgroundMessage(messageType, error);
                case @"DICTIONARY_BUDG_TYPE":
                    string BudgetsType = @"типов бюджетов";

                    return BackgroundMessageType.Load == messageType
                           ? string.Format("Загрузка справочника{0}{1}...", Environment.NewLine, BudgetsType)
                           : base.GetBackgroundMessage(messageType, error);
                case@"DICTIONARY_POST":
                    string Posts = @"должностей";

                    return BackgroundMessageType.Load == messageType
                           ? string.Format("Загрузка справочника{0}{1}...", Environment.NewLine, Posts)
                           : base.GetBackgroundMessage(messageType, error);
                case @"DICTIONARY_FORM_GROUP":
                    string FormGroup = @"форм";

                    return BackgroundMessageType.Load == messageType
                           ? string.Format("Загрузка справочника{0}{1}...", Environment.NewLine, FormGroup)
                           : base.GetBackgroundMessage(messageType, error);
                case@"DICTIONARY_ATTRIBUTE":
                    string Attributes = @"атрибутов";

                    return BackgroundMessageType.Load == messageType
                           ? string.Format("Загрузка справочника{0}{1}...", Environment.NewLine, Attributes)
                           : base.GetBackgroundMessage(messageType, error);
                case@"DICTIONARY_SUBJECT_RF":
                    string SubjectRf = @"кодов регионов";

                    return BackgroundMessageType.Load == messageType
                           ? string.Format("Загрузка справочника{0}{1}...", Environment.NewLine, SubjectRf)
                           : base.GetBackgroundMessage(messageType, error);
                // An unknown entity still gets the Load heading, with an empty second line,
                // because string.Empty fills the name slot.
                default:
                    return BackgroundMessageType.Load == messageType
                                ? string.Format("Загрузка справочника{0}{1}...", Environment.NewLine, string.Empty)
                                : base.GetBackgroundMessage(messageType, error);
            }
        }
        #endregion
        #region [ GetSelectablePresenterKey ]

        /// <summary>
        /// Returns null for every relation ID, since the switch has only a default branch, so this
        /// presenter offers no presenter for choosing reference values.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                default:
                    return null;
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
            // Получаем строку
            DataRow RowContext = (DataRow)modifyingContext.Current;

            // The cast above runs before the switch, so Current must be a DataRow for any
            // relation, including the ones the switch ignores. Each handled branch reads only the
            // first selected entry, so at least one entry is expected.
            switch (modifyingContext.RelationID)
            {
                case "DICTIONARY_BUDG_TYPE": // Заменяем ссылку на тип бюджета без обращения к БД
                    RowContext[@"LINK_BUDGET_TYPE"] = selectedValues[0][@"LINK_BUDGET_TYPE"];
                    RowContext[@"BUDGET_TYPE"] = selectedValues[0][@"CODE"];
                    break;
                case "DICTIONARY":
                    // Linking another dictionary clears the length and every default-value column
                    // that the UNIDICT_SELECT branch fills, so no default taken from the previous
                    // dictionary stays on the row.
                    RowContext[@"LINK_DICTION"] = Convert.ToInt32(selectedValues[0][@"LINK_DICTION"]);
                    RowContext[@"DICTION_NAME"] = selectedValues[0][@"NAME"];
                    RowContext[@"LENGTH"] = DBNull.Value;
                    RowContext[@"DEFAULT_STRING"] = DBNull.Value;
                    RowContext[@"DEFAULT_VALUE"] = DBNull.Value;
                    RowContext[@"DICTION_COL_ORDER"] = DBNull.Value;
                    RowContext[@"DEFAULT_LINK_DICTION_ROW"] = DBNull.Value;
                    RowContext[@"DICTION_COL_NAME"] = DBNull.Value;
                    RowContext[@"DEFAULT_DICTION_VALUE"] = DBNull.Value;
                    break;
                case "UNIDICT_SELECT":
                    RowContext["DEFAULT_LINK_DICTION_ROW"] = selectedValues[0]["LINK_DICTION_ROW"];
                    RowContext["DEFAULT_DICTION_VALUE"] = selectedValues[0]["ACTIVE_CELL_VALUE"].ToString();
                    // The column order comes from the active cell's column name. CODE maps to 0;
                    // any other name is upper-cased, COL is removed and the rest is parsed, so
                    // col3 becomes COL3 and then 3. The CODE test is case-sensitive, and a name
                    // whose remainder is not a number makes int.Parse throw FormatException.
                    RowContext["DICTION_COL_ORDER"] = (selectedValues[0]["ACTIVE_CELL_COLUMN"].ToString() == "CODE") ? 0 : int.Parse(selectedValues[0]["ACTIVE_CELL_COLUMN"].ToString().ToUpper().Replace("COL", String.Empty));
                    RowContext["DICTION_COL_NAME"] = selectedValues[0]["ACTIVE_CELL_COLUMN"];
                    RowContext["LENGTH"] = selectedValues[0]["LENGTH"];
                    break;
                default: break;
            }

            // Runs for every relation, including the default branch that changes nothing, so the
            // view always receives the selection and the model after the row has been written.
            View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }
        #endregion
        #endregion
    }
}
