/*
 * Extends the dictionary presenter for wiki entries with three features: choosing linked records
 * from other dictionaries, copying the chosen values back into the edited row, and loading
 * attached files from the server in the background. GetSelectablePresenterKey picks which
 * presenter opens for a link. OnValuesSelected later receives that presenter's selection under the
 * same RelationID. File download and open operations run as background commands, and every other
 * group operation is left to the base presenter.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.Wiki
{
    using System;
    using System.Collections.Generic;

    using Allabex.Core.Collections;
    using Allabex.Core.DomainControllers.Abstract.Multithreading;
    using Allabex.Core.DomainControllers.Abstract.Select;
    using Allabex.Core.Multithreading;
    using Allabex.Core.Utils;
    using Allabex.Core.Views.Events;
    using Allabex.Svod.DomainModels.Wiki;
    using Allabex.Svod.DomainModels.ReportStruct;
    using Allabex.Svod.DomainModels.Tasks;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
    using Allabex.Svod.Utils;
    using Allabex.Svod.Views.UI.Dictionary.Abstract;
    using Allabex.Svod.Views.UI.Wiki;

    /// <summary>
    /// Вики
    /// </summary>
    public class WikiPresenter :
        BaseDictionaryPresenterTemplate<IWikiView, WikiModel>
    {
        /// <inheritdoc />
        /// <remarks>Метод переопределен, чтобы при нажатии на ссылку на первичные отчеты мог показаться список первичных отчетов</remarks>
        public override SelectablePresenterKey
            GetSelectablePresenterKey(Core.Views.Events.SelectingViewEventArgs selectingViewArgs)
        {
            // REPORT_GENERATOR opens the report-structure dictionary, and ID_DICTIONARY_REGION
            // opens the generic dictionary presenter for that dictionary ID. Any other relation
            // returns null.
            switch (selectingViewArgs.RelationID)
            {
                case "REPORT_GENERATOR":
                    return new SelectablePresenterKey(typeof(Presenters.ReportStruct.ReportStructDictionaryPresenter));
                case "ID_DICTIONARY_REGION":
                    /*--- Просмотр справочника ОБЛАСТИ ---*/
                    return new SelectablePresenterKey(
                        typeof(Presenters.Dictionary.Abstract.BaseDictionaryPresenter),
                        "ID_DICTIONARY_REGION");
            }

            return null;
        }

        /// <inheritdoc/>
        public override void OnValuesSelected(
            object sender,
            DictionaryList selectedValues,
            Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
        {
            // Current holds the index of the edited row. For example, Current 2 with 5 rows edits
            // Rows[2], while an index of 5 or more is ignored.
            var rowId = Convert.ToInt32(modifyingContext.Current);
            
            if (rowId < this.SimpleModel.Data.Rows.Count)
            {
                var dr = this.SimpleModel.Data.Rows[rowId];
                // Only the first selected record is used, and RelationID matches the keys returned
                // by GetSelectablePresenterKey. The selection must carry the columns read here,
                // for example CODE and BEGIN_DATE for a report form.
                switch (modifyingContext.RelationID)
                {
                    case "REPORT_GENERATOR":
                        dr["LINK_FORM"] = selectedValues[0]["LINK_FORM"];
                        dr["FORM_CODE"] = selectedValues[0]["CODE"];
                        dr["FORM_VERSION"] = selectedValues[0]["BEGIN_DATE"];
                        dr.EndEdit();
                        break;
                    case "ID_DICTIONARY_REGION":
                        dr["LINK_REGION"] = selectedValues[0]["LINK_REGION"];
                        dr["REGION_NAME"] = selectedValues[0]["NAME"];
                        dr.EndEdit();
                        break;
                }

                // An unknown RelationID copies nothing, but the row's edit is still ended here.
                dr.EndEdit();
            }
        }

        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            var operationCode = args.OperationCode;
            // Both codes load the file the same way, and the view receives the original arguments,
            // including the code, in AfterBackgroundOperation.
            if (operationCode == "DOWNLOAD_FILE"
                || operationCode == "OPEN_FILE")
            {
                // Only the first object link is loaded, even if the arguments hold several.
                this.BeginBackgroundCommand(
                    "Загрузка файла с сервера ...",
                    BghInViewContextBuilder.FromBackgroundCommand(
                        delegate(IBackgroundHandler bghandler, out object result, object[] parameters)
                            {
                                result = null;
                                // The save-button handler is detached while the file loads into
                                // the data, so changes from the load do not trigger it. It is
                                // attached again afterwards, even if the load throws.
                                this.View.RemoveSaveButtonHandler(this.SimpleModel.Data);
                                try
                                {
                                    /*--- Загрузка файла ---*/
                                    this.SimpleModel.LoadFileByLinkItem(bghandler, args.ObjectLinks[0]);
                                }
                                finally
                                {
                                    this.View.AttachSaveButtonHandler(this.SimpleModel.Data);
                                }
                                return true;
                            }).OnCompleted(
                                delegate(object s2, CompleteState e2)
                                {
                                    // The view is notified only when the command completed
                                    // normally; other completion states skip
                                    // AfterBackgroundOperation.
                                    if (e2 == CompleteState.Complete)
                                    {
                                        this.View.AfterBackgroundOperation(args);
                                    }
                                }).OnFailed(
                                delegate(object s3, Exception e3)
                                {
                                    Tasks.SaveAndShowSvodError("Ошибка при загрузке файла", e3);
                                }),
                    null);
            }
            else
            {
                // Other operation codes keep the base presenter's behaviour.
                base.BackgroundOperation(args);
            }
        }
    }
}
