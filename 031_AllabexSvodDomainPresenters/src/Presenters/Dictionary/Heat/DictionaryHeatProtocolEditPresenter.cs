/*
 * Edit-form presenter for a single heat protocol record, parallel to the prikaz edit presenter but
 * with no selection handling of its own. It attaches files and downloads a stored file through
 * background commands on the model, and opens the downloaded file when the load completes. After a
 * successful save it asks an open DictionaryHeatProtocolPresenter list to reload. The AddFile and
 * LoadFile handlers are attached after the base subscriptions and detached before the base
 * unsubscription.
 */
using System.Collections.Generic;

using Allabex.Svod.DomainModels.Dictionary.Heat;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.Heat;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Heat;
using Allabex.WinCrypto;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Collections;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.Views.Events;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;



using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.Frame;


namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    public class DictionaryHeatProtocolEditPresenter :
        BaseSvodSimplePresenter<IDictionaryHeatProtocolEditView, DictionaryHeatProtocolEditModel>
    {
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            this.View.AddFile += View_AddFile;            
            this.View.LoadFile += View_LoadFile;
        }

        public override void UnsubscribeFromViewEvents()
        {
            this.View.AddFile -= View_AddFile;
            this.View.LoadFile -= View_LoadFile;
            
            base.UnsubscribeFromViewEvents();
        }      

        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            // обновим протоколы
            if (args.SaveResult.ErrorID == 0)
            {
                // Only a zero ErrorID triggers the reload, which is keyed by
                // DICTIONARY_HEAT_PROTOCOL. The base OnSaved runs afterwards whatever the result.
                BaseDictionaryPresenterTemplate<IBaseDictionaryView, BaseDictionaryModel>
                    .TryReloadOpenedPresenter<DictionaryHeatProtocolPresenter,
                    DictionaryHeatProtocolModel, IDictionaryHeatProtocolView>(DataSource, "DICTIONARY_HEAT_PROTOCOL");
            }

            base.OnSaved(sender, args);
        }

        public void View_AddFile(IDictionaryHeatProtocolEditView sender, HeatProtocolAddFileEventArgs args)
        {
            // The model's AddFile runs in the background, with progress forwarded to OnProgress.
            // The completion callback does nothing, and on failure the error is shown with the
            // exception's own message as its caption.
            BeginBackgroundCommand("Добавление файлов...",
                BghInViewContextBuilder.FromBackgroundCommand(
                new BackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] arguments) => 
                {
                    result = null;
                    SimpleModel.AddFile(bgHandler, args.Pathes);

                    return true;
                }), new object[0])
                .OnCompleted((s2, e2) => { })
                .OnFailed((s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3)).OnProgress(OnProgress),
                null);
        }

        public void View_LoadFile(IDictionaryHeatProtocolEditView sender, HeatProtocolLoadFileEventArgs args)
        {
            // fileName starts empty and is filled by the background lambda from the model's
            // LoadFile. OnCompleted reads the captured value to open the file, which relies on
            // completion running after the command body.
            var fileName = "";

            BeginBackgroundCommand("Загрузка файла...",
                BghInViewContextBuilder.FromBackgroundCommand(
                new BackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                {
                    result = null;
                    fileName = SimpleModel.LoadFile(bgHandler, args.DataFile);

                    return true;
                }), new object[0])
                .OnCompleted((s2, e2) => (this.View as IBaseSvodView).OpenUserFile(fileName))
                .OnFailed((s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3)).OnProgress(OnProgress),
                null);
        }
    }
} //namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat
