/*
 * Lets the user pick items from a universal dictionary and adds a full refresh that clears the
 * caches before reloading. An ordinary reload clears the dictionary storage and then hands over to
 * the base reload. A full refresh runs the heavier ClearUniDictCache on a background command and
 * starts a reload when it completes, so both paths clear storage. Both cache operations are keyed
 * by the same four identifier values: dictionary link, date, budget link and organization link.
 */
using System;
using System.Collections.Generic;
using Allabex.Core.Attributes;
using Allabex.Core.Collections;
using Allabex.Core.Controls.UI.Base.Documents;
using Allabex.Core.Data.Utils.Data;
using Allabex.Core.Data.Utils.Meta;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Presenters.Abstract.Documents;
using Allabex.Core.DomainModels;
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
using AllaBex.Core.Grid.Base.Constants;
using Allabex.Core.Data;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
    public class UniDictItemSelectPresenter : BaseSvodSimplePresenter<IUniDictSelectView, UniDictItemSelectModel>
    {
        #region Форма

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.FullRefresh += View_FullRefresh;
        }

        /// <summary>
        /// Отписка от событий представления.
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            View.FullRefresh -= View_FullRefresh;
            base.UnsubscribeFromViewEvents();
        }

        #endregion

        #region Модель

        public override bool OnReloading()
        {
            // The clear must come before the base reload, otherwise the reload could be served
            // from the stale cache for this key.
            UniDictItemSelectModel.ClearDictionaryStorage(SimpleModel.Identifier.DictionLink, SimpleModel.Identifier.Date, SimpleModel.Identifier.BudgetLink, SimpleModel.Identifier.OrganizationLink);
            return base.OnReloading();
        }

        #endregion

        #region Обработчики событий

        void View_FullRefresh(IUniDictSelectView sender, ViewEventArgs args)
        {
            // The background delegate gets the handler so the clear can report progress, which is
            // forwarded to OnProgress.
            BeginBackgroundCommand("Очистка кэша...",
                new BackgroundHandlerInViewContextBuilder(delegate (IBackgroundHandler bgHandler, out object result, object[] parameters)
                {
                    // The command produces no result, and returning true marks it as finished.
                    result = null;
                    UniDictItemSelectModel.ClearUniDictCache(DataSource, bgHandler, SimpleModel.Identifier.DictionLink, SimpleModel.Identifier.Date, SimpleModel.Identifier.BudgetLink, SimpleModel.Identifier.OrganizationLink);
                    return true;
                }, new object[0])
                .OnCompleted(delegate (object s2, CompleteState e2)
                {
                    // The reload starts only after the clear has finished. It also passes through
                    // OnReloading, which clears the dictionary storage again.
                    BeginReload();
                })
                .OnFailed(delegate (object s3, Exception e3)
                {
                    // On failure the message is shown and logged, and no reload happens, so the
                    // view keeps its current data.
                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                })
                .OnProgress(OnProgress)
            );
        }

        #endregion
    }
}
