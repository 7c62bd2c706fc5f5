/*
 * Manages a list of planner schedules by deciding which selection dialog opens for each relation
 * ID and then applying what the user picked. User lists and form codes are added to or removed
 * from the chosen schedules through a separate PlannerEditModel, which is filled and saved in a
 * background command. The LINK_FORM and UNIDICT_SELECT selections change only SimpleModel.Forms
 * and SimpleModel.FormAttributes in memory. The ADD_FORMS operation later reads those two tables
 * and copies every configured form, with its attributes, onto each schedule passed in. Forms
 * therefore have to be set up through LINK_FORM before ADD_FORMS can copy anything.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Planner;
using Allabex.Svod.DomainPresenters.Presenters.Admin;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Utils;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Planner;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Core.Views.Events;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.DomainModels.Abstract;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.DomainModels.Planner;
using Allabex.Svod.Utils.Structures;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Views.UI.Planner;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.Utils.Structures.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainPresenters.Presenters.Planner
{
    public class PlannerListPresenter : BaseDictionaryPresenterTemplate<IPlannerListView, PlannerListModel>
    {

        /// <summary>
        /// Возвращает ключ презентера для выбора из справочника
        /// </summary>
        /// <param name="selectingViewArgs">Аргументы</param>
        public override Core.DomainControllers.Abstract.Select.SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // Every relation ID that OnValuesSelected handles itself gets a dedicated selecting
            // presenter here. Any other ID falls back to the generic BaseDictionaryPresenter keyed
            // by that ID.
            switch (selectingViewArgs.RelationID)
            {
                //для выбора из расширенного справочника
                case "UNIDICT_SELECT":
                    return new Core.DomainControllers.Abstract.Select.SelectablePresenterKey(typeof(UniDictItemSelectPresenter));
                case "LINK_FORM":
                case "FORM_CODE":
                    return new Core.DomainControllers.Abstract.Select.SelectablePresenterKey(typeof(ReportStructDictionaryPresenter));
                case "SVOD_USER_GROUP_LIST":
                case "SVOD_USER_LIST":
                    // Both user relations open the same admin presenter. The relation ID and the
                    // caller's outcome identifier are forwarded in the key.
                    return new Core.DomainControllers.Abstract.Select.SelectablePresenterKey(typeof(UserAdmPresenter), selectingViewArgs.RelationID, selectingViewArgs.OutcomeIdentifier, null);
                default:
                    return new Core.DomainControllers.Abstract.Select.SelectablePresenterKey(typeof(BaseDictionaryPresenter), selectingViewArgs.RelationID);
            }
        }

        /// <summary>
        /// Обработчик события SelectingView.ValuesSelected
        /// </summary>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            // The relation ID comes back in the modifying context, so the cases below must match
            // the IDs used in GetSelectablePresenterKey.
            string relationID = modifyingContext.RelationID;
            switch (relationID)
            {
                case "SVOD_USER_GROUP_LIST":
                case "SVOD_USER_LIST":
                    {
                        // Current must hold a pair: the key names the operation ("REMOVE_USERS"
                        // removes, any other key adds) and the value lists schedule LINK_TIMING
                        // links. A wrongly typed Current throws on this cast before any background
                        // work starts.
                        var current = (KeyValuePair<string, List<int>>)modifyingContext.Current;
                        string protocol = string.Empty;
                        // This list is filled on the background thread and read only in
                        // OnCompleted, after the command has finished.
                        List<string> taskNames = new List<string>();
                        SvodSaveResult saveResult = null;
                        BeginBackgroundCommand("Сохранение...", BghInViewContextBuilder.FromBackgroundCommand(
                            (IBackgroundHandler bghandler, out object result, object[] parameters) =>
                            {
                                // The model is resolved with ScheduleLink = -1 rather than any
                                // single schedule's link, so rows for several schedules go through
                                // one Save call.
                                PlannerEditModel model = SimpleModelProvider.ResolveModel<PlannerEditModel>(DataSource, "PLANNER",
                                    new PlannerEditIdentifier { ScheduleLink = -1 });
                                model.Build(bghandler);
                                // ScheduleDescription is replaced with the tabTiming table from a
                                // newly created save dataset. Every handler here does this before
                                // filling the model.
                                model.ScheduleDescription = model.EntityDescription.CreateSaveDataSet().Tables["tabTiming"];
                                var su = model.ScheduleUsers;
                                foreach (var link in current.Value)
                                {
                                    // The schedule row is looked up in the loaded list data. If a
                                    // link is not in SimpleModel.Data, indexing [0] throws and the
                                    // command fails.
                                    var schedule = SimpleModel.Data.Select(string.Format("{0}={1}", "LINK_TIMING", link))[0];                                   
                                    taskNames.Add(string.Format("Код:{0}, Наименование: {1}", schedule["CODE"], schedule["NAME"]));
                                    // One row is created for each schedule and selected user pair.
                                    // For example, 2 schedules and 3 users give 6 new
                                    // ScheduleUsers rows.
                                    foreach (var sv in selectedValues)
                                    {
                                        var dr = su.NewRow();
                                        dr["LINK_USER"] = Core.Utils.Utils.ConvertToInt(sv["LINK_USER"]);
                                        dr["LINK_TIMING"] = link;
                                        su.Rows.Add(dr);
                                    }
                                }
                                // AcceptChanges makes the just-added rows Unchanged, so Delete
                                // marks them Deleted instead of detaching them. Without this step,
                                // Delete would drop the Added rows and Save would have no
                                // deletions to send.
                                if (current.Key.Equals("REMOVE_USERS"))
                                {
                                    su.AcceptChanges();
                                    foreach (DataRow dr in su.Rows)
                                        dr.Delete();     
                                }
                                // The save result is kept for OnCompleted. The out result is not
                                // used by this command.
                                saveResult = (SvodSaveResult)model.Save(bghandler);                                
                                result = null;
                                return true;
                            })
                        .OnCompleted((s2, e2) =>
                        {
                            View.OnOutcomeSaved(saveResult);
                            // Selected names are joined with "<br>-". Together with the leading
                            // "-" in the template, each name ends up on its own dashed line in the
                            // HTML protocol.
                            var users = StringHelper.ToString(selectedValues.Select(sv => sv["NAME"].ToString()).ToList(), "<br>-");
                            var tasks = StringHelper.ToString(taskNames, "<br>-");
                            protocol = current.Key.Equals("REMOVE_USERS") ?
                                "<b>Из задач:</b><br>-" + tasks + " <br><br><b>удалены пользователи:</b><br>-" + users :
                                "<b>В задачи:</b><br>-" + tasks + " <br><br><b>добавлены пользователи:</b><br>-" + users;
                            // The protocol is shown only after a successful save, and then the
                            // list reloads. A failure goes to OnFailed, so it neither shows a
                            // protocol nor reloads.
                            View.ShowHtmlProtocol(SvodHtmlProtocol.GetHtmlProtocol(protocol, string.Empty).ToString());
                            BeginReload();
                        })
                        .OnFailed((s3, e3) => DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при добавлении или удалении пользователей в задачах", e3)
                    ));
                    break;
                }
                case "UNIDICT_SELECT":
                    {
                        // Here Current is the FormAttributes row that was clicked. Each selected
                        // dictionary value fills one form row, and every value after the first
                        // gets its own copy of the form row.
                        BeginBackgroundCommand("Настройка...", BghInViewContextBuilder.FromBackgroundCommand(
                            (IBackgroundHandler bghandler, out object result, object[] parameters) =>
                            {
                                // The attributes dictionary is read first because
                                // GetAttributeDescription and the AttributesDictionary lookups
                                // below depend on it.
                                SimpleModel.ReadAttributesDictionary(bghandler);
                                var Data = ((DataRow)modifyingContext.Current);
                                int aLink = Core.Utils.Utils.ConvertToInt(Data["LINK_ATTRIBUTE"]);
                                AttributeDescription attribute = SimpleModel.GetAttributeDescription(aLink);
                                int rLink = Core.Utils.Utils.ConvertToInt(Data["FORM_ROW_LINK"]);
                                // rLink is reassigned at each step, so each copy is made from the
                                // previous row. With 3 values, value 0 fills the original row,
                                // value 1 fills a copy of it, and value 2 fills a copy of that
                                // copy.
                                for (int i = 0; i < selectedValues.Count; i++)
                                {
                                    if (i != 0)
                                        rLink = SimpleModel.CopyFormRow(rLink);
                                    // These are all attribute rows that belong to the current form
                                    // row.
                                    var rows = SimpleModel.FormAttributes.Select(string.Format("FORM_ROW_LINK={0}", rLink));
                                    // Only attributes bound to the same dictionary as the clicked
                                    // attribute are kept. An attribute link missing from
                                    // AttributesDictionary makes the [0] lookup throw.
                                    var TemplateAttributes = rows
                                        .Select(a => Convert.ToInt32(a["LINK_ATTRIBUTE"]))
                                        .Select(a => new AttributeDescription(SimpleModel.AttributesDictionary.Select(string.Format("[{0}]={1}", "LINK_ATTRIBUTE", a))[0]))
                                        .Where(a => a.DictionLink == attribute.DictionLink).ToList();
                                    foreach (var r in rows)
                                    {
                                        int alink = Core.Utils.Utils.ConvertToInt(r["LINK_ATTRIBUTE"]);
                                        // The clicked attribute uses its own description. Other
                                        // attributes count only when they share its dictionary,
                                        // and the rest are left unchanged.
                                        var newAttribute = (alink == attribute.AttributeLink) ? attribute : TemplateAttributes.FirstOrDefault(a => a.AttributeLink == alink);
                                        if (null != newAttribute)
                                        {
                                            // The value is read from CODE when DictionColOrder is
                                            // null or 0, and otherwise from COLn. For example,
                                            // DictionColOrder 2 reads the "COL2" column.
                                            object res = selectedValues[i][(newAttribute.DictionColOrder == null || newAttribute.DictionColOrder == 0) ? "CODE" :
                                                string.Format("COL{0}", newAttribute.DictionColOrder)];
                                            // Dictionary-typed attributes store the selected row's
                                            // LINK_DICTION_ROW, while other types store the text
                                            // in STRING. VALUE is set in both cases.
                                            if (newAttribute.AttributeType == SvodAttributeType.Dictionary)
                                                r["LINK_DICTION_ROW"] = selectedValues[i]["LINK_DICTION_ROW"];
                                            else
                                                r["STRING"] = res;
                                            r["VALUE"] = res;
                                        }
                                    }
                                    // Only the copies made in this loop get SetFormAttributeField
                                    // called. The original form row keeps its field and only has
                                    // its values overwritten.
                                    if (i != 0)
                                        SimpleModel.SetFormAttributeField(rLink);
                                }
                                result = null;
                                return true;
                            }
                        ).OnFailed((s3, e3) => DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при выборе из справочника", e3)));
                    }
                    break;
                case "LINK_FORM":
                    {
                        ((DataRow)modifyingContext.Current)["FORM_LIST"] = string.Empty;
                        // The new form rows are added right away on the calling thread. This list
                        // keeps them so the background step loads attributes only for these forms
                        // and not for ones already in Forms.
                        var newRows = new List<DataRow>();
                        foreach (var dico in selectedValues)
                        {
                            object code = dico["CODE"];
                            var dr = SimpleModel.Forms.NewRow();
                            dr["LINK_FORM"] = dico["LINK_FORM"];
                            dr["CODE"] = code;
                            dr["NAME"] = dico["NAME"];
                            // The fake link becomes the FORM_ROW_LINK key. FormAttributes rows use
                            // it to point at this form, and ADD_FORMS later uses it to look them
                            // up.
                            dr["FORM_ROW_LINK"] = SvodConstants.GetFakeLink();
                            SimpleModel.Forms.Rows.Add(dr);
                            newRows.Add(dr);
                        }
                        BeginBackgroundCommand("Настройка...", BghInViewContextBuilder.FromBackgroundCommand(
                            (IBackgroundHandler bghandler, out object result, object[] parameters) =>
                            {
                                result = null;
                                SimpleModel.ReadAttributesDictionary(bghandler);
                                foreach (var dr in newRows)
                                {
                                    int linkForm = Convert.ToInt32(dr["LINK_FORM"]);
                                    // The attributes of each new form are loaded separately, and
                                    // each one becomes a FormAttributes row keyed by the form's
                                    // fake FORM_ROW_LINK.
                                    var formAttributes = LoadDataModel2.GetFormTaskAttributes(bghandler, linkForm, new LoadDataContext2(DataSource, false)).Rows;
                                    foreach (DataRow r in formAttributes)
                                    {
                                        var dra = SimpleModel.FormAttributes.NewRow();
                                        var aLink = Core.Utils.Utils.ConvertToInt(r["LINK_ATTRIBUTE"]);
                                        AttributeDescription attribute = SimpleModel.GetAttributeDescription(aLink);
                                        dra["NAME"] = attribute.Name;
                                        dra["FORM_CODE"] = dr["CODE"];
                                        dra["FORM_ROW_LINK"] = dr["FORM_ROW_LINK"];
                                        // Nullable values are written as DBNull when empty,
                                        // because a boxed empty nullable is null and a value-typed
                                        // DataColumn rejects null.
                                        dra["LINK_DICTION"] = attribute.DictionLink.HasValue ? (object)attribute.DictionLink : DBNull.Value;
                                        dra["DICTION_COL_ORDER"] = attribute.DictionColOrder.HasValue ? (object)attribute.DictionColOrder : DBNull.Value;
                                        dra["LINK_ATTRIBUTE"] = aLink;
                                        dra["LINK_ATTRIBUTE_FORM"] = r["LINK_ATTRIBUTE_FORM"];
                                        SimpleModel.FormAttributes.Rows.Add(dra);
                                    }
                                    // The form's field is set only after all of its attribute rows
                                    // have been added.
                                    SimpleModel.SetFormAttributeField(Core.Utils.Utils.ConvertToInt(dr["FORM_ROW_LINK"]));
                                }
                                return true;
                            }).OnFailed((s3, e3) => DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при настройке формы", e3)));
                    }
                    break;
                case "FORM_CODE":
                    {
                        // This uses the same pair shape as the user case. The key "DELETE_FORMS"
                        // deletes, any other key adds, and the value lists schedule links.
                        var current = (KeyValuePair<string, List<int>>)modifyingContext.Current;
                        SvodSaveResult saveResult = null;
                        BeginBackgroundCommand("Сохранение...", BghInViewContextBuilder.FromBackgroundCommand(
                            (IBackgroundHandler bghandler, out object result, object[] parameters) =>
                            {
                                PlannerEditModel model = SimpleModelProvider.ResolveModel<PlannerEditModel>(DataSource, "PLANNER",
                                    new PlannerEditIdentifier { ScheduleLink = -1 });
                                model.Build(bghandler);
                                model.ScheduleDescription = model.EntityDescription.CreateSaveDataSet().Tables["tabTiming"];
                                var sf = model.ScheduleForms;
                                foreach (int link in current.Value)
                                {
                                    // A table is loaded from model.FormsEntity with this
                                    // schedule's link as the only link in the identifier.
                                    DataTable formCodes = LoadDataModel2.GetDataTable(bghandler, 
                                    LoadDataIdentifier2.GetIdentifier(
                                            model.FormsEntity,
                                            0,
                                            null,
                                            new List<int> { link },
                                            null,
                                            null,
                                            null),
                                    new LoadDataContext2(DataSource, false));
                                    foreach (var sv in selectedValues)
                                    {
                                        // Only selected forms found in that table produce rows,
                                        // copied through MergeRow. For example, if 2 forms are
                                        // selected and 1 is found, each schedule gets one row.
                                        foreach(var form in formCodes.Select(string.Format("{0} = {1}", "LINK_FORM", sv["LINK_FORM"])))
                                        {
                                            var dr = sf.NewRow();
                                            DataSetUtils.MergeRow(dr, form);
                                            sf.Rows.Add(dr);
                                        }
                                    }
                                }
                                // As with users, AcceptChanges first makes Delete mark the rows as
                                // Deleted so that Save removes them.
                                if (current.Key.Equals("DELETE_FORMS"))
                                {
                                    sf.AcceptChanges();
                                    foreach (DataRow dr in sf.Rows)
                                        dr.Delete();
                                }
                                saveResult = (SvodSaveResult)model.Save(bghandler);
                                result = null;
                                return true;
                            })
                    .OnCompleted((s2, e2) => View.OnOutcomeSaved(saveResult))
                    .OnFailed((s3, e3) => DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при удалении форм в задачах", e3)
                    ));
                    break;
                }
                default:
                    base.OnValuesSelected(sender, selectedValues, modifyingContext);
                    break;
            }
        }

        /// <summary>
        /// Описывает логику выполнения операций для ObjectsGroup в фоне
        /// </summary>
        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            // Only ADD_FORMS is handled here, and every other operation code goes to the base
            // implementation.
            switch (args.OperationCode)
            {
                // Each form in SimpleModel.Forms, with its attributes, is copied onto every
                // schedule in args.ObjectLinks, and everything is sent in one Save. If Forms is
                // empty, the save carries no new rows.
                case "ADD_FORMS":
                    {
                        SvodSaveResult saveResult = null;
                        BeginBackgroundCommand("Сохранение...", BghInViewContextBuilder.FromBackgroundCommand(
                            (IBackgroundHandler bghandler, out object result, object[] parameters) =>
                            {
                                PlannerEditModel model = SimpleModelProvider.ResolveModel<PlannerEditModel>(DataSource, "PLANNER",
                                    new PlannerEditIdentifier { ScheduleLink = -1 });
                                model.Build(bghandler);
                                model.ScheduleDescription = model.EntityDescription.CreateSaveDataSet().Tables["tabTiming"];
                                var sf = model.ScheduleForms;
                                var sfa = model.ScheduleFormsAttributes;
                                foreach (int link in args.ObjectLinks)
                                {
                                    foreach (DataRow df in SimpleModel.Forms.Rows)
                                    {
                                        DataRow r = sf.NewRow();
                                        r["LINK_TIMING"] = link;
                                        r["LINK_FORM"] = df["LINK_FORM"];
                                        r["CODE"] = df["CODE"];
                                        // The form row's fake LINK is reused as LINK_TIMING_FORM
                                        // on its attribute rows, which ties them together before
                                        // they are saved. For example, 2 schedules and 3 forms
                                        // give 6 form rows, each with its own fake link.
                                        int fakeLink = SvodConstants.GetFakeLink();
                                        r["LINK"] = fakeLink;
                                        sf.Rows.Add(r);
                                        // Attributes are found by FORM_ROW_LINK, the key the
                                        // LINK_FORM selection set when the form was added.
                                        foreach (DataRow da in SimpleModel.FormAttributes.Select(string.Format("FORM_ROW_LINK = {0}", df["FORM_ROW_LINK"])))
                                        {
                                            DataRow ra = sfa.NewRow();
                                            ra["LINK_TIMING_FORM"] = fakeLink;
                                            ra["LINK"] = SvodConstants.GetFakeLink();
                                            ra["LINK_ATTRIBUTE"] = da["LINK_ATTRIBUTE"];
                                            ra["LINK_ATTRIBUTE_FORM"] = da["LINK_ATTRIBUTE_FORM"];
                                            // Only STRING and LINK_DICTION_ROW are copied from the
                                            // configured attribute. VALUE is not carried over.
                                            ra["STRING"] = da["STRING"];
                                            ra["LINK_DICTION_ROW"] = da["LINK_DICTION_ROW"];
                                            sfa.Rows.Add(ra);
                                        }
                                    }
                                }
                                saveResult = (SvodSaveResult)model.Save(bghandler);
                                result = null;
                                return true;
                            })
                    .OnCompleted((s2, e2) => View.OnOutcomeSaved(saveResult))
                    .OnFailed((s3, e3) => DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при добавлении форм в задачи", e3)
                    ));
                    break;
                }
                default:
                    base.BackgroundOperation(args);
                    break;
            }
        }
    }
}
