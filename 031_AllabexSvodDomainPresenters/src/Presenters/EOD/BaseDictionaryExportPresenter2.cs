/*
 * Handles the export command of a dictionary export view. The presenter hooks the view's DoExport
 * event, and each click starts one background command. That command picks an export routine on the
 * model by the identifier's EntityID and passes it the view's checked links. The completion and
 * failure handlers both clear the EOD temp folder. On success the user is told the target
 * directory and the view closes, while a failure goes to the shared error routine that saves and
 * shows it.
 */
using Allabex.Svod.DomainObjects.Utils;
using System;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.Views.UI.EOD;
using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
    public class BaseDictionaryExportPresenter2 : BaseSvodSimplePresenter<IBaseDictionaryExportView2, BaseDictionaryExportModel2>
    {
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.DoExport += View_DoExport;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.DoExport -= View_DoExport;

            base.UnsubscribeFromViewEvents();
        }

        private void View_DoExport(Svod.Views.UI.Abstract.IBaseDoExportView sender, EventArgs args)
        {
            // The cast runs once in the event handler, before the command starts, so an outcome
            // identifier of another type throws InvalidCastException here and no export begins;
            // the captured identifier later supplies DirectotyToSave for the success message.
            var identifier = (BaseDictionaryExportIdentifier2) SimpleModel.OutcomeIdentifier;

            BeginBackgroundCommand("Экспорт форм...", BghInViewContextBuilder.FromBackgroundCommand(
                    (IBackgroundHandler bgHandler, out Object result, Object[] arguments) =>
                    {
                        // The out parameter must be assigned before the lambda returns, and this
                        // export produces no result object.
                        result = null;

                        // Matching is exact and case-sensitive: "DICTIONARY_ORG_1C" uses
                        // ExportOrg1C, the IDs listed below use Export2, and any other ID, for
                        // example "DICTIONARY_RRO_ROS_2017", falls to the default Export.
                        switch (identifier.EntityID)
                        {
                            case "DICTIONARY_ORG_1C":
                                {
                                    // View.CheckedLinks is read when the command body executes,
                                    // not when the event was raised.
                                    SimpleModel.ExportOrg1C(bgHandler, View.CheckedLinks);
                                }
                                break;
                            case "DICTIONARY_UCHR":
                            case "REPORT_GENERATOR":
                            case "DICTIONARY_ATTRIBUTE":
                            case "DICTIONARY_BUDG":
                            case "DICTIONARY_RRO_FED_NPA":
                            case "DICTIONARY_RRO_SUB_NPA":
                            case "DICTIONARY_RRO_MO_NPA":
                            case "DICTIONARY_RRO_NPA_ZATO":
                            case "DICTIONARY_RRO_ROMO":
                            case "DICTIONARY_RRO_ROMO_2015":
                            case "DICTIONARY_RRO_ROMO_2016":
                            case "DICTIONARY_RRO_ROMO_2018":
                            case "DICTIONARY_RRO_ROS":
                            case "DICTIONARY_RRO_ROS_2015":
                            case "DICTIONARY_RRO_ROS_2016":
                            case "DICTIONARY_RRO_ROS_2018":
                            case "DICTIONARY_RRO_ROS_ZATO":
                            case "DICTIONARY_RRO_ROS_ZATO_2020":
                            case "NEWS_LIST_MODEL":
                                {
                                    SimpleModel.Export2(bgHandler, View.CheckedLinks);
                                }
                                break;
                            default:
                                {
                                    SimpleModel.Export(bgHandler, View.CheckedLinks);
                                }
                                break;
                        }
                        return true;

                    })
                    .OnCompleted((s, e) =>
                        {
                            // The temp folder is cleared for any complete state, but only a
                            // Successful state shows the message and closes the view; for any
                            // other state the view stays open.
                            EODUtils.ClearTempFolder();
                            if (e == CompleteState.Successful)
                            {
                                ChooseBox.Show(String.Format("Экспорт успешно завершен. Файлы сохранены в директории {0}", identifier.DirectotyToSave), "Экспорт", ChooseBoxButtons.Ok, ChooseIcons.Information);
                                View.CloseView();
                            }
                        })
                    .OnFailed(
                        (s, e) =>
                        {
                            EODUtils.ClearTempFolder();
                            // A failure also clears the temp folder before the exception and its
                            // message go to the shared routine that saves and displays errors.
                            Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e.Message, e);
                        }).OnProgress(OnProgress));
        }
    }
}
