using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils.PropertyBag;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Meta.DomainControllers.Models;
using Allabex.Meta.Views;

namespace Allabex.Meta.DomainControllers.Presenters
{
    /// <summary>
    /// Opens the settings of objects (the identifier, <see cref="ObjSettingsIdentifier"/>) on the
    /// data source it is given as parent (none: the main one): loads the settings of the node the
    /// user opens and saves the values the user changed.
    /// </summary>
    public class ObjSettingsPresenter : SimplePresenter<IObjSettingsView, ObjSettingsModel>
    {
        public ObjSettingsPresenter()
        {
            SimplePresenter presenter = this;
            presenter.SimpleModel.Title = "Настройки объектов";
            presenter.SimpleModel.BackgroundCommand = LoadModel;
        }

        private DataSource SourceOf()
        {
            return Parent as DataSource ?? ApplicationContext.Current.MainDataSource;
        }

        private bool LoadModel(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            var model = new ObjSettingsModel(SourceOf(), (ObjSettingsIdentifier)Identifier);
            model.Load();
            result = model;
            return true;
        }

        public override void Opened(object result)
        {
            base.Opened(result);
            var model = (ObjSettingsModel)result;
            var view = ViewProvider.ResolveView<IObjSettingsView>();
            view.OutcomeInfo = model;
            Open(view, model, null);
        }

        public override void SubscribeToViewEvents()
        {
            View.NodeOpen += OnNodeOpen;
            View.PropertiesSave += OnPropertiesSave;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.NodeOpen -= OnNodeOpen;
            View.PropertiesSave -= OnPropertiesSave;
        }

        private void OnNodeOpen(IObjSettingsView sender, NavigatorNodeOpenEventArgs e)
        {
            if (e.Node == null)
                return;
            SimpleModel.LoadProperties(e.Node.Data);
            View.UpdateProperties();
        }

        /// <summary>
        /// Saves the changed values; then the settings of the node given are shown again (no node:
        /// the view closes).
        /// </summary>
        private void OnPropertiesSave(IObjSettingsView sender, NavigatorNodeItemEventArgs e)
        {
            SaveResult result;
            try
            {
                result = (SaveResult)SimpleModel.Save(null);
                if (!result.Fail && e.NavigationNodeItem != null)
                    SimpleModel.LoadProperties(e.NavigationNodeItem.Data);
            }
            catch (Exception error)
            {
                result = new SaveResult(true, error.Message) { Exception = error };
            }
            View.OnOutcomeSaved(e.NavigationNodeItem, result);
        }

        /// <summary>
        /// Saves the links chosen in the dictionary for the setting of the descriptor (those added
        /// to and those taken from the originally checked ones) and sets the value of the setting
        /// to the links it has afterwards.
        /// </summary>
        public void SaveRefer(IOutcomeIdentifier identifier, PropertySpecDescriptor descriptor, List<string> originallyCheckedLinks, List<string> selectedLinks)
        {
            var original = originallyCheckedLinks ?? new List<string>();
            var selected = selectedLinks ?? new List<string>();
            var model = new ObjSettingsModel(SourceOf(), (ObjSettingsIdentifier)identifier);
            var result = model.SaveRefer((ObjProperty)descriptor.Item.Property, descriptor.BagUser,
                selected.Except(original).ToList(), original.Except(selected).ToList());
            descriptor.SetValue(null, result.Message);
        }
    }
}
