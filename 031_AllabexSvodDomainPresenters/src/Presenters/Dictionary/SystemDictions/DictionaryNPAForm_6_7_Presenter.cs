using System.Linq;
using System.Data;
using Allabex.Core.Views.Events;
using Allabex.Core.Collections;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.Utils.Constants;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    /// <summary>
    /// Представление Справочника Состав и структура 6,7 НПА
    /// </summary>
    public class DictionaryNPAForm_6_7_Presenter : BaseDictionaryPresenterTemplate<IDictionaryNPAForm_6_7_View, DictionaryNPAForm_6_7_Model>
    {
         /// <summary>
         /// Only the shared dictionary relation gets a picker here; every other relation falls back
         /// to the base mapping.
         /// </summary>
         public override SelectablePresenterKey GetSelectablePresenterKey(
            SelectingViewEventArgs selectingViewEventArgs)
        {
            string relationID = selectingViewEventArgs.RelationID;
            if (relationID == "UNIDICT_SELECT")
            {
                return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter), selectingViewEventArgs.RelationID);
            }
            return base.GetSelectablePresenterKey(selectingViewEventArgs);
        }
        /// <summary>
        /// При выборе значения
        /// </summary>
        /// <param name="sender">Параметр Sender</param>
        /// <param name="selectedValues">Выбранные значения</param>
        /// <param name="modifyingContext">Параметр изменения контекста</param>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            string relationID = modifyingContext.RelationID;
            if (relationID == "UNIDICT_SELECT")
            {
                //Если выбор был сделан в справочнике Единого Справочника Соста и структуры строкового типа 
                DataRow currentRow = (DataRow)modifyingContext.Current;
                if (currentRow != null)
                {
                    // Only the first selected item counts; First throws on an empty selection.
                    SerializableDictionary<string> selectedItem = (SerializableDictionary<string>)selectedValues.First();
                    // The row is updated and saved when either the code or the string value
                    // differs from the current one; if both already match, nothing
                    // changes.
                    if (!object.Equals(currentRow["NPA_TYPE"], selectedItem["CODE"]) ||
                        !object.Equals(currentRow["NPA_TYPE_STRING"], selectedItem["COL1"]))
                    {
                        //Если выбрано не то же самое обновим строку целевого справоичника
                        currentRow["NPA_TYPE"] = selectedItem["CODE"];
                        currentRow["NPA_TYPE_STRING"] = selectedItem["COL1"];
                        // Saved at once, so the choice is stored without a separate save step.
                        this.SimpleModel.SaveItem(currentRow);
                        
                    }
                }
            }
            // The base handler runs for every relation, including this one.
            base.OnValuesSelected(sender, selectedValues, modifyingContext);
        }

    }
}
