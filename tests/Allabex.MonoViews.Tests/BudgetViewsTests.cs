using System.Linq;
using Allabex.Budget.DomainObjects;
using Allabex.Budget.MonoViews.UI;
using Allabex.Budget.Views;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.ViewStates.TaskScheduler;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 062's views are found by their view contracts, as 061's start-up registers the assembly, and show
    // the settings of their server task.
    public class BudgetViewsTests
    {
        [Fact]
        public void RegisteredDocumentsMonitorViewEditsTheTaskSettings()
        {
            Application.Init();
            ViewProvider.RegisterViews(typeof(CheckDocILView).Assembly);
            var view = ViewProvider.ResolveView<IDocumentsMonitorTaskView>();
            var settings = new DocumentsMonitorTaskSettings { Documents = "PP,PD", ShowNewDocumentsInModalWindow = true };

            view.Draw(new TaskSettingsViewState { Settings = settings });
            var controls = ((MonoControl)view).Controls.Cast<MonoControl>().SelectMany(Flatten).ToList();
            var documents = controls.OfType<MonoTextEditor>().Single();
            var showMode = controls.OfType<MonoOptionSet>().Single();

            Assert.IsType<DocumentsMonitorTaskView>(view);
            Assert.Equal("PP,PD", documents.Text);
            Assert.Equal(1, showMode.CheckedIndex);
            // The documents are picked through a dictionary button, which only an editable view has.
            Assert.Single(documents.ButtonsRight);
            showMode.CheckedIndex = 0;
            Assert.False(settings.ShowNewDocumentsInModalWindow);
        }

        [Fact]
        public void PortalNotifyViewInitializesItsTextEditorAndEditsTheAddress()
        {
            // The designer code brackets the text editor in ISupportInitialize.BeginInit/EndInit.
            Application.Init();
            var view = new PortalNotifySettingsView();
            var settings = new PortalNotifySettings();

            view.Draw(new TaskSettingsViewState { Settings = settings });
            var address = ((MonoControl)view).Controls.Cast<MonoControl>().SelectMany(Flatten).OfType<MonoTextEditor>().Single();
            address.Text = "http://127.0.0.1/portal";

            Assert.Equal("http://127.0.0.1/portal", settings.PortalAddress);
        }

        private static System.Collections.Generic.IEnumerable<MonoControl> Flatten(MonoControl control)
        {
            return new[] { control }.Concat(control.Controls.Cast<MonoControl>().SelectMany(Flatten));
        }
    }
}
