/*
 * Drives the organization card: it turns dictionary picks into header or row values, sends
 * edit-request approvals and rejections through the save pipeline, and refreshes the related lists
 * after a successful save. Picks are routed by relation ID. Each branch copies fields from the
 * first selected row and then calls EndEdit so the change is committed to the row. Approve and
 * reject first mark the outcome data as modified and set a ModifyAction, then call BeginSave.
 * OnSaved later checks the save result and chooses which opened list to reload. This depends on
 * whether the card holds an edit request.
 */
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.Attributes;
using Allabex.Core.Collections;
using Allabex.Core.Controls.UI.Base.Documents;
using Allabex.Core.Data.Utils.Data;
using Allabex.Core.Data.Utils.Meta;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.DomainControllers.Presenters.Abstract.Documents;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.DomainObjects;
using Allabex.Core.Multithreading;
using Allabex.Core.Storage;
using Allabex.Core.Storage.Extensions;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainModels.Storage;
using Allabex.Svod.DomainObjects.SaveResults;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Views.UI;
using System.Data;
using Allabex.Svod.Utils.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Common;
using Allabex.Core.Storage.Settings;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.DomainControllers.Abstracts.Presenter;
using Allabex.Core.Data.DataSet.Extensions;
using Allabex.Core.Options;
using Allabex.Core.Security.Constants;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
    [KnownViewType(typeof(IOrganizationView))]
    [KnownModelType(typeof(OrganizationModel))]
    public class OrganizationPresenter : BaseSvodSimplePresenter<IOrganizationView, OrganizationModel>
    {
        #region Форма

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.ApproveEditRequest += View_ApproveEditRequest;
            View.RejectEditRequest += View_RejectEditRequest;
        }

        public override void UnsubscribeFromViewEvents()
        {
            // Handlers are removed before the base cleanup, which is the reverse of the
            // subscription order.
            View.ApproveEditRequest -= View_ApproveEditRequest;
            View.RejectEditRequest -= View_RejectEditRequest;
            base.UnsubscribeFromViewEvents();
        }

        #endregion

        #region Сервис

        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewEventArgs)
        {
            // Every selection dialog opened from this card uses BaseDictionaryPresenter2, keyed
            // only by the relation ID of the request.
            return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), selectingViewEventArgs.RelationID);
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            switch(modifyingContext.RelationID)
            {
                case "UNIDICT_SELECT":
                    {
                        // For this relation the context's Current is a data row of the model
                        // rather than the header. The picked CODE goes into its PPP column.
                        var item = (DataRow)modifyingContext.Current;
                        item["PPP"] = selectedValues.First()["CODE"];
                        item.EndEdit();
                        break;
                    }
                case "DICTIONARY_UCHR_TYPE":
                    {
                        // The link and the display name are copied together so the header shows
                        // the name that matches the stored link.
                        SimpleModel.HeaderRow["LINK_ORGANIZATION_TYPE"] = selectedValues.First()["LINK_ORGANIZATION_TYPE"];
                        SimpleModel.HeaderRow["ORGANIZATION_TYPE"] = selectedValues.First()["NAME"];
                        SimpleModel.HeaderRow.EndEdit();
                        break;
                    }
                case "DICTIONARY_UCHR":
                    {
                        // Here Current carries a tag that names the header field pair to fill.
                        // Tags other than ORG_ZB and ORG_FOUNDER leave the header unchanged.
                        var s = modifyingContext.Current.ToString();
                        var r = selectedValues.First();
                        var linkData = r["LINK_ORGANIZATION"];
                        var codeData = r["CODE"];
                        var nameData = r["NAME"];
                        switch(s)
                        {
                            case "ORG_ZB":
                                SimpleModel.HeaderRow["LINK_ORGANIZATION_ZB"] = linkData;
                                // The display text joins the code and the name. For example, code
                                // 123 and name Alpha give "[123] Alpha".
                                SimpleModel.HeaderRow["ZB_NAME"] = string.Format("[{0}] {1}", codeData, nameData);
                                SimpleModel.HeaderRow.EndEdit();
                                break;
                            case "ORG_FOUNDER":
                                SimpleModel.HeaderRow["LINK_ORGANIZATION_FOUNDER"] = linkData;
                                SimpleModel.HeaderRow["FOUNDER_NAME"] = string.Format("[{0}] {1}", codeData, nameData);
                                SimpleModel.HeaderRow.EndEdit();
                                break;
                        }

                        break;
                    }
                case "DICTIONARY_OKTMO":
                    {
                        SimpleModel.HeaderRow["CODE_OKTMO"] = selectedValues.First()["CODE"];
                        SimpleModel.HeaderRow.EndEdit();
                        break;
                    }
            }
        }

        #endregion

        #region Модель

        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            // The cast assumes this presenter's saves always produce an SvodSaveResult.
            var saveResult = (SvodSaveResult)args.SaveResult;

            // Refreshes run only when ErrorID is 0. The base handler below runs in every case.
            if (saveResult.ErrorID == 0)
            {
                // RequestLink is nullable. A null value fails this lifted comparison, so plain
                // organization records take the else branch.
                if (SimpleModel.Identifier.RequestLink > 0)
                {
                    ChooseBox.Show("Заявка сохранена", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.System);
                    // Only administrators get the opened request list reloaded after a request is
                    // saved.
                    if (SvodApplication.CurrentUser.IsAdministrator)
                        BaseDictionaryPresenterTemplate<IBaseDictionaryView2, BaseDictionaryModel2>.TryReloadOpenedPresenter(DataSource, "SVOD_ORG_REQUEST_LIST");
                }
                else
                {
                    // The cached DICTIONARY_UCHR data is cleared first, so the reload that follows
                    // reads fresh rows instead of the stale cache.
                    DictionaryStorage.Current.Clear(null, new LoadDataStorageKey("DICTIONARY_UCHR"));
                    BaseDictionaryPresenterTemplate<IBaseDictionaryView2, BaseDictionaryModel2>.TryReloadOpenedPresenter(DataSource, "DICTIONARY_UCHR");
                }
            }

            base.OnSaved(sender, args);
        }

        #endregion

        #region Обработчики событий

        void View_ApproveEditRequest(IOrganizationView sender, ViewEventArgs args)
        {
            // A non-administrator, or a card with no request link (null or 0), gets no response to
            // this command.
            if (SvodApplication.CurrentUser.IsAdministrator)
            {
                if (SimpleModel.Identifier.RequestLink.GetValueOrDefault(0) > 0)
                {
                    // SetModified makes the save send the outcome data even when nothing was
                    // edited. Without it, approval could save nothing.
                    SimpleModel.Outcome.Data.SetModified();
                    SimpleModel.CurrentModifyAction = ModifyAction.Update;

                    BeginSave();
                }
            }
        }
        void View_RejectEditRequest(IOrganizationView sender, ViewEventArgs args)
        {
            if (SvodApplication.CurrentUser.IsAdministrator)
            {
                if(SimpleModel.Identifier.RequestLink.GetValueOrDefault(0) > 0)
                {
                    SimpleModel.Outcome.Data.SetModified();
                    // This branch is the same as approval except for the Reject action, which the
                    // save pipeline receives through CurrentModifyAction.
                    SimpleModel.CurrentModifyAction = ModifyAction.Reject;

                    BeginSave();
                }
            }
        }

        #endregion
    }
}
