/*
 * Implements IDocumentOutcomeInfo as a serializable adapter over an ISimplePresenter. Subclasses
 * supply the document-specific members: checked documents and links, active link, entity ids and
 * object code. The base forwards the remaining outcome-info members to the presenter's
 * SimpleModel, View and ViewContext. The constructor captures the data source, the outcome
 * identifier and the presenter's assembly-qualified type name. The presenter field itself is not
 * serialized, so after deserialization SimpleItemPresenter re-resolves a presenter from those
 * saved values the first time it is read. Every forwarding getter goes through that property, so
 * the getters behave the same whether the object was built in-process or deserialized.
 */
using System;
using System.Collections.Generic;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Identifiers;
using Allabex.Core.Monads;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views.Objects;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Options;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Options;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Allabex.Svod.Views.UI.Report.TaskList;

namespace Allabex.Svod.DomainPresenters.Presenters.BPMSContext
{
    [System.Serializable]
    public abstract class BpmsDocumentInfo : IDocumentOutcomeInfo, System.ICloneable
    {
        /// <summary>
        /// Excluded from serialization, so it is null after deserialization until
        /// SimpleItemPresenter rebuilds it.
        /// </summary>
        [System.NonSerialized]
        private ISimplePresenter m_simpleItemPresenter;
        /// <summary>
        /// Set once in the constructor and serialized with the object. It serves both as the
        /// DataSource reported to callers and as the source passed when the presenter is
        /// re-resolved.
        /// </summary>
        private readonly DataSource m_datasource;

        public abstract string ObjectCode { get; set; }

        public abstract string CloseCodeUnique { get; }

        public abstract DocumentLink ActiveLink { get; set; }

        public abstract List<DocumentLink> GetCheckedDocuments();

        public abstract List<string> GetCheckedLinks(string commandName, bool includeChanged, string fieldAlias, string fieldKey, Allabex.Meta.DomainObjects.ControlSchema2 control);

        public abstract List<string[]> GetCheckedValues(List<string> links, string closeCode);

        public abstract int GetEntityId();

        public abstract int GetEntityObjectId();

        protected ISimplePresenter SimpleItemPresenter
        {
            get
            {
                // The constructor always sets the field, so this branch is taken only after
                // deserialization. It rebuilds the presenter from the saved type name, data source
                // and outcome identifier.
                if (m_simpleItemPresenter == null)
                {
                    m_simpleItemPresenter = (ISimplePresenter)DomainProvider.ResolvePresenter(System.Type.GetType(PresenterType), m_datasource, OutcomeIdentifier);
                }

                // On the web client, the view's OutcomeInfo is reassigned to the model on every
                // read, not only after re-resolving. The cast throws if the model does not
                // implement IOutcomeInfo.
                if (SvodApplication.IsWebClient)
                {
                    m_simpleItemPresenter.View.OutcomeInfo = (Core.DomainModels.IOutcomeInfo)m_simpleItemPresenter.SimpleModel;
                }

                return m_simpleItemPresenter;
            }
        }

        /// <summary>
        /// Requires a non-null presenter with a SimpleModel, since both are dereferenced here to
        /// capture everything needed for later re-resolution.
        /// </summary>
        protected BpmsDocumentInfo(ISimplePresenter simpleItemPresenter)
        {
            m_simpleItemPresenter = simpleItemPresenter;
            m_datasource = simpleItemPresenter.DataSource;
            OutcomeIdentifier = simpleItemPresenter.SimpleModel.OutcomeIdentifier;
            // The assembly-qualified name lets System.Type.GetType find the presenter type across
            // assemblies when SimpleItemPresenter re-resolves it.
            PresenterType = ((object)simpleItemPresenter).GetType().AssemblyQualifiedName;
        }

        public string CloseCode { get; set; }

        #region Implementation of ICloneable

        public object Clone()
        {
            throw new NotImplementedException("Нет необходимости");
        }
        #endregion

        #region Implementation of IOutcomeInfo

        public DataSource DataSource
        {
            get { return m_datasource; }
        }

        public ConnectionSettings ConnectionSettings
        {
            get
            {
                // Reads the data source's connection through the Monads Return helper, passing the
                // application's current connection settings as the alternative value.
                return DataSource.Return(ds => ds.Connection, ApplicationContext.Current.ConnectionSettings);
            }
        }

        public DataSourceTypes DataSourceType
        {
            // Derived from ConnectionSettings, so it follows the same data-source or application
            // source of settings.
            get { return ConnectionSettings.DataSourceType; }
        }

        /// <summary>
        /// Returns the ViewContext property, which itself comes from the presenter.
        /// </summary>
        public ViewContext GetViewContext()
        {
            return ViewContext;
        }

        public string PresenterType { get; private set; }

        public EntityIdentifier EntityID
        {
            // This getter and the forwarding getters below go through SimpleItemPresenter, so
            // reading any of them may re-resolve a deserialized presenter.
            get { return SimpleItemPresenter.SimpleModel.EntityID; }
        }

        /// <summary>
        /// Initialised in the constructor from the model. The re-resolution in SimpleItemPresenter
        /// reads it, and BpmsDocumentEditInfo casts it to a ReportIdentifier.
        /// </summary>
        public IOutcomeIdentifier OutcomeIdentifier { get; set; }

        public IOutcome Outcome
        {
            get { return SimpleItemPresenter.SimpleModel.Outcome; }
            set { throw new NotImplementedException("Нет необходимости"); }
        }

        public ObjectAttributeDictionary Attributes
        {
            get { return SimpleItemPresenter.SimpleModel.Attributes; }
        }

        public BackgroundHandlerContext Context
        {
            get { return SimpleItemPresenter.SimpleModel.Context; }
            set { throw new NotImplementedException("Нет необходимости"); }
        }

        public CommandArguments LoadCommandArguments
        {
            get { return SimpleItemPresenter.SimpleModel.LoadCommandArguments; }
            set { throw new NotImplementedException("Нет необходимости"); }
        }

        public LoadOutcomeMode LoadOutcomeMode
        {
            get { return SimpleItemPresenter.SimpleModel.LoadOutcomeMode; }
            set { throw new NotImplementedException("Нет необходимости"); }
        }

        public Core.Views.UI.Abstract.IView View
        {
            get { return SimpleItemPresenter.View; }
            set { throw new NotImplementedException("Нет необходимости"); }
        }

        public Core.Views.Abstract.ViewContext.ViewContext ViewContext
        {
            get { return SimpleItemPresenter.ViewContext; }
            set { throw new NotImplementedException("Нет необходимости"); }
        }

        #endregion
    }
}
