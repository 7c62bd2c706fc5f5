using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters.Reports;
using Allabex.Core.Exceptions;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Storage;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.ServiceHelper;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.DomainModels.Dictionary.UniDict;
using Allabex.Svod.DomainModels.ReportStruct;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Options;
using Allabex.Svod.DomainObjects.ModelIdentifiers.ReportStruct;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters.Options;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.ReportStruct;
using Allabex.Svod.Views.UI.Report;
using Allabex.Webservice.Lib;

namespace Allabex.Svod.DomainPresenters.Presenters.ReportStruct
{
    /// <summary>
    /// Презентер модели структуры отчетности
    /// </summary>
    public class ReportStructPresenter : BaseSvodSimplePresenter<IReportStructView, ReportStructModel>
    {
        #region Overrides

        /// <summary>
        /// Получить ключ селектируемого презентера для выделенных объектов
        /// </summary>
        /// <param name="selectingViewEventArgs">Параметры выделения объектов моделью</param> 
        /// <returns>Ключ презентера</returns>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewEventArgs)
        {
            // Maps each selection RelationID to the presenter that shows the choices. The key's
            // second argument is the relation name that presenter works under, so FORM_LIST and
            // DICTIONARY_FORM_GROUP both open the form-group dictionary under
            // DICTIONARY_FORM_GROUP.
            switch (selectingViewEventArgs.RelationID)
            {
                case "UNIDICT_SELECT":
                    // The universal-dictionary picker gets no outcome identifier or frame context
                    // here, unlike the dictionary relations below, which open in an application
                    // frame with their own title.
                    return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter), "UNIDICT_SELECT");

                case "FORM_LIST":
                case "DICTIONARY_FORM_GROUP":
                    return new SelectablePresenterKey(typeof(ReportStructGroupsDictionaryPresenter), "DICTIONARY_FORM_GROUP",
                                                      selectingViewEventArgs.OutcomeIdentifier,
                                                      new FrameContext(Core.Views.Abstract.Frame.FrameType.Application)
                                                          {
                                                              FrameInfo = new FrameInfo { Text = "Справочник групп форм" }
                                                          });

                case "CHECK_SUMS_SELECT":
                    // Current must be a Dictionary<string, object> holding LINK. OnSaved builds
                    // such a dictionary with the copy-source form under LINK, so the check-sum
                    // list offered then belongs to that form.
                    var link = Convert.ToInt32(((Dictionary<string, object>) selectingViewEventArgs.Current)["LINK"]);

                    // The relation name is null and only LinkForm is set in the identifier; the
                    // rules chosen come back to OnValuesSelected under CHECK_SUMS_SELECT.
                    return new SelectablePresenterKey(typeof(CheckSumsSelectPresenter), null, new CheckSumsSelectIdentifier { LinkForm = link });

                case "DICTIONARY_EOD":
                    return new SelectablePresenterKey(typeof(DictionaryEODPresenter), selectingViewEventArgs.RelationID, selectingViewEventArgs.OutcomeIdentifier,
                                                      new FrameContext(Core.Views.Abstract.Frame.FrameType.Application)
                                                          {
                                                              FrameInfo = new FrameInfo { Text = "Справочник ЭОД" }
                                                          });

                case "DICTIONARY_ATTRIBUTE":
                    return new SelectablePresenterKey(typeof(AttributesDictionaryPresenter), selectingViewEventArgs.RelationID, selectingViewEventArgs.OutcomeIdentifier,
                        new FrameContext(Core.Views.Abstract.Frame.FrameType.Application)
                        {
                            FrameInfo = new FrameInfo { Text = "Справочник атрибутов" }
                        });
                case "PRINT_SETTINGS":
                    // Current is unboxed straight to int, so it must hold a boxed Int32; any other
                    // numeric type throws InvalidCastException.
                    return new SelectablePresenterKey(typeof(PrintOptionsPresenter), "PRINT_OPTIONS",
                                                      new PrintOptionsIdentifier((int) selectingViewEventArgs.Current),
                                                      new FrameContext(Core.Views.Abstract.Frame.FrameType.Application)
                                                          {
                                                              FrameInfo = new FrameInfo { Text = "Настройки печати" }
                                                          });


                // Any other relation, including ID_PRINT_TEMPLATE_SELECT and SVOD_FILES handled in
                // OnValuesSelected, falls back to the generic dictionary presenter keyed by the
                // relation name itself.
                default:
                    return new SelectablePresenterKey(typeof(Svod.DomainPresenters.Presenters.Dictionary.Abstract.BaseDictionaryPresenter), selectingViewEventArgs.RelationID);

            }


        }

        /// <summary>
        /// Выбраны объекты
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="selectedValues">Выделенные объекты</param>
        /// <param name="modifyingContext">Контекст выделенных объектов</param>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            // Stays false unless a branch sets it, and View.Select at the end runs only when it is
            // true. DICTIONARY_EOD, ID_PRINT_TEMPLATE_SELECT and CHECK_SUMS_SELECT never set it,
            // so the view is not reselected after them.
            bool needUpdate = false;
            switch (modifyingContext.RelationID)
            {
                case "DICTIONARY_ATTRIBUTE":
                    // For this relation Current is the DataTable the attributes were chosen for.
                    // Form attributes go through the model's ModifyFormTaskAttribute one by one;
                    // any other table gets new rows from SelectedAttribute.
                    var currentTable = (DataTable) modifyingContext.Current;
                    // Это не атрибут формы
                    if (!Equals(currentTable, SimpleModel.TabAttributeForm))
                    {
                        // Passes SimpleModel as the outcome info and no extra parameters.
                        SelectedAttribute(currentTable, selectedValues, SimpleModel, null);
                    }
                    else
                    {
                        // Это выделение атрибутов формы
                        foreach (var attrSelect in selectedValues)
                        {
                            // Each chosen attribute is handed to the model separately, in
                            // selection order.
                            SimpleModel.ModifyFormTaskAttribute(attrSelect);
                            needUpdate = true;
                        }

                    }
                    // Set whichever branch ran and even for an empty selection, so an attribute
                    // selection always ends in View.Select.
                    needUpdate = true;
                    break;

                case "UNIDICT_SELECT":
                    // Only the first selected value is used, and the flag is true only when
                    // Current was a DataRow that got filled.
                    needUpdate = SelectedUniDict(modifyingContext.Current, selectedValues);
                    break;

                case "DICTIONARY_FORM_GROUP":
                    foreach (var group in selectedValues)
                    {
                        // Each chosen group is handed to the model; an empty selection leaves
                        // needUpdate false and the view is not reselected.
                        SimpleModel.ModifyFormGroup(group);
                        needUpdate = true;
                    }
                    break;

                case "CHECK_SUMS_SELECT":
                    {
                        // Collects the LINK_RULE ids of the chosen rules, each unboxed to int.
                        // With nothing selected the list is null rather than empty, and that null
                        // is passed on to CopyKSRules as is.
                        var linkRules = selectedValues.Count > 0
                                            ? selectedValues.Select(i => (int) ((Dictionary<string, object>) i)["LINK_RULE"]).
                                                  ToList()
                                            : null;

                        // When the selection was started from OnSaved, Current is the dictionary
                        // built there: LINK_FORM is this form, NAME its name from TabForm and LINK
                        // the form the structure was copied from.
                        var cur = (Dictionary<string, object>) modifyingContext.Current;
                        var sourceFormLink = Convert.ToInt32(cur["LINK_FORM"]);
                        var destinationFormName = cur["NAME"].ToString();
                        var destinationFormLink = Convert.ToInt32(cur["LINK"]);

                        // The copy runs in the background and nothing in the local model changes,
                        // so this branch leaves needUpdate false.
                        CopyKSRules(sourceFormLink, destinationFormName, destinationFormLink, linkRules);
                        break;
                    }
                case "FORM_LIST":
                    {
                        // Requires at least one selected value; only the first is used, and it
                        // must be a SerializableDictionary<string> holding CODE and a DateTime
                        // under BEGIN_DATE.
                        var kvp = (SerializableDictionary<string>) selectedValues[0];
                        var beginDate = (DateTime) kvp["BEGIN_DATE"];

                        // Builds a label of the form CODE(dd.MM.yyyy), with day and month padded
                        // to two digits and the year to four.
                        var fullName = String.Format("{0}({1:00}.{2:00}.{3:0000})", kvp["CODE"], beginDate.Day,
                                                     beginDate.Month, beginDate.Year);

                        // The branch only asks for confirmation: Yes sets needUpdate, so the
                        // selection goes on to View.Select, and No ends it with nothing changed.
                        if (ChooseBox.Show(String.Format("Копировать правила КС в форму {0}?", fullName), "Внимание",
                                           ChooseBoxButtons.YesNo, ChooseIcons.QuestionWarning) == ChooseBoxDialogResult.Yes)
                            needUpdate = true;
                        break;
                    }
                case "DICTIONARY_EOD":
                    // The first selected item carries two lists of DataRow, exchange formats and
                    // their type descriptions; the casts throw if either key holds anything else.
                    var formatList = (List<DataRow>)((Dictionary<String, Object>)selectedValues[0])["LINK_EXCHANGE_FORMAT"];
                    var formatDesc = (List<DataRow>)((Dictionary<String, Object>)selectedValues[0])["TYPE"];

                    foreach (DataRow item in formatList)
                    {
                        // Imported format rows are marked Modified so a save sees them as changes;
                        // description rows are imported without that mark.
                        DataSetUtils.ImportRow(SimpleModel.FormatList, item).SetModified();
                    }

                    foreach (DataRow item in formatDesc)
                    {
                        DataSetUtils.ImportRow(SimpleModel.FormatDescription, item);    
                    }

                    // Instead of View.Select, the view is put into edit state here, and needUpdate
                    // stays false for this relation.
                    View.SetEditState(true);
                    break;
                    #region ID_PRINT_TEMPLATE_SELECT

                case "ID_PRINT_TEMPLATE_SELECT":
                    foreach (var item in selectedValues)
                    {
                        // One print-template row per chosen template: CODE is copied, and NAME is
                        // used for both TEMPLATE and NOTE. The code here calls EndEdit on the row
                        // NewPrintTemplate returns and does not add it to a table itself.
                        var newRow = SimpleModel.NewPrintTemplate();

                        newRow["CODE"] = ((Dictionary<String, Object>)item)["CODE"];
                        newRow["TEMPLATE"] = ((Dictionary<String, Object>)item)["NAME"];
                        newRow["NOTE"] = ((Dictionary<String, Object>)item)["NAME"];

                        newRow.EndEdit();
                    }

                    break;

                    #endregion

                case "SVOD_FILES":
                    {
                        // Set before the loop, so the view is reselected even when every chosen
                        // file was already listed.
                        needUpdate = true;
                        foreach (var item in selectedValues)
                        {
                            // Skips a file whose LINK_FILE already has a row, so choosing a file
                            // that is already listed adds nothing. The value goes into the filter
                            // expression as plain text with no quotes around it.
                            if (SimpleModel.TabFiles.Select(String.Format("[LINK_FILE] = {0}"
                                , ((Dictionary<String, Object>) item)["LINK_FILE"])).Length == 0)
                            {
                                var newRow = SimpleModel.TabFiles.NewRow();

                                newRow["LINK_FILE"] = ((Dictionary<String, Object>)item)["LINK_FILE"];
                                newRow["NAME"] = ((Dictionary<String, Object>)item)["NAME"];
                                // New file rows are tied to the current form through the model's
                                // OutcomeIdentifier.Link.
                                newRow["LINK_FORM"] = SimpleModel.OutcomeIdentifier.Link;

                                newRow.EndEdit();
                                SimpleModel.TabFiles.Rows.Add(newRow);
                            }
                        }
                        break;
                    }
            }

            if (needUpdate)
                View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }

        /// <summary>
        /// Копирование правил КС в структуре отчетности в заданную форму
        /// </summary>
        /// <param name="destinationFormLink">Целевая форма</param>
        /// <param name="destinationFormName">Имя целевой формы</param>
        /// <param name="sourceFormLink">Форма из которой копируем правила</param>
        /// <param name="rules">Идентификаторы правил КС</param>
        private void CopyKSRules(int destinationFormLink, String destinationFormName, int sourceFormLink, List<int> rules)
        {
            // Runs the copy on a background handler. The lambda's result stays null and true marks
            // success; OnCompleted then shows a message naming destinationFormName, and OnFailed
            // reports the error. The parameters reach CopyInsideKSRules unchanged, and rules is
            // null when nothing was chosen.
            BeginBackgroundCommand(String.Format("Копирование правил в форму {0}...", destinationFormName),
                 BghInViewContextBuilder.FromBackgroundCommand(
                     (IBackgroundHandler bgh, out object result, object[] p) =>
                     {
                         result = null;
                         Svod.DomainModels.Abstract.SaveDataModel.CopyInsideKSRules(bgh, DataSource, sourceFormLink,
                                                                                 destinationFormLink, rules);
                         return true;
                     })
                     .OnCompleted((s, e) => ChooseBox.Show(
                         String.Format("Правила успешно скопированы в форму {0}", destinationFormName),
                         "Внимание",
                         ChooseBoxButtons.OK,
                         ChooseIcons.InformationWarning))
                    .OnFailed((s, e) => Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e.Message, e)),
                 null);

        }

        /// <summary>
        /// Подключение обработчиков при открытии окна структуры отчетности
        /// </summary>
        /// <param name="viewState">Тип открытия окна</param>
        public override void OnOpened(Core.Views.ViewStates.IViewState viewState)
        {
            // Attaches the save-button handlers before the base open runs; OnReloaded attaches
            // them again after each complete reload.
            AddSaveButtonHandler();

            base.OnOpened(viewState);
        }

        /// <summary>
        /// Снятие обработчиков при закрытии окна структуры отчетности
        /// </summary>
        public override void OnClosed()
        {
            // Detaches the same set of handlers that AddSaveButtonHandler attaches, then runs the
            // base close.
            RemoveSaveButtonHandlers();
            base.OnClosed();
        }
        /// <summary>
        /// Закрытие окон таблиц формы и переподключение обработчиков после перечитывания данных
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="args">Параметры окончания чтения данных</param>
        public override void OnReloaded(object sender, ReloadCompleteEventArgs args)
        {
            // Only a complete reload closes the table windows of this form and reattaches the
            // handlers; for any other state only the base handler runs.
            if (args.CompleteState == CompleteState.Complete)
            {
                // Closes the view of each open table-structure presenter that belongs to this
                // form; presenters without a view are skipped.
                var reportTablePresenters = GetReportTablePresenters();
                foreach (var presenter in reportTablePresenters)
                {
                    var view = presenter.View;
                    if (view != null)
                    {
                        view.CloseView();
                    }
                }

                // AddSaveButtonHandler guards its own RowDeleting subscription, so calling it
                // again here does not double that handler.
                AddSaveButtonHandler();
            }
            base.OnReloaded(sender, args);
        }

        /// <summary>
        /// Добавление обработчика событий на кнопку сохранения изменений
        /// </summary>
        private void AddSaveButtonHandler()
        {
            // Ties each model table to the view's save button through BaseSvodPresenterUtils. This
            // list of twelve tables must stay in step with RemoveSaveButtonHandlers, which
            // detaches the same tables.
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.FormatDescription);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.FormatList);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.TabAutofill);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.TabAttributeTable);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.TabAttributeCol);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.TabAttributeForm);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.TabAttributeFormSelf);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.TabForm);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.TabColFill);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.TabColBudget);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.TabFormPrint);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.TabCellStatic);

            // Removing before adding leaves at most one PrintTemplate_RowDeleting subscription
            // from this method, which runs both on open and after every complete reload.
            SimpleModel.TabFormPrint.RowDeleting -= PrintTemplate_RowDeleting;
            SimpleModel.TabFormPrint.RowDeleting += PrintTemplate_RowDeleting;
        }


        /// <summary>
        /// Удаление обработчика событий со кнопки сохранения изменений
        /// </summary>
        private void RemoveSaveButtonHandlers()
        {
            // Mirrors AddSaveButtonHandler table by table; a table added there must also be
            // removed here.
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.FormatDescription);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.FormatList);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.TabAutofill);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.TabAttributeTable);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.TabAttributeCol);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.TabAttributeForm);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.TabAttributeFormSelf);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.TabForm);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.TabColFill);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.TabColBudget);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.TabFormPrint);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.TabCellStatic);

            // Only removed, not re-added, so deleting print rows after close no longer touches
            // TemplatesValues.
            SimpleModel.TabFormPrint.RowDeleting -= PrintTemplate_RowDeleting;
        }

        /// <summary>
        /// Удаление имени шаблона из списка при удалении печатного шаблона
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Параметры удаления строки</param>
        private void PrintTemplate_RowDeleting(object sender, DataRowChangeEventArgs e)
        {
            // Reads TEMPLATE of the row being deleted and drops that name from TemplatesValues.
            // This keeps the list in step with rows removed from TabFormPrint.
            var templateName = e.Row["TEMPLATE"].ToString();
            SimpleModel.TemplatesValues.Remove(templateName);
        }

        /// <summary>
        /// Все окна структуры отчетности будут пересохранены при сохранении головной формы
        /// </summary>
        /// <returns>Результат сохранения</returns>
        public override bool OnSaving()
        {
            // This view gets BeforeSave first, then each open table view of the same form, all
            // before the base save starts; table presenters without a view are skipped.
            View.BeforeSave();
            foreach (var presenter in GetReportTablePresenters())
            {
                if (presenter.View != null)
                    presenter.View.BeforeSave();
            }

            return base.OnSaving();
        }

        /// <summary>
        /// Runs the base saved handling and then, only for a SvodSaveResult with ErrorID 0,
        /// refreshes opened report-structure dictionaries and, when the model holds CopyLink,
        /// offers to copy check-sum rules from that form.
        /// </summary>
        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            // ForceDelete is cleared before anything else, whatever the outcome of the save.
            SimpleModel.ForceDelete = false;
            base.OnSaved(sender, args);

            var result = args.SaveResult as SvodSaveResult;
            // A result of another type, or a non-zero ErrorID, ends here after the base handling.
            if (result == null || result.ErrorID != 0) return;

            //Обновление открытых справочников
            ReportStructDictionaryPresenter.TryReloadOpenedPresenter<ReportStructDictionaryPresenter,
                    ReportStructDictionaryModel, IReportStructDictionaryView>(DataSource, "REPORT_GENERATOR");

            // CopyLink is read and cleared before the prompt, so the offer appears once per copy
            // even when the answer is No.
            if (SimpleModel.CopyLink != null)
            {
                var fromLink = SimpleModel.CopyLink.Value;
                //Правила кс
                SimpleModel.CopyLink = null;

                // Yes starts a CHECK_SUMS_SELECT selection with this form's link and name and the
                // copy source under LINK. GetSelectablePresenterKey turns LINK into the list of
                // rules to choose from, and OnValuesSelected reads the same dictionary to copy
                // them. TabForm must have a first row for NAME.
                if (ChooseBox.Show("Скопировать контрольные соотношения?", "Внимание",
                    ChooseBoxButtons.YesNo,
                    ChooseIcons.InformationWarning) == ChooseBoxDialogResult.Yes)
                    OnValuesSelecting(new SelectingViewEventArgs("CHECK_SUMS_SELECT",
                                                                 new Dictionary<string, object>
                                                                     {
                                                                         {
                                                                             "LINK_FORM",
                                                                             SimpleModel.OutcomeIdentifier.Link
                                                                             },
                                                                         {
                                                                             "NAME",
                                                                             SimpleModel.TabForm.Rows[0]["NAME"].ToString
                                                                                 ()
                                                                             },
                                                                         {
                                                                         "LINK", fromLink
                                                                         }
                                                                     }));
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Событие открытия формы КС
        /// </summary>
        /// <param name="sender">объект вызвавший событие</param>
        /// <param name="args">Параметры события</param>
        private void reportView_OpenReportFormCheckSums(IReportStructView sender, OpenReportFormCheckSumsEventArgs args)
        {
            // Opens the check-sum document of the form given by the event under
            // CHECK_SUMS_DOCUMENT_INSIDE, using the form code as the name.
            var presenter =
                this.ResolveSimplePresenter<CheckSumsPresenter>("CHECK_SUMS_DOCUMENT_INSIDE",
                                                           new CheckSumsIdentifier
                                                               {
                                                                   FormLink = args.FormLink,
                                                                   Name = args.FormCode
                                                               });
            // Opening starts with no completion or failure callbacks from this presenter.
            presenter.BeginOpen(null, null);
        }

        /// <summary>
        /// Событие открытия вкладки
        /// </summary>
        /// <param name="sender">объект вызвавший событие</param>
        /// <param name="args">Параметры события</param>
        private void reportView_OpenReportTableStruct(IReportStructView sender, OpenReportTableStructEventArgs args)
        {
            // Opens a table-structure presenter inside the container supplied by the view. Its
            // identifier carries FormLink, which GetReportTablePresenters later compares with this
            // form's link to find it again.
            var presenter = DomainProvider.ResolvePresenter<ReportTableStructPresenter>(DataSource,
                                                                         new ReportTableStructIdentifier {TableLink = args.TableLink, FormLink = args.FormLink, Date = args.Date},
                                                                         new HostContainerContext(args.Container));

            presenter.BeginOpen(null, null);
        }
        # region DeleteTableFromReportStruct
        private void reportView_DeleteTableFromReportStruct(IReportStructView sender, DeleteTableFromReportStructEventArgs args)
        {
            var tableLink = args.TableLink;
            // Only the table link from the event is passed; the removal itself is done by the
            // model.
            SimpleModel.DeleteTableFromReportStruct(tableLink);
        }
        # endregion

        #region LoadPrintTemplate
        private void reportView_LoadPrintTemplate(IReportStructView sender, LoadPrintTemplateEventArgs args)
        {
            // Null, empty or whitespace-only names end the handler with nothing loaded; the second
            // check catches names that are empty only after Trim.
            if (String.IsNullOrEmpty(args.TemplateName)) return;

            var templateName = args.TemplateName.Trim();
            if (String.IsNullOrEmpty(templateName)) return;

            if (args.Type == LoadPrintTemplateEventArgs.LoadType.OpenInTM)
            {
                // OpenInTM hands the trimmed name to the template-manager task under the key name,
                // and no background command is started.
                TaskProvider.Tasks["Reports.TemplateManager.OpenTemplateName"].Execute(new Dictionary<String,Object>{{"name",templateName}});
            }
            else
            {

                BeginBackgroundCommand("Загрузка печатного шаблона...",
                    BghInViewContextBuilder.FromBackgroundCommand(
                        (IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                        {
                            result = null;

                            // The load type picks what is fetched: the template types load only
                            // the template text, OnlyProcedure loads only the procedure, and Both
                            // loads both; any other value loads neither.
                            bool needLoadTemplate = false;
                            bool needLoadProcedure = false;

                            switch (args.Type)
                            {
                                case LoadPrintTemplateEventArgs.LoadType.OnlyTemplate:
                                case LoadPrintTemplateEventArgs.LoadType.OnlyTemplateReferal:
                                case LoadPrintTemplateEventArgs.LoadType.OpenInTM:
                                    needLoadTemplate = true;
                                    needLoadProcedure = false;
                                    break;

                                case LoadPrintTemplateEventArgs.LoadType.OnlyProcedure:
                                    needLoadTemplate = false;
                                    needLoadProcedure = true;
                                    break;

                                case LoadPrintTemplateEventArgs.LoadType.Both:
                                    needLoadTemplate = true;
                                    needLoadProcedure = true;
                                    break;
                            }

                            if (needLoadTemplate)
                            {
                                // The developer template is fetched with the trimmed name. Each
                                // row of the first returned table adds its TEXT as one line to
                                // TemplateContent; with no table, TemplateContent is left as it
                                // was.
                                var adapter = new TemplateManagerAdapter();
                                // ШАБЛОН ПРОГРАММИСТА
                                var c = CommandArgumentsBuilder.Create(templateName);
                                c.SetConnectionSettings(SimpleModel.ConnectionSettings);
                                // The command uses the background handler's cancel token when
                                // there is one, otherwise a fresh Guid.
                                var loadTemplateTextOutcome =
                                    DomainProxy.ExecuteCancellableCommand(
                                    bgHandler != null ? bgHandler.CancelToken : Guid.NewGuid()
                                    , adapter.SaveTemplateToScript, c);

                                if (loadTemplateTextOutcome != null &&
                                    loadTemplateTextOutcome.Data != null &&
                                    loadTemplateTextOutcome.Data.Tables.Count > 0)
                                {
                                    var resultTable = loadTemplateTextOutcome.Data.Tables[0];
                                    args.TemplateContent = new StringBuilder();
                                    foreach (DataRow row in resultTable.Rows)
                                    {
                                        args.TemplateContent.AppendLine(row["TEXT"].ToString());
                                    }
                                }
                                
                                // ШАБЛОН АДМИНИТРАТОРА
                                if (SvodApplication.IsAllabexDb || SimpleModel.IsExport2DataSource)
                                {
                                    // The administrator template, built with the extra true
                                    // argument, is fetched only for the Allabex database or when
                                    // the model uses the second export source. Its lines go to
                                    // TemplateContentPg in the same way.
                                    var c2 = CommandArgumentsBuilder.Create(templateName, true);
                                    c2.SetConnectionSettings(SimpleModel.ConnectionSettings);
                                    var adminTemplateTextOutcome =
                                        DomainProxy.ExecuteCancellableCommand(
                                        bgHandler != null ? bgHandler.CancelToken : Guid.NewGuid()
                                        , adapter.SaveTemplateToScript, c2);

                                    if (adminTemplateTextOutcome != null &&
                                        adminTemplateTextOutcome.Data != null &&
                                        adminTemplateTextOutcome.Data.Tables.Count > 0)
                                    {
                                        var resultTable = adminTemplateTextOutcome.Data.Tables[0];
                                        args.TemplateContentPg = new StringBuilder();
                                        foreach (DataRow row in resultTable.Rows)
                                        {
                                            args.TemplateContentPg.AppendLine(row["TEXT"].ToString());
                                        }
                                    }
                                }

                            }

                            // The procedure text is fetched only when the load type asks for it
                            // and the event names a procedure.
                            if (needLoadProcedure && !String.IsNullOrEmpty(args.Procedure))
                            {
                            
                                args.ProcedureContent = LoadDataModel2.GetProcedureContent(bgHandler,
                                    args.Procedure,
                                    new LoadDataContext2(DataSource));
                            }

                            // When a form row exists, FileName becomes the form's export prefix
                            // followed by the template name as given in the event, not the trimmed
                            // copy. For example, prefix EXP_ and name T1 give EXP_T1; without a
                            // prefix row FileName keeps its value.
                            if (SimpleModel.TabForm.Rows.Count > 0)
                            {
                                var code = SimpleModel.TabForm.Rows[0]["CODE"].ToString();

                                var template = Svod.DomainModels.Abstract.LoadDataModel2.GetFormExportTemplatePrefix(bgHandler,
                                                                code,
                                                                 new LoadDataContext2(DataSource));

                                if (template != null && template.Rows.Count > 0)
                                {
                                    args.FileName = string.Format("{0}{1}", template.Rows[0]["PREFIX"], args.TemplateName);
                                }
                            }
                            
                            // Every result travels back in args itself, which OnCompleted hands to
                            // the view through AfterLoadPrintTemplate; failures go to
                            // SaveAndShowSvodError instead.
                            return true;
                        }
                        )
                        .OnCompleted((s2, e2) => { sender.AfterLoadPrintTemplate(args); })
                        .OnFailed((s3, e3) => Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3)),
                        null);
            }
        }
        #endregion

        #region generate
        private void reportView_Generate(IReportStructView sender, EventArgs args)
        {
            BeginBackgroundCommand("Генерация таблиц...",
                BghInViewContextBuilder.FromBackgroundCommand(
                    (IBackgroundHandler bgHandler, out object result, object[] p) =>
                    {
                        result = null;

                        // Sends only tables with a positive TableLink that are not marked deleted,
                        // so tables without a stored link are left out of generation.
                        LoadDataModel2.GenerateReportTablesStructures(bgHandler,
                                                                      SimpleModel.ReportTables.Where(
                                                                          t =>
                                                                          t.TableLink > 0 &&
                                                                          !t.TableDesc.WasDeleted).
                                                                          Select(t => t.TableLink).
                                                                          ToList(), new LoadDataContext2(DataSource));
                        return true;
                    }).
                    OnFailed((s2, e2) => Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e2.Message, e2)),
                null);
        }
        #endregion
        #region UpdateReportLock

        private void reportView_UpdateReportLock(IReportStructView sender, EventArgs args)
        {
            BeginBackgroundCommand("Блокировка формы...",
                BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] p) =>
                {
                    result = null;

                    // The lock is set only in develop mode; otherwise the command completes having
                    // done nothing. EntityID must hold a value, since reading Value of an empty
                    // nullable throws InvalidOperationException.
                    if (SimpleModel.IsDevelop)
                    {
                        /// - Синхронизируем блокировку формы.
                        LoadDataModel2.SetObjectLock(bgHandler, SimpleModel.OutcomeIdentifier.Link, true,
                            SimpleModel.EntityID.Value,
                            new LoadDataContext2(DataSource));
                    }
                    return true;
                })
                .OnFailed((s3, e3) => Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3)),
                null);
        }

        private void reportView_ReleaseReportLock(IReportStructView sender, EventArgs args)
        {
            BeginBackgroundCommand("Снятие блокировки структуры формы...",
                BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] p) =>
                {
                    result = null;

                    // Release runs regardless of develop mode and also needs EntityID to have a
                    // value.
                    LoadDataModel2.ReleaseObjectLock(bgHandler, SimpleModel.OutcomeIdentifier.Link, SimpleModel.EntityID.Value,
                        new LoadDataContext2(DataSource));
                    return true;
                })
                .OnFailed((s2, e2) => Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e2.Message, e2)),
                null);


        }
        #endregion
        #region LoadFile

        private void reportView_LoadFile(IReportStructView sender, Views.UI.Dictionary.Abstract.LoadFileEventArgs args)
        {
            // Nothing happens when the model has no file table. Otherwise each file of the event
            // becomes a SvodLoadFileArguments with no parent type, and the list goes to
            // BaseSvodPresenterUtils.LoadFile with this presenter and the view.
            if(SimpleModel.TabFiles != null)
            {
                List<SvodLoadFileArguments> loadFileList = args.Files.Select(file => new SvodLoadFileArguments
                {
                    FileLink = file.FileLink,
                    FileName = file.FileName,
                    ParentType = SvodFileParentType.None,
                    PathToSave = file.PathToSave
                }).ToList();
                BaseSvodPresenterUtils.LoadFile(this, sender, loadFileList);
            }
        }


        #endregion

        public override void SubscribeToViewEvents()
        {
            // The base subscriptions come first. Each handler added here has a matching removal in
            // UnsubscribeFromViewEvents, and the two lists must be kept in step.
            base.SubscribeToViewEvents();

            View.OpenReportFormCheckSums += reportView_OpenReportFormCheckSums;
            View.OpenReportTableStruct += reportView_OpenReportTableStruct;


            View.DeleteTableFromReportStruct += reportView_DeleteTableFromReportStruct;
            View.LoadPrintTemplate += reportView_LoadPrintTemplate;
            View.Generate += reportView_Generate;
            View.UpdateReportLock += reportView_UpdateReportLock;
            View.ReleaseReportLock += reportView_ReleaseReportLock;
            View.LoadFile += reportView_LoadFile;

            View.LoadDataForNewTemplate += reportView_LoadDataForNewTemplate;
        }

        /// <summary>
        /// Данные для построения нового шаблона
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void reportView_LoadDataForNewTemplate(IReportStructView sender, EventArgs args)
        {
            // Finds any table whose name, compared ignoring case, matches another non-deleted
            // table with a different TableLink. For example, Total with link 5 and TOTAL with link
            // 7 stop the build.
            var table =
                SimpleModel.ReportTables.AllTables.FirstOrDefault(
                    t =>
                    SimpleModel.ReportTables.AllTables.Any(
                        t2 =>
                        !t2.WasDeleted && t2.TableLink != t.TableLink &&
                        String.Equals(t2.Name, t.Name, StringComparison.InvariantCultureIgnoreCase)));

            if (table != null)
            {
                // A clash stops the build with a message naming the form CODE from the first
                // TabForm row and the repeated name.
                ChooseBox.Show(
                    String.Format(
                            "Форма [{0}] содержит две таблицы с одинаковым наименованием - '{1}'.\r\nАвтоматическое построение шаблона невозможно",
                            SimpleModel.TabForm.Rows[0]["CODE"], table.Name), "Внимание", ChooseBoxButtons.OK, ChooseIcons.InformationWarning);

                return;
            }

            // Filled in the background and read in OnCompleted, with one DataSet per sidewall
            // dictionary link.
            var dicts = new SerializableDictionary<int, DataSet>();

            // A new print-template row is created here to read its LINK_PRINT_FORM, which is then
            // passed to CreateNewTemplate.
            var column = SimpleModel.NewPrintTemplate();
            var printFormLink = Convert.ToInt32(column["LINK_PRINT_FORM"]);

            BeginBackgroundCommand("Загрузка справочников",
                                   BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result,
                    object[] p) =>
                {
                    result = null;

                    // Skips deleted tables and tables with no sidewall dictionary. A dictionary
                    // shared by several tables is loaded once; for example, three tables on
                    // dictionary 12 cause one GetData call.
                    foreach (var table1 in SimpleModel.ReportTables.AllTables)
                    {
                        if(table1.WasDeleted) continue;
                        int dictLink;
                        if (table1.SidewallDictionLink != null)
                        {
                            dictLink = table1.SidewallDictionLink.Value;
                            if (!dicts.ContainsKey(dictLink))
                            {
                                var dict = UniDictModel.GetData(bghandler, DataSource, dictLink, null);
                                dicts.Add(dictLink, dict);
                            }
                        }
                    }
                    // On success the view builds the template from printFormLink and the loaded
                    // dictionaries; failures go to SaveAndShowSvodError.
                    return true;
                }).OnCompleted((s2, e2) => { sender.CreateNewTemplate(printFormLink, dicts); })
                    .OnFailed((s3, e3) => Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3)),
                                   null);
        }

        /// <summary>
        /// Удаление обработчика событий на презентере, а также
        /// удаление обработчика событий со кнопки сохранения изменений
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            // Removes exactly the handlers added in SubscribeToViewEvents, then lets the base
            // remove its own.
            View.OpenReportFormCheckSums -= reportView_OpenReportFormCheckSums;
            View.OpenReportTableStruct -= reportView_OpenReportTableStruct;
            View.DeleteTableFromReportStruct -= reportView_DeleteTableFromReportStruct;
            View.LoadPrintTemplate -= reportView_LoadPrintTemplate;
            View.Generate -= reportView_Generate;
            View.UpdateReportLock -= reportView_UpdateReportLock;
            View.ReleaseReportLock -= reportView_ReleaseReportLock;
            View.LoadFile -= reportView_LoadFile;
            View.LoadDataForNewTemplate -= reportView_LoadDataForNewTemplate;

            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// Обработчик события при неудачном построении
        /// </summary>
        /// <param name="sender">Объект вызвавший событие</param>
        /// <param name="error">Ошибка</param>
        protected override void OnBuildFailed(object sender, Exception error)
        {
            // Delegates to the static handler with this presenter's view, so a licensing error
            // appears in the view's HTML protocol.
            ProcessBuildFailedMessage(View, sender, error);
        }

        /// <summary>
        /// Обработка корректного формирования и вывода сообщения об ошибках
        /// </summary>
        /// <param name="view">Вид</param>
        /// <param name="sender">Поток, который вызвал событие</param>
        /// <param name="error">Возникшая ошибка</param>
        public static void ProcessBuildFailedMessage(IBaseSvodView view, object sender, Exception error)
        {
            // A LicensingException is shown as an HTML protocol only when a view is given; any
            // other error, or a licensing error without a view, goes to SaveAndShowSvodError.
            if (error is LicensingException && view != null)
            {
                var html = SvodHtmlProtocol.GetHtmlProtocol(new StringBuilder(String.Concat("<span class='error'>", error.Message, "</span>")), "Ограничение лицензии");
                view.ShowHtmlProtocol(html.ToString());
            }
            else
            {
                Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(error.Message, error);
            }

            // When the failure came from a background handler bound to a view context, its
            // operation is cancelled and that context, if any, is closed.
            var bgImcMessage = sender as IBackgroundHandlerInViewContext;
            if (bgImcMessage != null)
            {
                bgImcMessage.CancelOperation();

                var context = bgImcMessage.ViewContext;
                if (context != null)
                    context.Close();
            }
        }

        /// <summary>
        /// Добавление выбранных атрибутов в таблицу атрибутов
        /// </summary>
        /// <param name="table">Таблица атрибутов</param>
        /// <param name="selectedValues">Выделенные атрибуты</param>
        /// <param name="outcomeInfo">Информация о модели</param>
        /// <param name="additionalParameters">Дополнительные параметры</param>
        public void SelectedAttribute(DataTable table, DictionaryList selectedValues, IOutcomeInfo outcomeInfo, Dictionary<string, object> additionalParameters)
        {
            // Adds one row per selected attribute: LINK_ATTRIBUTE first, then columns merged from
            // the first matching row of AttributesDictionary, if one exists, then the default
            // values.
            foreach (var attribute in selectedValues)
            {
                var values = (Dictionary<string, object>) attribute;
                var newRow = table.NewRow();
                newRow["LINK_ATTRIBUTE"] = values["LINK_ATTRIBUTE"];

                var dictionaryRows = SimpleModel.AttributesDictionary.Select(String.Format("[LINK_ATTRIBUTE] = {0}", values["LINK_ATTRIBUTE"]));
                if (dictionaryRows.Length != 0)
                {
                    DataSetUtils.MergeRow(newRow, dictionaryRows[0]);
                }

                // Each default that is null, DBNull or empty is stored as DBNull. DEFAULT_VALUE
                // otherwise goes through Convert.ToDecimal, so non-numeric text throws;
                // HAS_OVERRIDE is written as false alongside these defaults.
                newRow["STRING"] = Core.Utils.Utils.IsNullOrDBNullOrEmpty(values["DEFAULT_STRING"]) ? DBNull.Value : values["DEFAULT_STRING"];
                newRow["VALUE"] = Core.Utils.Utils.IsNullOrDBNullOrEmpty(values["DEFAULT_VALUE"]) ? DBNull.Value : (object) Convert.ToDecimal(values["DEFAULT_VALUE"]);
                newRow["HAS_OVERRIDE"] = false;
                newRow["LINK_DICTION_ROW"] = Core.Utils.Utils.IsNullOrDBNullOrEmpty(values["DEFAULT_LINK_DICTION_ROW"]) ? DBNull.Value : values["DEFAULT_LINK_DICTION_ROW"];
                newRow["DICTION_VALUE"] = Core.Utils.Utils.IsNullOrDBNullOrEmpty(values["DEFAULT_DICTION_VALUE"]) ? DBNull.Value : values["DEFAULT_DICTION_VALUE"];

                // The owner column depends on the target table: the form link for
                // TabAttributeFormSelf, LINK_COL from additionalParameters for TabAttributeCol,
                // and TableLink from a ReportTableStructIdentifier for TabAttributeTable. Other
                // tables get no owner column.
                if (Equals(table, SimpleModel.TabAttributeFormSelf))
                {
                    newRow["LINK_FORM"] = SimpleModel.OutcomeIdentifier.Link;
                }
                else if (Equals(table, SimpleModel.TabAttributeCol))
                {
                    newRow["LINK_COL"] = additionalParameters["LINK_COL"];
                }
                else if (Equals(table, SimpleModel.TabAttributeTable))
                {
                    newRow["LINK_TABLE"] = ((ReportTableStructIdentifier) outcomeInfo.OutcomeIdentifier).TableLink;
                }

                // VISIBLE_VALUE copies the column that holds the value: VALUE for simple numbers,
                // STRING for simple strings, DICTION_VALUE for dictionary attributes. Any other
                // type pair leaves it unset.
                var attributeType = (SvodAttributeType) Convert.ToByte(values["TYPE_ATTRIBUTE"]);
                var valueType = (SvodAttributeValueType) Convert.ToByte(values["TYPE_DATA"]);
                switch (attributeType)
                {
                    case SvodAttributeType.Simple:
                        switch (valueType)
                        {
                            case SvodAttributeValueType.Number:
                                newRow["VISIBLE_VALUE"] = newRow["VALUE"];
                                break;
                            case SvodAttributeValueType.String:
                                newRow["VISIBLE_VALUE"] = newRow["STRING"];
                                break;
                        }
                        break;
                    case SvodAttributeType.Dictionary:
                        newRow["VISIBLE_VALUE"] = newRow["DICTION_VALUE"];
                        break;
                }

                // Rows are added one at a time, so an exception on a later attribute leaves the
                // earlier rows in the table.
                table.Rows.Add(newRow);
            }
        }

        /// <summary>
        /// Заполнение строки значением из универсального справочника
        /// </summary>
        /// <param name="current">Текущая строка</param>
        /// <param name="selectedValues">Выделенные значения справочника</param>
        /// <returns>Признак изменения строки</returns>
        public bool SelectedUniDict(object current, DictionaryList selectedValues)
        {
            // Only a DataRow is handled; anything else returns false, and the caller then skips
            // View.Select.
            var row = current as DataRow;
            if (row != null)
            {
                // DICTION_COL_ORDER picks the dictionary column to copy: 0 means CODE and any
                // other n means COLn, so 3 reads COL3 from the first selected item.
                var colOrder = Convert.ToByte(row["DICTION_COL_ORDER"]);
                var selected = (Dictionary<string, object>) selectedValues[0];

                row["LINK_DICTION_ROW"] = selected["LINK_DICTION_ROW"];
                row["DICTION_VALUE"] = selected[colOrder == 0 ? "CODE" : String.Concat("COL", colOrder)];
                row["VISIBLE_VALUE"] = row["DICTION_VALUE"];
                // Unlike SelectedAttribute, which writes false with the defaults, this sets
                // HAS_OVERRIDE to true; EndEdit then closes the row edit.
                row["HAS_OVERRIDE"] = true;
                row.EndEdit();
                return true;
            }

            return false;
        }

        #endregion

        #region Private
        /// <summary>
        /// Получение открытых презентеров таблиц текущей формы
        /// </summary>
        private IEnumerable<ReportTableStructPresenter> GetReportTablePresenters()
        {
            // Takes keys of loaded ReportTableStructModel instances whose extra key part is a
            // ViewContextIdentifier, and casts each OutcomeID to ReportTableStructIdentifier.
            var keys = ModelSeeker.FindModelKeys<ReportTableStructModel>().Where(key => key.AdditionalKeyPart is ViewContextIdentifier).ToList();
            var result = new List<ReportTableStructPresenter>();

            if (keys.Any())
            {
                // Keeps keys whose model is still found and whose FormLink equals this form's
                // link, then maps them to opened presenters. The result is an empty list, never
                // null, when nothing matches.
                var findedkeys = keys.Where(key => ModelSeeker.FindModel<ReportTableStructModel>(key) != null
                && ((ReportTableStructIdentifier)key.OutcomeID).FormLink == SimpleModel.OutcomeIdentifier.Link).ToList();
                if (findedkeys.Any())
                    result.AddRange(findedkeys.Select(DomainProvider.GetOpenedPresenter<ReportTableStructPresenter>));
            }

            return result;
        }
        #endregion

        #region Статика

        /// <summary>
        /// Открытие окна структуры
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="formLink">Ссылка на форму</param>
        /// <param name="copyLink">Ссылка на форму из которой копируется структура</param>
        public static void OpenReportStruct(DataSource dataSource, int formLink, int? copyLink)
        {

            // Resolves a presenter for formLink, with copyLink as the form to copy from or null,
            // and starts opening it with no callbacks.
            var presenter = DomainProvider.ResolvePresenter<ReportStructPresenter>(dataSource, new ReportStructIdentifier { Link = formLink, LinkCopyFrom = copyLink }, null);
            presenter.BeginOpen(null, null);
        }

        #endregion
    }
}
