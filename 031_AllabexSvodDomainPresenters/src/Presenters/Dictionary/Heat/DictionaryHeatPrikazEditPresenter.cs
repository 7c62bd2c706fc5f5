/*
 * Edit-form presenter for a single heat prikaz record, built on BaseSvodSimplePresenter rather
 * than the dictionary template. It lets the user pick a protocol and a prikaz group from picker
 * dictionaries and writes the picked fields into the model's Description record. It attaches files
 * and downloads a stored file through background commands, and after a successful save it asks an
 * open DictionaryHeatPrikazPresenter list to reload. The view's AddFile and LoadFile events are
 * wired in SubscribeToViewEvents and removed in UnsubscribeFromViewEvents; the two must stay
 * paired, or repeated subscriptions would attach the handlers more than once.
 */
using System.Collections.Generic;
using System.Linq;

using System.ComponentModel;

using Allabex.Svod.DomainModels.Dictionary.Heat;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.Heat;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Heat;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Collections;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.Views.Events;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Views.Events;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;






namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    public class DictionaryHeatPrikazEditPresenter :
        BaseSvodSimplePresenter<IDictionaryHeatPrikazEditView, DictionaryHeatPrikazEditModel>
    {
        /// <summary>
        /// Base subscriptions are made first, then the two file events.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            this.View.AddFile += OnAddFile;
            this.View.LoadFile += OnLoadFile;
        }

        /// <summary>
        /// Detaches in the reverse order of SubscribeToViewEvents. Removing a method group works
        /// because a delegate made from the same instance method on the same object compares equal.
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            this.View.AddFile -= OnAddFile;
            this.View.LoadFile -= OnLoadFile; 
            
            base.UnsubscribeFromViewEvents();            
        }

        /// <summary>
        /// PROTOCOL and PRIKAZ_GROUP are the relation IDs that OnValuesSelected handles; other
        /// relations get null.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                case "PROTOCOL":                
                    {
                        return new SelectablePresenterKey(typeof(DictionaryHeatProtocolPresenter));
                    }
                case "PRIKAZ_GROUP":
                    {
                        return new SelectablePresenterKey(typeof(DictionaryHeatPrikazGroupPresenter));
                    }
                default:                
                    {
                        return null;
                    }
            }
        }

        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            // обновим приказы
            if (args.SaveResult.ErrorID == 0)
            {
                // Only a zero ErrorID triggers the reload of a DictionaryHeatPrikazPresenter
                // registered under DICTIONARY_HEAT_PRIKAZ. The base OnSaved runs afterwards in
                // either case.
                BaseDictionaryPresenterTemplate<IBaseDictionaryView, BaseDictionaryModel>
                    .TryReloadOpenedPresenter<DictionaryHeatPrikazPresenter,
                    DictionaryHeatPrikazModel, IDictionaryHeatPrikazView>(DataSource, "DICTIONARY_HEAT_PRIKAZ");
            }

            base.OnSaved(sender, args);
        }

        public override void OnValuesSelected(object sender, Allabex.Core.Collections.DictionaryList selectedValues, Allabex.Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                case "PROTOCOL":
                    {                        
                        // Only the first selected row is read. The protocol's NUMBER and DATE are
                        // stored under separate NUMBER_PROTOCOL and DATE_PROTOCOL columns of the
                        // Description record, and EndEdit closes the edit.
                        SimpleModel.Description["LINK_PROTOCOL"] = selectedValues[0]["LINK_PROTOCOL"];
                        SimpleModel.Description["NUMBER_PROTOCOL"] = selectedValues[0]["NUMBER"];
                        SimpleModel.Description["DATE_PROTOCOL"] = selectedValues[0]["DATE"];
                        SimpleModel.Description.EndEdit();
                        break;
                    }

                case "PRIKAZ_GROUP":
                    {
                        // The group's CODE is copied into the GROUP column, and LINK_GROUP keeps
                        // its key.
                        SimpleModel.Description["LINK_GROUP"] = selectedValues[0]["LINK_GROUP"];
                        SimpleModel.Description["GROUP"] = selectedValues[0]["CODE"];
                        SimpleModel.Description.EndEdit();
                        break;
                    }
            }

            // Called for every relation, so the view gets the selection even when no field was
            // copied.
            this.View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }

        public void OnAddFile(IDictionaryHeatPrikazEditView sender, HeatPrikazAddFileEventArgs args)
        {
            // The model's AddFile runs inside a BackgroundCommand under a progress caption. The
            // lambda leaves result null, returns true and does not read the empty argument array.
            // Failures show an error with a fixed caption, and progress goes to OnProgress.
            BeginBackgroundCommand("Добавление файлов...",
                BghInViewContextBuilder.FromBackgroundCommand(
                new BackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                {
                    result = null;
                    SimpleModel.AddFile(bgHandler, args.Pathes);

                    return true;
                }), new object[0])
                .OnFailed((s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при добавлении файла", e3)).OnProgress(OnProgress),
                null);
        }

        public void OnLoadFile(IDictionaryHeatPrikazEditView sender, HeatPrikazLoadFileEventArgs args)
        {
            // fileName is a captured local: the background lambda sets it from the model's
            // LoadFile, and the OnCompleted callback reads it to open the file. The callback
            // therefore depends on running after the command body has finished.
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
                .OnFailed((s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при загрузке файла", e3)).OnProgress(OnProgress),
                null);
        }      
    }
} //namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat
