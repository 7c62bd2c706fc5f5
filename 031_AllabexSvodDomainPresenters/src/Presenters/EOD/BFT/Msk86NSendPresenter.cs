/*
 * Signs the model's file and passes it to the 86N export when the view raises its background
 * operation. The handler is attached in SubscribeToViewEvents and removed in
 * UnsubscribeFromViewEvents. The handler builds a signing context from the outcome's saved forms
 * and creates a crypto service from the model settings. Only when that service has a certificate
 * does it sign SimpleModel.FileName and hand the first saved form, the file name and the signed
 * file's path to MskTasks.Export86NMSK2.
 */
using System;
using System.Linq;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.DomainModels.EOD.BFT;
using Allabex.Svod.Views.UI.BFT;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.Utils.Structures.EDS;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Core.Security;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD.BFT
{
    /// <summary>
    /// представление для 86Н
    /// </summary>
    [KnownModelType(typeof(Msk86NSendModel))]
    [KnownViewType(typeof(IMsk86NSendView))]
    public class Msk86NSendPresenter : BaseSvodSimplePresenter<IMsk86NSendView, Msk86NSendModel>
    {
        #region Обработчики событий

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            // The handler is added after the base subscriptions and removed before them in
            // UnsubscribeFromViewEvents.
            View.BackgroundOperation+=new Core.Views.Events.ViewEventHandler<IMsk86NSendView,ObjectGroupOperationEventArgs>(View_BackgroundOperation);
        }

        public override void UnsubscribeFromViewEvents()
        {
            // Removing a newly created delegate works because delegates to the same method on the
            // same instance compare equal.
            View.BackgroundOperation -= new Core.Views.Events.ViewEventHandler<IMsk86NSendView, ObjectGroupOperationEventArgs>(View_BackgroundOperation);

            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// фоновый выполнение операций
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="args">аргументы</param>
        void View_BackgroundOperation(IMsk86NSendView sender, ObjectGroupOperationEventArgs args)
        {
            EdsSavedFormSignContext signContext = new EdsSavedFormSignContext();
            // Each saved form of the outcome is wrapped as a SavedFormPrintInfo for the signing
            // context.
            signContext.SavedForms = SimpleModel.OutcomeIdentifier.SavedForms.Select(sf=>new SavedFormPrintInfo(sf)).ToList();
            // The service is disposed when the using block ends, which is after the export call
            // has returned.
            using (BaseCryptoService service = Utils.Utils.CryptoUtils.CreateCryptoService(signContext, SimpleModel.Settings, String.Empty))
            {
                // If the service has no certificate, nothing is signed or exported and no message
                // is shown here.
                if (service.Certificate != null)
                {
                    // The signed output goes to the primary images directory, and its path is
                    // returned for the export.
                    var filePath = service.SignFile(SimpleModel.FileName, Meta.Images.FileLoader.PrimaryImagesDirectoryPath);
                    // The first saved form is indexed here, so the outcome needs at least one
                    // saved form.
                    MskTasks.Export86NMSK2(this,SimpleModel.OutcomeIdentifier.SavedForms[0], SimpleModel.FileName, filePath);
                }
            }
        }

        #endregion
    }
}
