/*
 * Presents the RRO Npa dictionary and adds script execution and organisation linking to the shared
 * template. The view's ExecuteQuery event runs a script through the model in a background command
 * and can reload the data afterwards. Choosing an organisation opens the budget hierarchy
 * presenter. The picked organisation is written into the row, its name is looked up through the
 * model, and the row is saved at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.Dictionary.RRO;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.RRO;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.RRO;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.DomainControllers.Abstract.Select;
using System.Data;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Core.Multithreading;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.RRO
{
    public class DictionaryRRONpaPresenter : BaseDictionaryPresenterTemplate<IDictionaryRRONpaView, DictionaryRRONpaModel>
    {
        #region [ Other Overrided Methods ]
        
        #region [ SubscribeToViewEvents ]

        /// <summary>
        /// The ExecuteQuery handler is attached after the base subscriptions and detached before
        /// the base unsubscribes, so subscribe and unsubscribe mirror each other.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.ExecuteQuery += this.View_ExecuteQuery;
        }
        #endregion
        #region [ UnsubscribeFromViewEvents ]

        public override void UnsubscribeFromViewEvents()
        {
            View.ExecuteQuery -= this.View_ExecuteQuery;

            base.UnsubscribeFromViewEvents();
        }
        #endregion
        #region [ GetSelectablePresenterKey ]

        /// <summary>
        /// Only LINK_ORGANIZATION is chosen from the budget hierarchy; other relations use the
        /// template's presenter.
        /// </summary>
        public override Allabex.Core.DomainControllers.Abstract.Select.SelectablePresenterKey GetSelectablePresenterKey(Allabex.Core.Views.Events.SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                case @"LINK_ORGANIZATION":
                    return new SelectablePresenterKey(typeof(BudgetHierarchyPresenter));
                default:
                    return base.GetSelectablePresenterKey(selectingViewArgs);
            }
        }
        #endregion
        #region [ OnValuesSelected ]

        /// <summary>
        /// Обработка события выбора данных в редакторе ссылочных значений.
        /// </summary>
        /// <param name="sender"> Объект-источник. </param>
        /// <param name="selectedValues"> Список(не всегда) словарей выбранных данных. </param>
        /// <param name="modifyingContext"> Контекст действия пользователя. </param>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            // Only LINK_ORGANIZATION is handled. For any other relation ID this override neither
            // calls the base handler nor updates the view.
            switch (modifyingContext.RelationID)
            {
                case @"LINK_ORGANIZATION": // Выбор учреждения
                    // An empty selection leaves the row untouched.
                    if (selectedValues.Count != 0)
                    {
                        // Current may arrive as an int key of LINK_DICTION_ROW_HISTORY, which is
                        // looked up in the table; 15 gives the filter LINK_DICTION_ROW_HISTORY =
                        // 15. Otherwise Current is taken to be the row itself.
                        DataRow Current = modifyingContext.Current is int 
                            ? SimpleModel.DataTable.Select(string.Format("{0} = {1}", @"LINK_DICTION_ROW_HISTORY", Convert.ToInt32(modifyingContext.Current))).FirstOrDefault()
                            : (DataRow)modifyingContext.Current;

                        // If no row has that key, nothing is written or saved.
                        if (Current == null)
                        {
                            return;
                        }

                        Current[@"LINK_ORGANIZATION"] = selectedValues[0][@"LINK_ORGANIZATION"];
                        // The name is resolved from the link just written, and that value must be
                        // a boxed int for the cast to succeed.
                        Current[@"ORG_NAME"] = SimpleModel.GetOrganizationName((int)Current[@"LINK_ORGANIZATION"]);

                        // The row is saved right after the selection and does not wait for a
                        // general save.
                        SimpleModel.SaveNpaItem(Current);
                    }
                    break;
            }
        }
        #endregion
        #endregion

        #region [ Events ]
        
        #region [ View_ExecuteQuery ]

        /// <summary>
        /// Runs the script carried by the event in a background command, using a default caption
        /// when the event gives no message. When NeedReload is set, the completion callback starts
        /// a reload without checking the completion state.
        /// </summary>
        private void View_ExecuteQuery(IDictionaryRRONpaView sender, ExecuteQueryEventArgs args)
        {
            string message = string.IsNullOrEmpty(args.Message) ? @"Выполение скрипта ..." : args.Message;

            BeginBackgroundCommand(message, BghInViewContextBuilder.FromBackgroundCommand(delegate(IBackgroundHandler bghandler, out object result, object[] arguments)
                                      {
                                          SimpleModel.ExecuteScript(args.Script);

                                          result = null;
                                          return true;
                                      }, new object[0])
                                      .OnCompleted(delegate (object o, CompleteState state)
                                                  {
                                                      if (args.NeedReload)
                                                      {
                                                          BeginReload();
                                                      }
                                                  }));
        }
        #endregion
        #endregion
    }
}
