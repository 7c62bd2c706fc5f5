/*
 * Presenter on the shared dictionary template whose NumberPrikaz relation is picked from the
 * DictionaryHeatPrikazPresenter dictionary. Picking an entry copies its link, number and date into
 * the current row, and fills the begin and end dates only where they are still empty. The
 * FIND_REPORT operation looks up the task of the first selected record in a background command and
 * keeps any saved-form link it finds in a captured variable. The completion callback then either
 * opens that saved form or warns that no report was found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.Views.UI.Dictionary.Heat;
using Allabex.Svod.DomainModels.Dictionary.Heat;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Svod.DomainPresenters.Tasks;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat
{
    /// <summary>Презентер справочника "Задания-приказы"</summary>
    public class DictionaryHeatTaskPrikazPresenter : BaseDictionaryPresenterTemplate<IDictionaryHeatTaskPrikazView, DictionaryHeatTaskPrikazModel>
    {
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            string relId = selectingViewArgs.RelationID;

            // NumberPrikaz is the only relation with a picker in this presenter.
            if (relId == "NumberPrikaz")
            {
                return new SelectablePresenterKey(typeof(DictionaryHeatPrikazPresenter));
            }
          
            // Any other relation ID gets null rather than the base template's key.
            return null;
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, Allabex.Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
        {
            string relId = modifyingContext.RelationID;

            if (relId == "NumberPrikaz")
            {
                // Current is the grid row index, and only the first selected entry is read.
                System.Data.DataRow taskPrikaz = SimpleModel.Data.Rows[System.Convert.ToInt32(modifyingContext.Current)];
                taskPrikaz["LINK_PRIKAZ"] = selectedValues[0]["LINK_PRIKAZ"];
                taskPrikaz["NUMBER"] = selectedValues[0]["NUMBER"];
                taskPrikaz["DATE"] = selectedValues[0]["DATE"];
          
                // Dates already in the row are kept. DATE_BEGIN and DATE_END from the picked entry
                // fill only fields that are DBNull or empty, so a BEGIN_DATE entered earlier
                // survives picking a new number.
                if (Allabex.Core.Utils.Utils.IsDBNullOrEmpty(taskPrikaz["BEGIN_DATE"]))
                { 
                    taskPrikaz["BEGIN_DATE"] = selectedValues[0]["DATE_BEGIN"];
                }
                if (Allabex.Core.Utils.Utils.IsDBNullOrEmpty(taskPrikaz["END_DATE"]))
                { 
                    taskPrikaz["END_DATE"] = selectedValues[0]["DATE_END"];
                }
                taskPrikaz.EndEdit(); 
            }

            View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }

        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            string operationCode = args.OperationCode;

            if (operationCode == "FIND_REPORT")
            {
                // Only the first object link is looked up. When the model has no such record,
                // nothing happens, and the base handling is still skipped.
                var row = this.SimpleModel.GetRecord(args.ObjectLinks[0], string.Empty);
                if (row != null)
                {                    
                    // The task link is read before the command starts. phSavedFormLink stays null
                    // unless the background step finds a saved form.
                    int phTaskLink = Convert.ToInt32(row["LINK_TASK"]);
                    int? phSavedFormLink = null;
                    BeginBackgroundCommand("Поиск отчета",
                        BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] parameters) =>
                        {
                            // The first row of the loaded task description is checked for a
                            // non-empty LINK_SAVED_FORM.
                            System.Data.DataRow taskRow = DomainModels.Abstract.LoadDataModel2.GetTaskDescription(bghandler, phTaskLink, new DomainModels.Abstract.LoadDataContext2(DataSource, false)).Rows[0];                            
                            if (taskRow != null && !Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(taskRow["LINK_SAVED_FORM"]))
                            {                                
                                phSavedFormLink = System.Convert.ToInt32(taskRow["LINK_SAVED_FORM"]);
                            }
                            result = null;
                            return true;
                        }).OnCompleted((s2, e2) =>
                            {
                                // The completion callback runs after the background step, so it
                                // sees whatever that step stored in the captured variable.
                                if (phSavedFormLink.HasValue)
                                {
                                    SavedFormTasks.OpenSavedFormByLink(SimpleModel, phSavedFormLink.Value);
                                }
                                else
                                {
                                    // Without a saved-form link, a warning box is shown and
                                    // nothing is opened.
                                    Allabex.Core.Utils.ChooseBox.Show("Не удалось найти отчет", "Внимание", Allabex.Core.Utils.ChooseBoxButtons.Close, Allabex.Core.Utils.ChooseIcons.Warning);
                                }
                            }).OnFailed((s2, e2) =>
                            {
                                Tasks.Tasks.SaveAndShowSvodError("Ошибка при поиске отчета", e2);
                            })
                        );
                    return;
                }

                // FIND_REPORT never reaches the base handling, whether or not the record was
                // found.
                return;
            }
            
            base.BackgroundOperation(args);
        }
    }
}
