/*
 * Manages the regulation-dates dictionary. It maps a relation id to the selection presenter to
 * open, and on return writes the picks into the edited row and the model's child tables Forms,
 * FormAttributes and PPPCodes. Form picks add Forms rows, then a background command reads each
 * form's task attributes and adds attribute rows; the view is refreshed when that command
 * completes or fails. Organization picks bring PPPCodes in line with the selection and rebuild the
 * summary columns. Dictionary picks write column values into a form row's attribute rows, copying
 * the form row for each extra pick. New and changed rows are added to CurrentEditableRows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Allabex.Core.Identifiers;
using Allabex.Core.Collections;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Abstract.Multithreading;

using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    /// <summary>
    /// Представление для справочника регламентных дат
    /// </summary>
    public class DictionaryRegulationsDatePresenter : BaseDictionaryPresenterTemplate<IDictionaryRegulationsDateView, DictionaryRegulationsDateModel>
    {
        /// <summary>
        /// Определить видовые Presenter'ы
        /// </summary>
        /// <param name="selectingViewArgs"></param>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // An unmatched relation id returns null and no selection presenter is opened.
            switch (selectingViewArgs.RelationID)
            {
                case "LINK_FORM":
                    return new SelectablePresenterKey(typeof(Presenters.ReportStruct.ReportStructDictionaryPresenter));
                case "UNIDICT_SELECT":
                    return new SelectablePresenterKey(typeof(Dictionary.UniDict.UniDictItemSelectPresenter));
                // Вставка новой организации
                case "LINK_ORGANIZATION":
                    // Organization picks open the budget hierarchy modally, at today's version
                    // with versions shown.
                    return new SelectablePresenterKey(
                        typeof(BudgetHierarchyPresenter), 
                        "BUDGET_HIERARCHY", 
                        new BudgetHierarchyIdentifier { Version = DateTime.Today, ShowVersions = true }, 
                        new FrameContext(FrameType.modal)
                    );    
            }
            return null;
        }

        /// <summary>
        /// При выборе значения
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="selectedValues"></param>
        /// <param name="modifyingContext"></param>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            // Nothing happens and the view is not refreshed unless the context's Current is a
            // DataRow.
            DataRow dataRow = modifyingContext.Current as DataRow;
            if (dataRow != null)
            {
                // Строка ссылки
                string relationID = modifyingContext.RelationID;
                switch (relationID)
                {
                    case "LINK_FORM":
                        // Добавляем строки выбранных форм
                        int rowLink = Core.Utils.Utils.ConvertToInt(dataRow[SimpleModel.CloseCode]);

                        // FORM_LIST is cleared, but existing Forms rows are not removed; the picks
                        // are appended to them.
                        dataRow["FORM_LIST"] = string.Empty;                       

                        // newRows holds only the forms added now, so the background command reads
                        // attributes for these forms alone.
                        List<DataRow> newRows = new List<DataRow>();
                        foreach(SerializableDictionary<string> newValue in selectedValues)
                        {
                            object formCode = newValue["CODE"];
                            DataRow newDataRow = SimpleModel.Forms.NewRow();
                            newDataRow.BeginEdit();
                            newDataRow["LINK_UP"] = rowLink;
                            newDataRow["LINK_FORM"] = newValue["LINK_FORM"];
                            newDataRow["CODE"] = formCode;
                            newDataRow["NAME"] = newValue["NAME"];
                            // FORM_ROW_LINK comes from SvodConstants.GetFakeLink. The attribute
                            // rows created below copy it to tie themselves to this form row.
                            newDataRow["FORM_ROW_LINK"] = SvodConstants.GetFakeLink();
                            SimpleModel.Forms.Rows.Add(newDataRow);
                            // Rows listed in CurrentEditableRows are the ones the model treats as
                            // edited.
                            SimpleModel.CurrentEditableRows.Add(newDataRow);
                            newRows.Add(newDataRow);
                        }       
                         //Извлечь из базы все ссылки на строки в таблице формы, их атрибуты 
                        this.BeginBackgroundCommand(
                            "Настройка...",
                            BghInViewContextBuilder.FromBackgroundCommand(
                                new BackgroundCommand(
                                    (IBackgroundHandler bghandler, out object result, object[] parameters) =>
                                    {                                                                               
                                        // The command produces no result value; its work is the
                                        // rows it adds to the model tables.
                                        result = null;
                                        foreach (DataRow newRow in newRows)
                                        {
                                            int formLink = Convert.ToInt32(newRow["LINK_FORM"]);
                                            // One attribute query runs per newly added form,
                                            // through the background handler, against the
                                            // presenter's DataSource.
                                            DataTable tempFormAttributes = LoadDataModel2.GetFormTaskAttributes(
                                                bghandler,
                                                formLink,
                                                new LoadDataContext2(DataSource, false));
                                            foreach (DataRow tempPromAttribute in tempFormAttributes.Rows)
                                            {
                                                DataRow newFormAttribute = SimpleModel.FormAttributes.NewRow();
                                                newFormAttribute.BeginEdit();
                                                int atrribLink = Core.Utils.Utils.ConvertToInt(tempPromAttribute["LINK_ATTRIBUTE"]);
                                                // The attribute's name, dictionary link and column
                                                // order come from the model's attribute description,
                                                // not from the query row.
                                                AttributeDescription attrib = SimpleModel.GetAttributeDescription(atrribLink);
                                                newFormAttribute["NAME"] = attrib.Name;
                                                newFormAttribute["FORM_CODE"] = newRow["CODE"];
                                                newFormAttribute["LINK_UP"] = newRow["LINK_UP"];
                                                newFormAttribute["FORM_ROW_LINK"] = newRow["FORM_ROW_LINK"];
                                                // A missing dictionary link or column order is
                                                // stored as DBNull.
                                                newFormAttribute["LINK_DICTION"] = attrib.DictionLink.HasValue ? (object)attrib.DictionLink : DBNull.Value;
                                                newFormAttribute["DICTION_COL_ORDER"] = attrib.DictionColOrder.HasValue ? (object)attrib.DictionColOrder : DBNull.Value;
                                                // VALUE starts as the model's display value for the
                                                // attribute, the same for every form.
                                                newFormAttribute["VALUE"] = SimpleModel.GetAttributeDisplayValue(atrribLink);
                                                newFormAttribute["LINK_ATTRIBUTE"] = atrribLink;
                                                SimpleModel.FormAttributes.Rows.Add(newFormAttribute);
                                                SimpleModel.CurrentEditableRows.Add(newFormAttribute);
                                            }
                                            // SetFormAttributeField runs once per form, after all
                                            // of that form's attribute rows are added.
                                            SimpleModel.SetFormAttributeField(newRow);
                                        }
                                        return true;
                                    }
                                ), new object[0]).OnCompleted((s2, e2) => View.Select(sender, selectedValues, modifyingContext, SimpleModel))
                                .OnFailed(delegate(object s3, Exception e3)
                                    {
                                        // A failure at any form stops the loop, and rows added
                                        // before it stay in the tables and are shown.
                                        Tasks.SaveAndShowSvodError("Ошибка при настройке формы", e3);
                                        // The view is refreshed on failure as well, so the forms
                                        // added before the error are shown.
                                        View.Select(sender, selectedValues, modifyingContext, SimpleModel);
                                    }
                                ),
                            null
                        );
                        // The view is refreshed once the background command has filled the
                        // tables, not while it is still writing to them.
                        return;
                    case "LINK_ORGANIZATION":
                        int rowLinks = Core.Utils.Utils.ConvertToInt(dataRow[SimpleModel.CloseCode]);
                        // PPP is cleared here and rebuilt below from the PPPCodes rows that
                        // remain.
                        dataRow["PPP"] = string.Empty;
                        foreach (SerializableDictionary<string> newValue in selectedValues)
                        {
                            // A PPPCodes row is added only if none exists for this parent,
                            // organization and budget. For example, the filter "LINK_UP = 5 AND
                            // LINK_ORGANIZATION = 17 AND LINK_BUDGET = 3" must find no rows, so
                            // picking the same pair again adds no duplicate.
                            if (SimpleModel.PPPCodes.Select(
                                string.Format("{0} = {1} AND {2} = {3} AND {4} = {5}",
                                    "LINK_UP", rowLinks,
                                    "LINK_ORGANIZATION", newValue["LINK_ORGANIZATION"],
                                    "LINK_BUDGET", newValue["LINK_BUDGET"])
                                ).Length == 0)
                            {
                                DataRow newDataRow = SimpleModel.PPPCodes.NewRow();
                                newDataRow["LINK_UP"] = rowLinks;
                                newDataRow["CODE"] = newValue["PPP"];
                                newDataRow["LINK_ORGANIZATION"] = newValue["LINK_ORGANIZATION"];
                                newDataRow["LINK_BUDGET"] = newValue["LINK_BUDGET"];

                                SimpleModel.PPPCodes.Rows.Add(newDataRow);
                            }
                        }       
                        // Удаление не нужных ППП                        
                        foreach (DataRow dataRow1       in SimpleModel.PPPCodes.Select(string.Format("{0} = {1}", 
                                    "LINK_UP", rowLinks)))
                        {
                            // Any PPPCodes row of this parent whose organization and budget pair
                            // is no longer among the picks is deleted. This makes the table match
                            // the new selection exactly.
                            if (!selectedValues.Contains(dict => dict["LINK_ORGANIZATION"].Equals(dataRow1["LINK_ORGANIZATION"]) &&
                                                                 dict["LINK_BUDGET"].Equals(dataRow1["LINK_BUDGET"])))
                            {                                
                                dataRow1.Delete();
                            }                        
                        }              
                        // PPP is the distinct, non-empty CODE values of the remaining rows, joined
                        // with ','. DataTable.Select skips deleted rows by default, so the codes
                        // removed above do not appear.
                        dataRow["PPP"] = StringHelper.ToString(
                            SimpleModel.PPPCodes
                                .Select(string.Format("{0} = {1}", 
                                    "LINK_UP", rowLinks))
                                .Select<DataRow, object>(r => r["CODE"])
                                .Distinct()
                                .Where(code => !Core.Utils.Utils.IsNullOrEmpty(code)), ',');
                        // ORG_TYPE and BUDGET_CODE are built from the picks themselves, not from
                        // PPPCodes, also as distinct non-empty values joined with ','.
                        dataRow["ORG_TYPE"] = StringHelper.ToString(
                            selectedValues
                                .Select(sv => sv["ORGANIZATION_TYPE_CODE"])
                                .Distinct()
                                .Where(code => !Core.Utils.Utils.IsNullOrEmpty(code)), ',');                        
                        dataRow["BUDGET_CODE"] = StringHelper.ToString(
                            selectedValues
                                .Select(sv => sv["BUDGET_CODE"])
                                .Distinct()
                                .Where(code => !Core.Utils.Utils.IsNullOrEmpty(code)), ',');
                        break;
                    case "UNIDICT_SELECT":
                        // In this case the edited row is an attribute row, and its attribute's
                        // description supplies the dictionary link and column order.
                        int linkAttribute = Core.Utils.Utils.ConvertToInt(dataRow["LINK_ATTRIBUTE"]);
                        AttributeDescription selectedAttribute = this.SimpleModel.GetAttributeDescription(linkAttribute);
                        // link starts as the form row that owns the edited attribute row.
                        int link = Core.Utils.Utils.ConvertToInt(dataRow["FORM_ROW_LINK"]);                                                
                        for (int i = 0; i < selectedValues.Count; i++)
                        {
                            if (i > 0)
                            {
                                // Each later pick goes into a new copy of the form row last
                                // written, and link moves to that copy's link. Three picks
                                // therefore touch the original and two copies.
                                link = SimpleModel.CopyFormRow(link);
                            }

                            // Найти все значения строк атрибутов для соответствующей строки формы
                            DataRow[] arrFormAttrbs = SimpleModel.FormAttributes.Select(string.Format(
                                "{0}={1}", "FORM_ROW_LINK", link));
                            // allowedAttributes keeps the attributes of this form row that use the
                            // same dictionary as the edited attribute. Each is described from the
                            // first AttributesDictionary row with its LINK_ATTRIBUTE.
                            var allowedAttributes = arrFormAttrbs
                                .Select(a => Convert.ToInt32(a["LINK_ATTRIBUTE"]))
                                .Select(a => new AttributeDescription(this.SimpleModel.AttributesDictionary.Select(
                                    string.Format("[{0}]={1}", "LINK_ATTRIBUTE", a))[0]))
                                .Where(a => object.Equals(a.DictionLink, selectedAttribute.DictionLink))
                                .ToList();
                            foreach (DataRow formAttrb in arrFormAttrbs)
                            {
                                int formAttrbLink = Core.Utils.Utils.ConvertToInt(formAttrb["LINK_ATTRIBUTE"]);
                                // The edited attribute is used directly. Other attributes are
                                // updated only when they share its dictionary; the rest are
                                // skipped.
                                AttributeDescription attribute = formAttrbLink == selectedAttribute.AttributeLink ? selectedAttribute : allowedAttributes.FirstOrDefault(a => a.AttributeLink == formAttrbLink);
                                if (attribute != null)
                                {
                                    // A column order of null or 0 reads the pick's CODE; any other
                                    // order n reads "COLn", so order 2 reads COL2.
                                    object value =
                                        selectedValues[i]
                                            [attribute.DictionColOrder.GetValueOrDefault() == 0
                                                 ? "CODE"
                                                 : string.Format("COL{0}", attribute.DictionColOrder)];
                                    formAttrb.BeginEdit();
                                    formAttrb["VALUE"] = value;
                                    SimpleModel.CurrentEditableRows.Add(formAttrb);
                                }
                            }
                            // SetFormAttributeField is called only for copied form rows; the
                            // original form row gets no such call here.
                            if (i > 0)
                                SimpleModel.SetFormAttributeField(link);

                        }    
                        break;
                }
                // Заполняем описание
                base.View.Select(sender, selectedValues, modifyingContext, SimpleModel);
            }
        }
    }
}
