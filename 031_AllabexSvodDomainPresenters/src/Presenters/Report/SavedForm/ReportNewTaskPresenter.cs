/*
 * Drives a new-task view whose forms carry editable attributes, keeping per-form attribute tables
 * inside the model's outcome data. When the view asks for a form's settings, the presenter answers
 * at once if that form's attribute edit table already exists. Otherwise it loads the attributes in
 * a background command and then makes the same AfterLoadSvodSettings call. Universal-dictionary
 * picks (relation "UNIDICT_SELECT") open UniDictItemSelectPresenter. Their results are written
 * into the form's attribute tables before being handed back to the view. Reloading detaches the
 * model's outcome-data events before the base reload runs.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm
{
    using Allabex.Core.Collections;
    using Allabex.Core.DomainControllers.Abstract.Multithreading;
    using Allabex.Core.DomainControllers.Abstract.Select;
    using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
    using Allabex.Core.DomainModels;
    using Allabex.Core.Multithreading;
    using Allabex.Core.Views.Events;
    using Allabex.Svod.DomainModels.Report.SavedForm;
    using Allabex.Svod.DomainModels.Utils;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
    using Allabex.Svod.Views.UI.Report;
    using Allabex.Svod.Views.UI.Report.SavedForm;
    using Allabex.Svod.Utils.Utils;
    using System;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;

    public class ReportNewTaskPresenter : BaseSvodSimplePresenter<IReportNewTaskView, ReportNewTaskModel>
    {
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.LoadSvodSettingsData += View_LoadSvodSettingsData;
        }

        public override void UnsubscribeFromViewEvents()
        {
            // Teardown is the mirror of SubscribeToViewEvents: the own handler is removed first,
            // then base subscriptions.
            View.LoadSvodSettingsData -= View_LoadSvodSettingsData;

            base.UnsubscribeFromViewEvents();
        }

        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                case "UNIDICT_SELECT":
                    return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter), selectingViewArgs.RelationID);
                default:
                    // Only "UNIDICT_SELECT" has a selection presenter; any other RelationID
                    // throws.
                    throw new NotSupportedException();
            }
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                case "UNIDICT_SELECT":
                    // The context's Current must be a SerializableDictionary carrying LINK_FORM,
                    // LINK_ATTRIBUTE and INDEX. If it is something else, no table is touched, but
                    // the view still receives the selection.
                    var additionalData = modifyingContext.Current as SerializableDictionary<string, object>;
                    if (additionalData != null)
                    {
                        var linkForm = additionalData.GetIntValue("LINK_FORM");
                        var linkAttr = additionalData.GetIntValue("LINK_ATTRIBUTE");
                        var index = additionalData.GetIntValue("INDEX");

                        // Both tables are looked up by the same form link, and nothing is written
                        // unless both exist.
                        var frmDataTable = SimpleModel.GetTaskAttributes(linkForm);
                        var attributesEditTable = SimpleModel.GetAttributeEditTable(linkForm);
                        if (frmDataTable != null && attributesEditTable != null)
                        {
                            AttributeUtils.ProcessUniDictSelection(selectedValues, linkAttr, SimpleModel.AttributesDictionary, frmDataTable, attributesEditTable, index);

                            // The edited row is read after ProcessUniDictSelection has updated it.
                            // It is attached to the first selected entry under "SET_ROW_" plus the
                            // index, so INDEX 3 gives the key "SET_ROW_3".
                            var row = attributesEditTable.Rows[index];
                            selectedValues[0].Add("SET_ROW_" + index, row.ToDictionary());
                        }
                    }
                    break;
            }

            // This runs for every relation, whether or not the attribute tables were updated
            // above.
            View.Selected(sender, selectedValues, modifyingContext, SimpleModel);
        }

        public override bool OnReloading()
        {
            // Outcome-data events are detached before the base reload, so the model being reloaded
            // is not still subscribed.
            SimpleModel.UnsubscribeOutcomeDataEvents();

            return base.OnReloading();
        }

        private void View_LoadSvodSettingsData(IReportNewTaskView sender, LoadSvodSettingsAdditionalData args)
        {
            // The presence of the form's attribute edit table in the outcome DataSet acts as the
            // "already loaded" check.
            if (SimpleModel.Outcome.Data.Tables.Contains(ReportNewTaskModel.GetAttributeEditTableName(args.FormLink)))
            {
                View.AfterLoadSvodSettings(args.FormLink);
            }
            else
            {
                // On completion the view receives AfterLoadSvodSettings with the same FormLink as
                // in the cached path. On failure the exception message is shown and logged
                // instead.
                BeginBackgroundCommand("Загрузка атрибутов формы...",
                                       new BackgroundHandlerInViewContextBuilder(
                                           (BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                                               {
                                                   result = null;

                                                   // The context bundles the model's identifiers, date,
                                                   // defaults and outcome data, passing SimpleModel
                                                   // both as Model and as OutcomeInfo.
                                                   var context = new ReportNewTaskModel.LoadFormAttributesContext
                                                                     {
                                                                         AttributesDictionary = SimpleModel.AttributesDictionary,
                                                                         BudgetLink = SimpleModel.Identifier.BudgetLink,
                                                                         Date = SimpleModel.Date,
                                                                         DefaultAttributeValues = SimpleModel.DefaultAttributeValues,
                                                                         FormLink = args.FormLink,
                                                                         OrganizationLink = SimpleModel.Identifier.OrganizationLink,
                                                                         Model = SimpleModel,
                                                                         OutcomeInfo = SimpleModel,
                                                                         OutcomeData = SimpleModel.Outcome.Data,
                                                                     };
                                                   ReportNewTaskModel.LoadFormAttributes(DataSource, context);
                                                   // The context's dictionary is copied back, so
                                                   // whatever LoadFormAttributes left there becomes the
                                                   // model's dictionary.
                                                   SimpleModel.AttributesDictionary = context.AttributesDictionary;
                                                   // The command produces no result object; returning
                                                   // true reports success to the background runner.
                                                   return true;
                                               }), new object[0]).OnCompleted(
                                                   (object bgHandler, CompleteState state) => View.AfterLoadSvodSettings(args.FormLink)).OnFailed(
                                               delegate(object s, Exception ex) { Allabex.Core.Utils.ErrorHelper.ShowAndLogError(ex.Message, ex); }));
            }
        }
    }
}
