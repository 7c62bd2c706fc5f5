/*
 * Drives the report-structure editor. It answers view events by opening sub-presenters, loading
 * print templates, dictionaries and conversion info in background commands, generating tables and
 * deleting them, and it applies values chosen in selection dialogs to the model's DataTables.
 * Print templates are cached in SimpleModel.Templates and evicted when a row of TabFormPrint is
 * deleted. Save-change handlers are attached to the model tables on open and after a successful
 * reload, and detached on close. Saving first runs BeforeSave on this view and on every opened
 * table-structure view of the same form. After a successful save, the CHECK_SUMS_SELECT relation
 * can be requested, and its dictionary keys are read both by GetSelectablePresenterKey and by
 * OnValuesSelected.
 */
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
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters.Reports;
using Allabex.Core.DomainObjects.OutcomeIdentifiers.Reports;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Exceptions;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;
using Allabex.Reports.DomainControllers;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Generator;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainObjects.MetaData;
using Allabex.Svod.DomainObjects.SaveResults;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Generator;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Report;
using Allabex.Webservice.Lib;

namespace Allabex.Svod.DomainPresenters.Presenters.Generator
{
    public partial class ReportStructPresenter : BaseSvodSimplePresenter<IReportStructView, ReportStructModel>
    {
        /// <summary>
        /// Opens the structure of one table inside the host container carried by the event, keyed
        /// by the table link, form link and date from the arguments, using this presenter's data
        /// source.
        /// </summary>
        private void reportView_OpenReportTableStruct(IReportStructView sender, OpenReportTableStructEventArgs args)
        {
            var presenter = DomainProvider.ResolvePresenter<ReportTableStructPresenter>(this.DataSource, new ReportTableStructIdentifier
                                                                        {
                                                                               TableLink = args.TableLink,
                                                                               FormLink = args.FormLink,
                                                                               Date = args.Date
                                                                        }, new HostContainerContext(args.Container));
            presenter.BeginOpen();
        }

        /// <summary>
        /// Resolves the check-sums presenter for one form through the "CHECK_SUMS_DOCUMENT_INSIDE"
        /// relation, passing the form link and using the form code as its name, then starts opening
        /// it.
        /// </summary>
        private void reportView_OpenReportFormCheckSums(IReportStructView sender, OpenReportFormCheckSumsEventArgs args)
        {
            var presenter = DomainResolvingMixin.ResolveSimplePresenter<CheckSumsPresenter>(this, "CHECK_SUMS_DOCUMENT_INSIDE", new CheckSumsIdentifier()
                {
                    FormLink = args.FormLink,
                    Name = args.FormCode
                });
            presenter.BeginOpen();
        }

        /// <summary>
        /// Handles the view's save request in two steps: first every report table model of this
        /// report that has a view attached gets BeforeSave, then the sender's own BaseSaveChanges
        /// starts the save, so table views are prepared before saving begins.
        /// </summary>
        private void reportView_TrySave(IReportStructView sender, ViewEventArgs args)
        {
            IOutcomeInfo currentOutcomeInfo = args.OutcomeInfo;
            // The cast assumes the outcome identifier is a ReportStructIdentifier; any other type
            // throws InvalidCastException before anything is saved.
            ReportStructIdentifier identifier = (ReportStructIdentifier)currentOutcomeInfo.OutcomeIdentifier;

            //Отдает найденные в базе модели
            List<ReportTableStructModel> reportTablesStructModel = this.SimpleModel.GetReportTables(identifier.Link);

            foreach (ReportTableStructModel item in reportTablesStructModel)
            {
                //Если модель когда то открывалась
                var attachedView = ModelUtils.GetView<IBaseSvodView>(item);

                // Table models that were never opened have no attached view and are skipped.
                if (attachedView != null)
                {
                    attachedView.BeforeSave();
                }
            }

            // A sender that does not implement IBaseSvodView gets its table views prepared, but no
            // save is started.
            var svodView = sender as IBaseSvodView;
            if (svodView != null)
            {
                svodView.BaseSaveChanges();
            }
        }

        private void reportView_DeleteTableFromReportStruct(IReportStructView sender, DeleteTableFromReportStructEventArgs args)
        {
            // The table is removed by its link alone; the view is not notified from here.
            int tableLink = args.TableLink;

            //Вызов скрытой процедуры удаления таблицы
            this.SimpleModel.DeleteTableFromReportStruct(tableLink);
        }

        /// <summary>
        /// Loads a print template and/or the content of a data procedure for the view. The Designer
        /// type opens the template manager directly. Every other type runs in a background command
        /// and calls the view's AfterLoadPrintTemplate with the same args on completion.
        /// </summary>
        private void reportView_LoadPrintTemplate(IReportStructView sender, LoadPrintTemplateEventArgs args)
        {
            // A null or empty name, or one that is only whitespace (checked after the trim), ends
            // the handler with no action and no callback to the view.
            if (string.IsNullOrEmpty(args.TemplateName)) { return; }

            // Trimming makes " F1 " and "F1" share one cache key in Templates.
            string templateName = args.TemplateName.Trim();
            if (string.IsNullOrEmpty(templateName)) { return; }

            // The Designer case opens the template by name with a null data source and skips the
            // cache and the background command.
            if (args.Type == LoadPrintTemplateEventArgs.LoadType.Designer)
            {
                TemplateManagerPresenter presenter = DomainProvider.ResolvePresenter<TemplateManagerPresenter>(null, new TemplateManagerIdentifier(templateName));
                presenter.OpenTemplate(templateName);
                return;
            }

            // The delegate below runs as a background command; results reach the view only through
            // the OnCompleted and OnFailed callbacks.
            this.BeginBackgroundCommand("Загрузка печатного шаблона...",
                new BackgroundHandlerInViewContextBuilder(delegate(IBackgroundHandler bgHandler, out object result, object[] arguments)
                        {
                            result = null;

                            bool forLoadTemplate = false;
                            bool forLoadData = false;

                            // Maps the request type to work. FormCheckSumsGrid, Templates and
                            // Template only fetch the template, FormStats only loads procedure
                            // data, and FormReport does both. A type not listed leaves both flags
                            // false, so the command completes without doing anything.
                            switch (args.Type)
                            {
                                case LoadPrintTemplateEventArgs.LoadType.FormCheckSumsGrid:
                                case LoadPrintTemplateEventArgs.LoadType.Templates:
                                case LoadPrintTemplateEventArgs.LoadType.Template:
                                    forLoadTemplate = true;
                                    break;
                                case LoadPrintTemplateEventArgs.LoadType.FormStats:
                                    forLoadData = true;
                                    break;
                                case LoadPrintTemplateEventArgs.LoadType.FormReport:
                                    forLoadTemplate = true;
                                    forLoadData = true;
                                    break;
                            }

                            // A template already in the cache is not downloaded again, so each
                            // name is fetched at most once while its cache entry lasts.
                            if (forLoadTemplate && 
                                !this.SimpleModel.Templates.ContainsKey(templateName))
                            {
                                TemplateManagerOutcome templateManagerOutcome = null;
                                try
                                {
                                    // The download goes through the template adapter, with the
                                    // template name and the model's connection settings as command
                                    // arguments, and it honours the background handler's cancel
                                    // token.
                                    TemplateManagerAdapter templateManagerAdapter = new TemplateManagerAdapter();

                                    //Собираются аргументы команды
                                    CommandArguments commandArguments = CommandArgumentsBuilder.Create(templateName);
                                    commandArguments.SetConnectionSettings(this.SimpleModel.ConnectionSettings);

                                    templateManagerOutcome = DomainProxy<TemplateManagerOutcome>.ExecuteCancellableCommand(
                                        bgHandler.CancelToken,
                                        templateManagerAdapter.DownloadTemplate, commandArguments);
                                }
                                catch
                                {
                                    //если это проверка или шаблон печати - пробрасываем ошибку
                                    if (args.FormPrintLink > 0) { throw; }

                                    //если загружается данные формы только для справки, то отсутствующий шаблон не описывается
                                    templateManagerOutcome = new TemplateManagerOutcome
                                                         {
                                                             Data = new DataSet()
                                                         };
                                }

                                // A null outcome leaves the cache untouched, so the next request
                                // for this name tries the download again.
                                if (templateManagerOutcome != null)
                                {
                                    // Add would throw on a key that is already present, so an
                                    // existing entry is overwritten through the indexer instead.
                                    if (this.SimpleModel.Templates.ContainsKey(templateName))
                                    {
                                        this.SimpleModel.Templates[templateName] = templateManagerOutcome.Data;
                                    }
                                    else
                                    {
                                        this.SimpleModel.Templates.Add(templateName, templateManagerOutcome.Data);
                                    }
                                }
                            }

                            // Procedure content is fetched only for FormStats and FormReport with
                            // a non-empty procedure name. It is written into args so that
                            // AfterLoadPrintTemplate can read it.
                            if (forLoadData && !string.IsNullOrEmpty(args.Procedure))
                            {
                                args.ProcedureContent = LoadDataModel.GetProcedureContent(this.DataSource, args.Procedure);
                            }

                            return true;
                        })
                    .OnCompleted(
                        delegate(object s2, CompleteState e2){ sender.AfterLoadPrintTemplate(args); })
                    .OnFailed(delegate(object s3, Exception e3)
                                  {
                                      // Any exception from the download (when rethrown) or from
                                      // loading the procedure is shown and logged here.
                                      ErrorHelper.ShowAndLogError(e3.Message, e3);
                                  }));
        }

        /// <summary>
        /// Collects the sidewall dictionaries used by the report's tables and loads each one once
        /// in a background command. The view receives the dictionaries keyed by dictionary link
        /// through AfterLoadDictionaries.
        /// </summary>
        private void reportView_LoadDictionaries(IReportStructView sender, ViewEventArgs args)
        {
            // Created outside the delegate so that both the background code that fills it and the
            // completion callback that hands it to the view share the same instance.
            SerializableDictionary<int, DataSet> dicts = new SerializableDictionary<int, DataSet>();
            this.BeginBackgroundCommand("Загрузка справочников",
                                         new BackgroundHandlerInViewContextBuilder(delegate(IBackgroundHandler bgHandler, out object result, object[] arguments)
                                                                                       {
                                                                                           result = null;
                                                                                            foreach (var table in this.SimpleModel.ReportTables.AllTables)
                                                                                            {
                                                                                                // Deleted tables are left out, so their dictionaries
                                                                                                // are not loaded.
                                                                                                if (table.WasDeleted)
                                                                                                    continue;
                                                                                                // Tables without a sidewall dictionary contribute
                                                                                                // nothing.
                                                                                                if (table.SidewallDictionLink == null)
                                                                                                    continue;
                                                                                                int dictionforType = table.SidewallDictionLink.Value;
                                                                                                // Prevents both a second load and a duplicate-key
                                                                                                // exception from Add. For example, tables with links
                                                                                                // 5, 5 and 7 give two loads and the keys 5 and 7.
                                                                                                if (!dicts.ContainsKey(dictionforType))
                                                                                                {
                                                                                                    DataSet dictionary = UniDictModel.GetData(this.DataSource, dictionforType);
                                                                                                    dicts.Add(dictionforType, dictionary);
                                                                                                }
                                                                                            }
                                                                                           return true;
                                                                                       })
                                             .OnCompleted(delegate(object s2, CompleteState e2) { sender.AfterLoadDictionaries(dicts); })
                                             .OnFailed(delegate(object s3, Exception e3)
                                                           {
                                                               ErrorHelper.ShowAndLogError(e3.Message, e3);
                                                           }));
        }

        /// <summary>
        /// Reads conversion data for a form in the background and then opens the conversion dialog
        /// through the view's ConvertTemplateWithInfo. The dialog opens on success and on failure
        /// alike.
        /// </summary>
        private void reportView_ForConvertTemplate(IReportStructView sender, ForConvertTemplateEventArgs args)
        {
            // Shared by the background delegate and both callbacks. If GetFormConvertTemplate
            // throws, it stays null and the dialog opens without extra data.
            DataSet data = null;

            this.BeginBackgroundCommand("Чтение данных о конвертации формы...",
                                        new BackgroundHandlerInViewContextBuilder(delegate(
                                                                                  IBackgroundHandler bgHandler,
                                                                                  out object result,
                                                                                  object[] arguments)
                                                                              {
                                                                                  result = null;

                                                                                  // This is the only statement whose failure routes to
                                                                                  // OnFailed; the data it returns becomes the value
                                                                                  // passed to the view.
                                                                                  data = LoadDataModel.GetFormConvertTemplate(this.DataSource, args.FormLink);

                                                                                  return true;
                                                                              })
                                            .OnCompleted(delegate(object s3, CompleteState e3) { sender.ConvertTemplateWithInfo(data); })
                                            .OnFailed(
                                                delegate(object s2, Exception e2)
                                                    {
                                                        ErrorHelper.ShowAndLogError(e2.Message, e2);

                                                        //если что-то пошло не так - открываем окно без дополнительных данных
                                                        sender.ConvertTemplateWithInfo(data);
                                                    }),

                        //контекст просмотра будет закрыт как только отработает загрузка данных, интерфейс для диалога должен быть модальным,
                        //чтобы нельзя было обратиться к presenter-у
                                        new ViewContext.OverrideProperties
                                        {
                                            HostContainerStyle = new Allabex.Core.Views.Abstract.HostContainer.Style.HostContainerStyle
                                                                     {
                                                                         Buttons = new List<Allabex.Core.Views.Abstract.HostContainer.Style.HostContainerButton>
                                                                                       {
                                                                                           Allabex.Core.Views.Abstract.HostContainer.Style.HostContainerStyle.DefaultCancelButton
                                                                                       }
                                                                     }
                                        });
        }

        /// <summary>
        /// Starts generation of table structures in the background for the tables whose link is
        /// positive and that are not deleted. For example, links 0, 3 (deleted) and 4 give the list
        /// [4]. Only failures are reported; no completion callback is registered.
        /// </summary>
        private void reportView_Generate(IReportStructView sender, ViewEventArgs args)
        {
            this.BeginBackgroundCommand("Генерация таблиц...",
                                        new BackgroundHandlerInViewContextBuilder(delegate(IBackgroundHandler bgHandler, out object result, object[] arguments)
                                                                                      {
                                                                                          result = null;

                                                                                          LoadDataModel.GenerateReportTablesStructures(this.DataSource, this.SimpleModel.ReportTables.Where(t => t.TableLink > 0 && !t.TableDesc.WasDeleted).Select(t => t.TableLink).ToList());
                                                                                          return true;
                                                                                      })
                                            .OnFailed(delegate(object s2, Exception e2) { ErrorHelper.ShowAndLogError(e2.Message, e2); }));
        }

        /// <summary>
        /// Keeps the template caches in step with TabFormPrint. When a print template row is
        /// deleted, its name in the TEMPLATE column is dropped from Templates and TemplatesValues,
        /// so a later LoadPrintTemplate for that name downloads it again.
        /// </summary>
        private void PrintTemplate_RowDeleting(object sender, DataRowChangeEventArgs e)
        {
            string templateName = e.Row["TEMPLATE"].ToString();

            this.SimpleModel.Templates.Remove(templateName);
            this.SimpleModel.TemplatesValues.Remove(templateName);
        }

        #region Подписка на события представления

        /// <summary>
        /// Calls the base subscription first, then attaches one handler per view event handled by
        /// this presenter.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            this.View.OpenReportFormCheckSums += reportView_OpenReportFormCheckSums;
            this.View.OpenReportTableStruct += reportView_OpenReportTableStruct;
            this.View.TrySave += reportView_TrySave;
            this.View.DeleteTableFromReportStruct += reportView_DeleteTableFromReportStruct;
            this.View.LoadPrintTemplate += reportView_LoadPrintTemplate;
            this.View.LoadDictionaries += reportView_LoadDictionaries;
            this.View.ForConvertTemplate += reportView_ForConvertTemplate;
            this.View.Generate += reportView_Generate;
            this.View.UpdateReportLock += reportView_UpdateReportLock;
        }

        /// <summary>
        /// Detaches exactly the handlers attached in SubscribeToViewEvents and calls the base class
        /// last, the reverse of the subscription order.
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            this.View.OpenReportFormCheckSums -= reportView_OpenReportFormCheckSums;
            this.View.OpenReportTableStruct -= reportView_OpenReportTableStruct;
            this.View.TrySave -= reportView_TrySave;
            this.View.DeleteTableFromReportStruct -= reportView_DeleteTableFromReportStruct;
            this.View.LoadPrintTemplate -= reportView_LoadPrintTemplate;
            this.View.LoadDictionaries -= reportView_LoadDictionaries;
            this.View.ForConvertTemplate -= reportView_ForConvertTemplate;
            this.View.Generate -= reportView_Generate;
            this.View.UpdateReportLock -= reportView_UpdateReportLock;

            base.UnsubscribeFromViewEvents();
        }

        #endregion

        /// <summary>
        /// Build failures go through the shared static handler together with this presenter's view.
        /// </summary>
        protected override void OnBuildFailed(object sender, Exception error)
        {
            ProcessBuildFailedMessage(this.View, sender, error);
        }

        /// <summary>
        /// Reports a failed build and stops the operation behind it. Because it is static and takes
        /// the view as a parameter, it works without a presenter instance.
        /// </summary>
        public static void ProcessBuildFailedMessage(IBaseSvodView view, object sender, Exception error)
        {
            // A licensing error is shown as an HTML protocol in the view, provided a view exists.
            // The view must then also implement IShowProtocol, or the cast throws. Every other
            // case, including a licensing error with no view, goes to the common error dialog.
            if (error is LicensingException && view != null)
            {
                // The message is wrapped in a span with the "error" class and passed to the
                // protocol builder under the title for license restrictions.
                StringBuilder htmlProtocol = SvodHtmlProtocol.GetHtmlProtocol(new StringBuilder("<span class='error'>" + error.Message + "</span>"), "Ограничение лицензии");
                ((IShowProtocol)view).ShowProtocol(htmlProtocol.ToString());
            }
            else
            {
                ErrorHelper.ShowAndLogError(error.Message, error);
            }

            // When the failure comes from a background handler bound to a view context, the
            // operation is cancelled and the context is closed, so no half-built view is left
            // open.
            IBackgroundHandlerInViewContext handler = sender as IBackgroundHandlerInViewContext;
            if (handler != null)
            {
                handler.CancelOperation();
                var viewContext = handler.ViewContext;
                if (viewContext != null)
                {
                    viewContext.Close();
                }
            }
        }


        /// <summary>
        /// Chooses the selection presenter for each relation ID requested by the view. Relations
        /// not listed, such as DICTIONARY_ATTRIBUTE or ID_PRINT_TEMPLATE_SELECT, fall through to
        /// the generic dictionary presenter.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewEventArgs)
        {
            switch (selectingViewEventArgs.RelationID)
            {
                case "UNIDICT_SELECT":
                    {
                        return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter), "UNIDICT_SELECT");
                    }
                // FORM_LIST and DICTIONARY_FORM_GROUP open the same tree presenter under the
                // DICTIONARY_FORM_GROUP relation; OnValuesSelected still tells them apart by the
                // relation ID in its context.
                case "FORM_LIST":
                case "DICTIONARY_FORM_GROUP":
                    {
                        return new SelectablePresenterKey(typeof(BaseTreePresenter), "DICTIONARY_FORM_GROUP");
                    }
                case "CHECK_SUMS_SELECT":
                    {
                        // Current must be a string-to-object dictionary with a LINK entry, as
                        // built in OnSaved. LINK is the source form whose check-sum rules are
                        // offered for selection.
                        Dictionary<string, object> dictionary = (Dictionary<string, object>)selectingViewEventArgs.Current;
                        int linkCopyTo = Convert.ToInt32(dictionary["LINK"]);
                        return new SelectablePresenterKey(typeof(CheckSumsSelectPresenter), null, new CheckSumsSelectIdentifier
                                                                                    {
                                                                                        LinkForm = linkCopyTo
                                                                                    }, null);
                    }
                case "DICTIONARY_EOD": { return new SelectablePresenterKey(typeof(DictionaryEODPresenter)); }
            }

            // Unlisted relations reuse their own relation ID as the dictionary key.
            return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), selectingViewEventArgs.RelationID);
        }


        /// <summary>
        /// Applies the chosen values according to the relation ID and notifies the view only if the
        /// selected flag ends up true. DICTIONARY_ATTRIBUTE always sets it, UNIDICT_SELECT sets it
        /// on success, DICTIONARY_FORM_GROUP sets it only when at least one value was chosen, and
        /// FORM_LIST sets it only when the user confirms. CHECK_SUMS_SELECT, DICTIONARY_EOD and
        /// ID_PRINT_TEMPLATE_SELECT never set it, and unknown relations are ignored.
        /// </summary>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            bool selected = false;

            switch (modifyingContext.RelationID)
            {
                case "DICTIONARY_ATTRIBUTE":
                    DataTable dt = (DataTable)modifyingContext.Current;
                    // The form's own attribute table is changed through the model, one call per
                    // selected value. Any other attribute table gets new rows from
                    // SelectedAttribute, with the model as outcome info and no extra parameters.
                    if (!Equals(dt, this.SimpleModel.TabAttributeForm))
                    {
                        SelectedAttribute(dt, selectedValues, this.SimpleModel, null);
                    }
                    else
                    {
                        foreach (SerializableDictionary<string> dictionary in selectedValues)
                        {
                            SimpleModel.ModifyFormTaskAttribute(dictionary);
                        }
                    }
                    selected = true;
                    break;
                case "UNIDICT_SELECT":
                    {
                        selected = SelectedUniDict(modifyingContext.Current, selectedValues);
                    }
                    break;
                case "DICTIONARY_FORM_GROUP":
                    {
                        // The flag is set inside the loop, so an empty selection leaves the view
                        // un-notified.
                        foreach (SerializableDictionary<string> dictionary in selectedValues)
                        {
                            SimpleModel.ModifyFormGroup(dictionary);
                            selected = true;
                        }
                    }
                    break;
                case "CHECK_SUMS_SELECT":
                    {
                        // A null list means no rules were chosen. Each LINK_RULE value is unboxed
                        // to int, so it must be stored as a boxed int.
                        List<int> linksRule = selectedValues.Count > 0 ? selectedValues.Select(i => (int)i["LINK_RULE"]).ToList() : null;

                        // Current is the dictionary built in OnSaved. LINK_FORM is the destination
                        // form, which is this form, NAME is its name for the messages, and LINK is
                        // the form the rules are copied from.
                        Dictionary<string, object> destination = (Dictionary<string, object>)modifyingContext.Current;

                        int destinationFormLink = Convert.ToInt32(destination["LINK_FORM"]);
                        string destinationFormName = destination["NAME"].ToString();
                        int sourceFormLink = Convert.ToInt32(destination["LINK"]);

                        CopyKSRules(destinationFormLink, destinationFormName, sourceFormLink, linksRule);
                    }
                    break;
                case "FORM_LIST":
                    {
                        // Only the first selected form is used. Its label is the code followed by
                        // the begin date, with day and month padded to two digits and the year to
                        // four, for example CODE(05.03.yyyy).
                        SerializableDictionary<string> source = selectedValues[0];
                        DateTime beginDate = (DateTime)source["BEGIN_DATE"];
                        string formNameToCode = String.Format("{0}({1:00}.{2:00}.{3:0000})", source["CODE"], beginDate.Day, beginDate.Month, beginDate.Year);
                        // This branch copies nothing itself; confirming only sets the flag so that
                        // the view handles the selection.
                        if (ChooseBox.Show(String.Format("Копировать правила КС в форму {0}?", formNameToCode), "Внимание", ChooseBoxButtons.Yes_No) == ChooseBoxDialogResult.Yes)
                        {
                            selected = true;
                        }
                    }
                    break;
                case "DICTIONARY_EOD":
                {
                    // The first selected value carries two lists of DataRows. The exchange-format
                    // rows are imported into FormatList and the type rows into FormatDescription,
                    // and each imported row is marked Modified.
                    List<DataRow> formats = (List<DataRow>)selectedValues[0]["LINK_EXCHANGE_FORMAT"];
                    List<DataRow> type = (List<DataRow>)selectedValues[0]["TYPE"];
                    foreach (DataRow format in formats)
                    {
                        DataRow newRow = DataSetUtils.ImportRow(this.SimpleModel.FormatList, format);
                        newRow.SetModified();
                    }
                    foreach (DataRow r in type)
                    {
                        DataRow newRow = DataSetUtils.ImportRow(this.SimpleModel.FormatDescription, r);
                        newRow.SetModified();
                    }
                    break;
                }
                // Each selected template becomes a new TabFormPrint row. CODE is copied, and NAME
                // fills both TEMPLATE and NOTE, so TEMPLATE is also the key that
                // PrintTemplate_RowDeleting later removes from the caches.
                case "ID_PRINT_TEMPLATE_SELECT":
                {
                    foreach (SerializableDictionary<string> item in selectedValues)
                    {
                        DataRow newRow = this.SimpleModel.NewPrintTemplate();
                        newRow["CODE"] = item["CODE"];
                        newRow["TEMPLATE"] = item["NAME"];
                        newRow["NOTE"] = item["NAME"];
                        newRow.EndEdit();
                    }
                    break;
                }
            }

            if (selected)
            {
                this.View.Selected(sender, selectedValues, modifyingContext, this.SimpleModel);
            }

        }

        /// <summary>
        /// Copies check-sum rules from the source form to the destination form in the background. A
        /// null rule list is passed on unchanged. A success message names the destination; failures
        /// are logged.
        /// </summary>
        private void CopyKSRules(int destinationFormLink, string destinationFormName, int sourceFormLink, List<int> rules)
        {
            this.BeginBackgroundCommand(string.Format("Копирование правил в форму {0}...", destinationFormName),
                                        new BackgroundHandlerInViewContextBuilder(delegate(IBackgroundHandler bgHandler, out object result, object[] arguments)
                                                                                      {
                                                                                          result = null;

                                                                                          SaveDataModel.CopyInsideKSRules(this.DataSource, sourceFormLink, destinationFormLink, rules);
                                                                                          return true;
                                                                                      })
                                            .OnCompleted(delegate(object s3, CompleteState e3)
                                                             {
                                                                 ChooseBox.Show(string.Format("Правила успешно скопированы в форму {0}", destinationFormName), "Внимание");
                                                             })
                                            .OnFailed(delegate(object s2, Exception e2) { ErrorHelper.ShowAndLogError(e2.Message, e2); }));
        }

        #region опубликовать/закрыть

        /// <summary>
        /// The change handlers are attached before the base open logic runs.
        /// </summary>
        public override void OnOpened(IViewState viewState)
        {
            //Добавление обработчика изменения для всех таблиц структуры отчета
            AddSaveButtonHandler();

            base.OnOpened(viewState);
        }

        /// <summary>
        /// The change handlers are detached before the base close logic runs.
        /// </summary>
        public override void OnClosed()
        {
            //Удаление обработчиков изменения для всех таблиц структуры отчета
            RemoveSaveButtonHandlers();

            base.OnClosed();
        }

        /// <summary>
        /// After a successful reload, every opened table-structure view of this form is closed and
        /// the change handlers are attached again to the model's tables as they are after the
        /// reload. Any other outcome goes straight to the base class.
        /// </summary>
        public override void OnReloaded(object sender, ReloadCompleteEventArgs args)
        {
            if (args.CompleteState == CompleteState.Succeeded)
            {
                var presenters = GetReportTablePresenters();

                foreach (var reportTablePresenter in presenters)
                {
                    var view = reportTablePresenter.View;
                    if (view != null)
                    {
                        view.CloseView();
                    }
                }

                AddSaveButtonHandler();
            }
            base.OnReloaded(sender, args);
        }

        /// <summary>
        /// Registers the save-button handler on twelve model tables and the template-cache handler
        /// on TabFormPrint. It runs on open and again after each successful reload.
        /// </summary>
        private void AddSaveButtonHandler()
        {
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.FormatDescription);
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.FormatList);
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.TabAutofill);
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.TabAttributeTable);
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.TabAttributeCol);
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.TabAttributeForm);
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.TabAttributeFormSelf);
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.TabForm);
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.TabColFill);
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.TabColBudget);
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.TabFormPrint);
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.TabCellStatic);

            // Removing before adding ensures repeated calls leave exactly one RowDeleting handler.
            // Removing a delegate that was never added does nothing, and a new delegate for the
            // same method and target compares equal.
            this.SimpleModel.TabFormPrint.RowDeleting -= new DataRowChangeEventHandler(PrintTemplate_RowDeleting);
            this.SimpleModel.TabFormPrint.RowDeleting += new DataRowChangeEventHandler(PrintTemplate_RowDeleting);
        }

        /// <summary>
        /// Mirrors AddSaveButtonHandler table for table, so none of the twelve tables keeps a
        /// handler after close.
        /// </summary>
        private void RemoveSaveButtonHandlers()
        {
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.FormatDescription);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.FormatList);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.TabAutofill);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.TabAttributeTable);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.TabAttributeCol);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.TabAttributeForm);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.TabAttributeFormSelf);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.TabForm);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.TabColFill);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.TabColBudget);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.TabFormPrint);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.TabCellStatic);

            this.SimpleModel.TabFormPrint.RowDeleting -= new DataRowChangeEventHandler(PrintTemplate_RowDeleting);
        }

        #endregion

        /// <summary>
        /// Prepares this view, then every opened table-structure view of the same form, and only
        /// then lets the base class decide whether saving proceeds. Unlike TrySave, this step finds
        /// tables through their opened presenters rather than through the views attached to models.
        /// </summary>
        public override bool OnSaving()
        {
            this.View.BeforeSave();

            //Проверяем - открылась ли хоть одна таблица структуры отчета
            var presenters = GetReportTablePresenters();

            foreach (var reportTablePresenter in presenters)
            {
                if (reportTablePresenter.View != null)
                {
                    reportTablePresenter.View.BeforeSave();
                }
            }

            return base.OnSaving();
        }

        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            // ForceDelete is cleared before the base class handles the result, whether or not the
            // save succeeded.
            this.SimpleModel.ForceDelete = false;

            base.OnSaved(sender, args);

            // The cast requires an SvodSaveResult; any other result type throws.
            SvodSaveResult saveResult = (SvodSaveResult)args.SaveResult;

            //если операция сохранения завершилась без ошибок
            if (saveResult.ErrorID == 0)
            {
                //обновим открытый справочник моделей
                BaseDictionaryPresenterTemplate<IBaseDictionaryView2, BaseDictionaryModel2>.TryReloadOpenedPresenter(this.DataSource, "REPORT_GENERATOR");

                // CopyLink is consumed once. It is cleared before the question, so answering No
                // does not bring the prompt back on the next save.
                if (this.SimpleModel.CopyLink != null)
                {
                    int copyFrom = (int)this.SimpleModel.CopyLink;
                    this.SimpleModel.CopyLink = null;
                    if (ChooseBox.Show("Скопировать контрольные соотношения?", "Внимание", ChooseBoxButtons.Yes_No, ChooseIcons.Question) == ChooseBoxDialogResult.Yes)
                    {
                        // The dictionary keys LINK_FORM, NAME and LINK are the ones read by the
                        // CHECK_SUMS_SELECT branches of GetSelectablePresenterKey and
                        // OnValuesSelected. NAME comes from the first TabForm row, which must
                        // exist.
                        OnValuesSelecting(new SelectingViewEventArgs(SimpleModel, "CHECK_SUMS_SELECT",
                                                                     new Dictionary<string, object>
                                                                         {
                                                                             {"LINK_FORM", SimpleModel.Identifier.Link},
                                                                             {"NAME", SimpleModel.TabForm.Rows[0]["NAME"].ToString()},
                                                                             {"LINK", copyFrom}
                                                                         }));
                    }
                }
            }
        }

        /// <summary>
        /// Adds one row to the given attribute table for each selected attribute. Fields are first
        /// copied from the matching AttributesDictionary row, then the defaults and the owner link
        /// are applied, and finally VISIBLE_VALUE is set from the attribute type. outcomeInfo is
        /// read only for TabAttributeTable and additionalParameters only for TabAttributeCol.
        /// </summary>
        public void SelectedAttribute(DataTable table, DictionaryList selectedValues, IOutcomeInfo outcomeInfo, Dictionary<string, object> additionalParameters)
        {
            foreach (SerializableDictionary<string> dictionary in selectedValues)
            {
                DataRow newRow = table.NewRow();
                newRow["LINK_ATTRIBUTE"] = dictionary["LINK_ATTRIBUTE"];

                // Builds a filter such as "[LINK_ATTRIBUTE] = 42". The value is inserted unquoted,
                // so a numeric link is expected. When no dictionary row matches, nothing is
                // merged.
                DataRow[] attributesDictionaryRow = SimpleModel.AttributesDictionary.Select(string.Format("[{0}] = {1}", "LINK_ATTRIBUTE", dictionary["LINK_ATTRIBUTE"]));
                if (attributesDictionaryRow.Length > 0)
                {
                    // The merge comes first, so the default and override fields assigned below
                    // replace whatever it copied into those columns.
                    DataSetUtils.MergeRow(newRow, attributesDictionaryRow[0]);
                }

                // Null, DBNull or empty defaults become DBNull. A non-empty DEFAULT_VALUE is
                // converted to decimal, for example 12 becomes 12m.
                newRow["STRING"] = Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(dictionary["DEFAULT_STRING"]) ? DBNull.Value : dictionary["DEFAULT_STRING"];
                newRow["VALUE"] = Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(dictionary["DEFAULT_VALUE"]) ? DBNull.Value : (object)Convert.ToDecimal(dictionary["DEFAULT_VALUE"]);

                newRow["HAS_OVERRIDE"] = false;

                newRow["LINK_DICTION_ROW"] = Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(dictionary["DEFAULT_LINK_DICTION_ROW"]) ? DBNull.Value : dictionary["DEFAULT_LINK_DICTION_ROW"];
                newRow["DICTION_VALUE"] = Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(dictionary["DEFAULT_DICTION_VALUE"]) ? DBNull.Value : dictionary["DEFAULT_DICTION_VALUE"];

                //Если известно к чему привязывание, записываем LINK в соот.поле
                if (Equals(table, SimpleModel.TabAttributeFormSelf))
                {
                    newRow["LINK_FORM"] = SimpleModel.Identifier.Link;
                }
                else if (Equals(table, SimpleModel.TabAttributeCol))
                {
                    newRow["LINK_COL"] = additionalParameters["LINK_COL"];
                }
                else if (Equals(table, SimpleModel.TabAttributeTable))
                {
                    newRow["LINK_TABLE"] = ((ReportTableStructIdentifier)outcomeInfo.OutcomeIdentifier).TableLink;
                }

                SvodAttributeType t = (SvodAttributeType)dictionary["TYPE_ATTRIBUTE"];
                SvodAttributeValueType v = (SvodAttributeValueType)dictionary["TYPE_DATA"];
                // VISIBLE_VALUE mirrors VALUE for manual numeric attributes, STRING for manual
                // string attributes, and DICTION_VALUE for dictionary attributes. Any other
                // combination leaves it unset.
                switch (t)
                {
                    case SvodAttributeType.Manual:
                        switch (v)
                        {
                            case SvodAttributeValueType.Numeric: newRow["VISIBLE_VALUE"] = newRow["VALUE"]; break;
                            case SvodAttributeValueType.Sting: newRow["VISIBLE_VALUE"] = newRow["STRING"]; break;
                        }
                        break;
                    case SvodAttributeType.Dictionary:
                        newRow["VISIBLE_VALUE"] = newRow["DICTION_VALUE"];
                        break;
                }

                table.Rows.Add(newRow);
            }
        }

        /// <summary>
        /// Applies a universal-dictionary choice to the row being edited. It returns false without
        /// changes when current is not a DataRow, so OnValuesSelected does not notify the view.
        /// </summary>
        public bool SelectedUniDict(object current, DictionaryList selectedValues)
        {
            DataRow currentRow = current as DataRow;
            if (currentRow != null)
            {
                // DICTION_COL_ORDER picks the dictionary column to show. 0 means CODE and n means
                // "COL" + n, for example 2 gives COL2. Values above 255 make Convert.ToByte throw
                // OverflowException.
                byte columnOrder = Convert.ToByte(currentRow["DICTION_COL_ORDER"]);

                currentRow["LINK_DICTION_ROW"] = selectedValues[0]["LINK_DICTION_ROW"];
                currentRow["DICTION_VALUE"] = selectedValues[0][columnOrder == 0 ? "CODE" : "COL" + columnOrder];
                currentRow["VISIBLE_VALUE"] = currentRow["DICTION_VALUE"];

                // Marks the value as overridden, unlike SelectedAttribute, which writes defaults
                // with HAS_OVERRIDE set to false.
                currentRow["HAS_OVERRIDE"] = true;

                currentRow.EndEdit();

                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Поиск всех открытых презентеров структур таблиц отчета
        /// </summary>
        /// <returns>Коллекция презентеров</returns>
        private List<ReportTableStructPresenter> GetReportTablePresenters()
        {
            //Ищет элементы ReportTableStructModel
            var keys = SimpleModelProvider.GetModelKeys<ReportTableStructModel>();
            //Фильтрует по только не погашенным контекстам
            var observedKeys = keys.Where(key => key.AdditionalKeyPart is ViewContextIdentifier).ToList();

            List<ReportTableStructPresenter> presenters = new List<ReportTableStructPresenter>();

            // When no model key is tied to a view context, an empty list is returned.
            if (observedKeys.Any())
            {
                //Пересекаем полученные после первой фильтрации данные с контекстами структуры отчета
                var presenterKeys = observedKeys.Where(key =>
                {
                    ReportTableStructModel model = SimpleModelProvider.GetModel<ReportTableStructModel>(key);
                    // Keeps only keys whose model still exists and whose identifier's form link
                    // equals this report's link, so tables of other opened reports are excluded.
                    return model != null && ((ReportTableStructIdentifier)key.OutcomeID).FormLink == this.SimpleModel.Identifier.Link;
                }).ToList();

                if (presenterKeys.Any())
                {
                    // One opened presenter is looked up per remaining key; callers then check each
                    // presenter's View for null before using it.
                    presenters.AddRange(presenterKeys.Select(selectedKey => DomainProvider.GetOpenedPresenter<ReportTableStructPresenter>(selectedKey)));
                }
            }
            return presenters;
        }

        /// <summary>
        /// Открытие структуры формы
        /// </summary>
        /// <param name="dataSource">Источник подключения к БД</param>
        /// <param name="formLink">Сслыка формы</param>
        /// <param name="copyLink">Копирование из ...</param>
        public static void OpenReportStruct(DataSource dataSource, int formLink, int? copyLink)
        {
            // Static entry point that opens the report structure of a form by link, passing the
            // optional copyLink on as LinkCopyFrom in the identifier.
            ReportStructPresenter presenter = DomainProvider.ResolvePresenter<ReportStructPresenter>(dataSource, new ReportStructIdentifier
            {
                Link = formLink,
                LinkCopyFrom = copyLink
            });
            presenter.BeginOpen();
        }
    }
}
