/*
 * Runs a credits exchange when it is opened. BeginOpen passes the presenter's data source to a
 * CreditsExchangeModel, creating one if none was set, and has the model run the identifier's
 * script. It waits until the server finishes, and Dispose has nothing to release.
 */
using System;
using Allabex.Budget.DomainControllers.Models;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Abstract.ViewContext;

namespace Allabex.Budget.DomainControllers.Presenters
{
    /// <summary>
    /// Exchanges credits with a consumer (<see cref="CreditsExchangeIdentifier"/>) through its model.
    /// </summary>
    [KnownModelType(typeof(CreditsExchangeModel))]
    public class CreditsExportPresenter : IDisposable
    {
        public CreditsExportPresenter(string entityID)
        {
            EntityID = entityID;
        }

        public string EntityID { get; private set; }

        public CreditsExchangeModel Model { get; set; }

        public DataSource DataSource { get; set; }

        public ViewContext ViewContext { get; set; }

        /// <summary>
        /// Carries out the exchange the identifier gives.
        /// </summary>
        public void BeginOpen(ViewContext viewContext, IOutcomeIdentifier identifier)
        {
            ViewContext = viewContext;
            if (Model == null)
                Model = new CreditsExchangeModel();
            // A null DataSource is passed on unchanged, so the model falls back to the
            // application's main data source.
            Model.DataSource = DataSource;
            // The cast throws when the identifier is of another kind, and the model throws
            // NotSupportedException for any mode other than import.
            Model.Execute((CreditsExchangeIdentifier)identifier);
        }

        public void Dispose()
        {
        }
    }
}
