/*
 * Maps the relation ID carried by a view's selection event to a SelectablePresenterKey: the
 * presenter type to open, a relation or schema string, an identifier built from the event's
 * Current payload, and usually a modal frame with a caption. The type of Current depends on the
 * relation. It may be a list of ints, a dictionary of task fields, a check-sum parameter
 * dictionary, a single value, or a map of task links to '~'-separated form links for printing. The
 * print cases may also read the model's loaded Outcome table to choose which form to preselect.
 * After a save, the model's save data is cleared and, in single-user mode, the task list is
 * reloaded.
 */
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.Utils;
using System;
using System.Collections.Generic;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.Utils;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.Options;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.Views.UI.Report;
using System.Data;
using System.Linq;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Exceptions;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainModels.Report;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Options;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report;
using Allabex.Svod.Utils.Log;

namespace Allabex.Svod.DomainPresenters.Presenters.Report
{
    /// <summary>
    /// Задание
    /// </summary>
    public partial class ReportTaskListPresenter : BaseSvodSimplePresenter<IReportTaskListView, ReportTaskListModel>
    {

        /// <summary>
        /// Each case casts Current to the type that relation expects, so a payload of another type
        /// fails with an InvalidCastException before any key is built. Cases that pass no
        /// FrameContext use the constructor overloads without one.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewEventArgs)
        {
            // Relations that share a case reuse its code and forward RelationID unchanged as the
            // key's relation string.
            switch (selectingViewEventArgs.RelationID)
            {
                case "NEW":
                    return new SelectablePresenterKey(typeof(ReportNewTaskPresenter));
                case "REPORT_SVOD_CALC":
                    {
                        // The dictionary must hold every key read below, including "ГОД", which
                        // feeds Year; a missing key throws KeyNotFoundException and a non-numeric
                        // value fails in Convert.ToInt32. CodeObject, LinkOtbor and
                        // OutcomeSchemaID are fixed values here, not taken from the task.
                        var newTask = (Dictionary<string, object>)selectingViewEventArgs.Current;

                        return new SelectablePresenterKey(typeof(ReportSvodCalcPresenter), "REPORT_SVOD_CALC", new ReportSvodCalcIdentifier()
                        {
                            LinkBudget = Convert.ToInt32(newTask["LINK_BUDGET"]),
                            CodeObject = "",
                            LinkForm = Convert.ToInt32(newTask["LINK_FORM"]),
                            LinkOrganization = Convert.ToInt32(newTask["LINK_ORGANIZATION"]),
                            LinkOtbor = 0,
                            LinkTask = Convert.ToInt32(newTask["LINK_TASK"]),
                            OutcomeSchemaID = "ID_REPORT_SVOD_CALC",
                            PeriodNumber = Convert.ToInt32(newTask["PERIOD_NUMBER"]),
                            PeriodType = Convert.ToInt32(newTask["PERIOD_TYPE"]),
                            Year = Convert.ToInt32(newTask["ГОД"])
                        },
                            new FrameContext(FrameType.Modal)
                            {
                                CancelPolicy = CancelPolicy.NeedCommitInit,
                                FrameInfo = new FrameInfo()
                                {
                                    Text = "Расчет формы "
                                }
                            });
                    }
                case "AUTOFILL":
                    // The event's "AUTOFILL" relation is passed on as "REPORT_AUTOFILL" in the
                    // key.
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), "REPORT_AUTOFILL", new BaseDictionaryIdentifier2()
                    {
                        ObjectLinks = (List<int>)selectingViewEventArgs.Current
                    }, new FrameContext(FrameType.Modal)
                    {
                        CancelPolicy = CancelPolicy.NeedCommitInit,
                        FrameInfo = new FrameInfo()
                        {
                            Text = "Автозаполнение формы "
                        }
                    });

                case "CREATE_AND_AUTOFILL":
                    return new SelectablePresenterKey(typeof(ReportCreateAndAutofillPresenter), "CREATE_AND_AUTOFILL", new LoadDataIdentifier()
                    {
                        Links = (List<int>)selectingViewEventArgs.Current
                    }, new FrameContext(FrameType.Modal)
                    {
                        CancelPolicy = CancelPolicy.NeedCommitInit,
                        FrameInfo = new FrameInfo()
                        {
                            Text = "Создание и автозаполнение формы "
                        }
                    });
                // Web clients get ReportConsolidationPresenter with a LoadDataIdentifier and
                // schema "SELECT"; other clients break out of the switch to the key built after
                // it.
                case "CONSOLIDATION":
                    if(SvodApplication.IsWebClient)
                        return new SelectablePresenterKey(typeof(ReportConsolidationPresenter), "REPORT_CONSOLIDATION", new LoadDataIdentifier()
                        {
                            Links = (List<int>)selectingViewEventArgs.Current,
                                OutcomeSchemaID = "SELECT"
                        }, new FrameContext(FrameType.Modal)
                        {
                            CancelPolicy = CancelPolicy.NeedCommitInit,
                            FrameInfo = new FrameInfo()
                            {
                                Text = "Консолидация формы "
                            }
                        });
                    // This break is the only way out of the switch other than a return or the
                    // default throw.
                    break;
                case "CHECK_SUMS_BETWEEN_DOCUMENT":
                    // The payload is a parameter dictionary whose indexer yields objects, so both
                    // entries are cast: "LINK_SAVED_FORM" to a list of saved-form links and
                    // "TMODE" to a CheckKSMode.
                    var checkSumsBetweenDocument = (SerializableDictionary<string>)selectingViewEventArgs.Current;

                    var idsForms = (List<int>)checkSumsBetweenDocument["LINK_SAVED_FORM"];
                    var tMode = (CheckKSMode)checkSumsBetweenDocument["TMODE"];

                    // TMODE is forwarded to the dictionary presenter under the same key inside
                    // AdditionalParams; only the relation string and caption differ from the
                    // in-document case below.
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2),
                        "CHECK_SUMS_BETWEEN_DOCUMENT", new BaseDictionaryIdentifier2()
                        {
                            ObjectLinks = idsForms,
                            AdditionalParams = new SerializableDictionary<string, object>()
                            {
                                {"TMODE", tMode}
                            }
                        },
                        new FrameContext(FrameType.Modal)
                        {
                            CancelPolicy = CancelPolicy.NeedCommitInit,
                            FrameInfo = new FrameInfo()
                            {
                                Text = "Проверка междокументных КС "
                            }
                        }
                    );
                case "CHECK_SUMS_DOCUMENT_INSIDE":
                    // Same unpacking as the between-documents case above, producing a key with
                    // relation "CHECK_SUMS_DOCUMENT_INSIDE" and its own caption.
                    var checkSumsDocumentInside = (SerializableDictionary<string>)selectingViewEventArgs.Current;

                    var idsForms1 = (List<int>)checkSumsDocumentInside["LINK_SAVED_FORM"];
                    var tMode1 = (CheckKSMode)checkSumsDocumentInside["TMODE"];

                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2),
                        "CHECK_SUMS_DOCUMENT_INSIDE", new BaseDictionaryIdentifier2()
                        {
                            ObjectLinks = idsForms1,
                            AdditionalParams = new SerializableDictionary<string, object>()
                            {
                                {"TMODE", tMode1}
                            }
                        },
                        new FrameContext(FrameType.Modal)
                        {
                            CancelPolicy = CancelPolicy.NeedCommitInit,
                            FrameInfo = new FrameInfo()
                            {
                                Text = "Проверка внутридокументных КС "
                            }
                        }
                    );

                case "PRINT_OPTIONS":
                case "PRINT_PREVIEW":
                    // Stays null unless one form can be picked, and is then passed as null to
                    // PrintOptionsIdentifier.
                    int? idForm = null;
                    // Keys are task links; each value lists form links joined by '~', and may
                    // contain empty segments.
                    var idForms = (SerializableDictionary<int, string>)selectingViewEventArgs.Current;

                    // With one task, its own value decides the form; otherwise the form is chosen
                    // only when all selected tasks point to a single form in the loaded table.
                    if (idForms.Keys.Count == 1)
                    {
                        // A single task with a null value stops the whole selection with an
                        // exception instead of opening print options without a form.
                        if (idForms.Values.First() == null)
                            throw new Exception("Нет формы для печати");
                        // Example: "~34~34" splits into "", "34", "34", Distinct leaves "", "34",
                        // and the first non-empty "34" gives idForm 34. A value of only "~" yields
                        // no non-empty segment, so idForm stays null.
                        var firstForm = idForms.Values.First().Split('~').Distinct().ToList().FirstOrDefault(v => !string.IsNullOrEmpty(v));
                        if (firstForm != null)
                            idForm = Convert.ToInt32(firstForm);
                    }
                    else
                    {
                        // This text is the list inside the IN filter on LINK_TASK below. It is
                        // built from all keys, including the zero-key case that also lands here.
                        var id_tasks = Convert.ToString(idForms.Keys.ToList().ToString(','));

                        // With no Outcome or no Data loaded, no form is chosen and idForm remains
                        // null.
                        if (base.SimpleModel.Outcome!=null)
                        {
                            var outcome = base.SimpleModel.Outcome;
                            var outcomeData = outcome.Data;
                            if (outcomeData != null)
                            {
                                // DataTable.Select applies the "[LINK_TASK] IN (...)" filter to
                                // the first table; LINK_FORM is unboxed as int, so that column
                                // must hold Int32 values, and Distinct collapses tasks that share
                                // a form.
                                var data = outcomeData.Tables[0].Select(string.Format("[{0}] IN ({1})", "LINK_TASK", id_tasks))
                                    .Select(dr => (int)dr["LINK_FORM"]).Distinct().ToList();

                                // When the tasks span several forms, or no rows match, no single
                                // form can be preselected.
                                if (data.Count == 1)
                                {
                                    var formsWithPrinting = idForms.Where(d =>
                                    {
                                        // A null value counts as empty, so tasks without any form
                                        // link are skipped.
                                        string[] data1 = (d.Value ?? string.Empty).Split('~');
                                        return data1.Any(s => !string.IsNullOrEmpty(s));
                                    }).ToList();

                                    // Example: entries 5 → "~12" and 7 → "12" on one form; the
                                    // first entry in enumeration order, "~12", splits into "",
                                    // "12", and idForm becomes 12.
                                    if (formsWithPrinting.Any())
                                        idForm = Convert.ToInt32(formsWithPrinting.First().Value.Split('~').First(v => !string.IsNullOrEmpty(v)));
                                }
                            }
                        }
                    }


                    // PRINT_OPTIONS and PRINT_PREVIEW open the same presenter and differ only in
                    // the relation string passed through.
                    return new SelectablePresenterKey(typeof(PrintOptionsPresenter), selectingViewEventArgs.RelationID, new PrintOptionsIdentifier(idForm),
                        new FrameContext(FrameType.Modal)
                        {
                            CancelPolicy = CancelPolicy.NeedCommitInit,
                            FrameInfo = new FrameInfo()
                            {
                                Text = "Настройки печати "
                            }
                        }
                    );
                case "REPORT_EDS_MODEL":
                    var idSavedForms = (List<int>)selectingViewEventArgs.Current;
                    return new SelectablePresenterKey(typeof(ReportEdsPresenter), "REPORT_EDS_MODEL", new ReportEdsIdentifier()
                    {
                        SavedFormLinks = idSavedForms
                    });

                case "REPORT_EDS_INFO_MODEL":
                    var listBaudgigId = (List<int>)selectingViewEventArgs.Current;
                    return new SelectablePresenterKey(typeof(ReportEdsInfoPresenter), "REPORT_EDS_INFO_MODEL", new ReportEdsInfoIdentifier()
                    {
                        SavedFormLinks = listBaudgigId
                    });
                case "ID_SAVED_FORM_FILE_LIST":
                    var idsSave = (List<int>)selectingViewEventArgs.Current;
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), "ID_SAVED_FORM_FILE_LIST", new BaseDictionaryIdentifier2()
                    {
                        ObjectLinks = idsSave
                    });
                // On non-web clients, every ReportSvodSettingsModel key found in storage is logged
                // by count and removed before the settings presenter opens. Web clients open it
                // without this clearing.
                case "SVOD":
                    if (!SvodApplication.IsWebClient)
                    {
                        var keys = SimpleModelProvider.GetModelKeys<ReportSvodSettingsModel>().ToList();
                        if (keys.Any())
                        {
                            ErrorHelper.LogError($"Очистка хранилища для режима Свода (найдено ключей: {keys.Count})");
                            keys.ForEach(ModelUtils.RemoveModelKeyFromStorage);
                        }
                    }
                    return new SelectablePresenterKey(typeof(ReportSvodSettingsPresenter));
                case "COMMENT":
                    var Ids = (List<int>)selectingViewEventArgs.Current;
                    var idsIdentifierComments = new BaseDictionaryIdentifier2()
                    {
                        ObjectLinks = Ids
                    };
                    // The event relation "COMMENT" is sent as "ID_SHOW_SAVED_FORMS_COMMENTS", with
                    // a modal frame that sets no cancel policy or caption.
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), "ID_SHOW_SAVED_FORMS_COMMENTS", idsIdentifierComments,
                        new FrameContext(FrameType.Modal));
                case "ID_SHOW_EIAS_PROTOCOLS":
                case "ID_SHOW_86_N_PROTOCOLS":
                    var Ids86n = (List<int>)selectingViewEventArgs.Current;
                    var idsIdentifierCheckSums86n = new BaseDictionaryIdentifier2()
                    {
                        ObjectLinks = Ids86n
                    };
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), selectingViewEventArgs.RelationID,
                        idsIdentifierCheckSums86n,
                        new FrameContext(FrameType.Modal));
                case "TASK_MDKS_PROTOCOL":
                // Current is a single value here, not a list; it is converted to int and wrapped
                // as a one-item ObjectLinks list.
                return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), selectingViewEventArgs.RelationID, new BaseDictionaryIdentifier2()
                {
                    ObjectLinks = new List<int>()
                    { Convert.ToInt32(selectingViewEventArgs.Current)}
                });
                case "TASK_VDKS_PROTOCOL":
                    // Like the case above, the single value becomes a one-item list, here
                    // FormsLinks, and ActionType.VdksReport selects what
                    // ReportCalculationsPresenter does with it.
                    return new SelectablePresenterKey(typeof(ReportCalculationsPresenter), selectingViewEventArgs.RelationID, new ReportCalculationsIdentifier()
                    {
                        FormsLinks = new List<int>() { Convert.ToInt32(selectingViewEventArgs.Current) },
                        ActionType = ActionType.VdksReport
                    });
                // An unlisted relation ID is treated as an error, not ignored.
                default:
                    // The message includes the unhandled RelationID.
                    throw new Exception("ReportTaskListPresenter.GetSelectablePresenterKey unknown relationID: " + selectingViewEventArgs.RelationID);
            }

            // Reached only by the CONSOLIDATION case on non-web clients: BaseTreePresenter gets
            // the same relation string and caption as the web path, but with a
            // BaseDictionaryIdentifier2 and no "SELECT" schema.
            return new SelectablePresenterKey(typeof(BaseTreePresenter), "REPORT_CONSOLIDATION", new BaseDictionaryIdentifier2()
            {
                ObjectLinks = (List<int>)selectingViewEventArgs.Current
            }, new FrameContext(FrameType.Modal)
            {
                CancelPolicy = CancelPolicy.NeedCommitInit,
                FrameInfo = new FrameInfo()
                {
                    Text = "Консолидация формы "
                }
            });
        }

        /// <summary>
        /// The model's save data is cleared first, then base save handling runs, then the
        /// single-user reload.
        /// </summary>
        public override void OnSaved(object sender, Core.DomainControllers.Abstract.Events.CompleteEventArgs.SaveCompleteEventArgs args)
        {
            SimpleModel.ClearSaveData();
            base.OnSaved(sender, args);

            // The task list is reloaded with null sender and arguments only for SingleUser
            // applications; other application types rely on the base handling alone.
            if (ApplicationContext.Current.ApplicationType == ApplicationType.SingleUser)
            {
                OnReloadTaskList(null, null);
            }
        }
    }
}
