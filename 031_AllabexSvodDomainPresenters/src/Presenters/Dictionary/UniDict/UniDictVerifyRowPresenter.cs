/*
 * Handles background operations for a unified-dictionary row-verification view, chosen by the
 * operation code. Opening a dictionary calls the open task directly with the first object link as
 * its id. Loading rows detaches the save-button handler, fetches the rows inside a background
 * command, then reattaches the handler and notifies the view on completion. Any other code goes to
 * the base presenter.
 */
using System.Collections.Generic;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.DomainModels.Dictionary.UniDict;
using Allabex.Svod.Views.UI.Dictionary.UniDict;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict
{
    public class UniDictVerifyRowPresenter : BaseDictionaryPresenterTemplate<IUniDictVerifyRowView, UniDictVerifyRowModel>
    {
        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            switch (args.OperationCode)
            {
                case "OPEN_DICT":
                    {

                        // The first object link is read as the dictionary id.
                        var id = args.ObjectLinks[0];
                        UniDictTasks.OpenUniDict(DataSource, id, null);

                        break;
                    }   
                case "LOAD_UNIDICT_ROWS":
                    {
                        // The save handler is taken off while rows load and is added back in the
                        // completion callback.
                        BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.Data);


                        // Failures are passed with their message and exception to the shared svod
                        // error saver.
                        BeginBackgroundCommand("Получение строк справочника...",
                            BghInViewContextBuilder.FromAction(
                                () => SimpleModel.GetUniDictRows(null, args.ObjectLinks[0])
                            )
                            .OnFailed((s2, e2) => Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e2.Message, e2))
                            .OnCompleted((s3, e3) =>
                            {
                                BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.Data);
                                // The view gets the same args so it can react to the finished
                                // operation.
                                View.AfterBackgroundOperation(args);
                            })
                            );

                        break;
                    }
                default :
                    // Unrecognised operation codes are left to the base presenter.
                    base.BackgroundOperation(args);
                    break;
            }
        }
    }
}
