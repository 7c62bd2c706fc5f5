/*
 * Shows the PortalAddress of a PortalNotifySettings object in a text editor bound to that
 * property. Edits are written back on each property change, and the editor is disabled when the
 * settings are read-only.
 */
using Allabex.Budget.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.Views.ViewStates.TaskScheduler;

namespace Allabex.Budget.MonoViews.UI {

    public partial class PortalNotifySettingsView {

        public PortalNotifySettingsView() {
            InitializeComponent();
            FormUtils.SetPlatformSpecificFont(this);
            // This replaces the Font scaling mode set in InitializeComponent.
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.None;
        }

        public override void Draw(IViewState viewState) {
            TaskSettingsViewState settingsViewState = viewState as TaskSettingsViewState;
            // Any other view state leaves the view unchanged and skips base.Draw.
            if (settingsViewState == null) {
                return;
            }
            // The editor is enabled only when the settings are not read-only.
            utePortalAddress.Enabled = !settingsViewState.ReadOnlySettings;
            PortalNotifySettings settings = (PortalNotifySettings)settingsViewState.Settings;
            // Old bindings are cleared so a repeated Draw does not bind Text a second time.
            utePortalAddress.DataBindings.Clear();
            utePortalAddress.DataBindings.Add("Text", settings, "PortalAddress").DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;
            base.Draw(viewState);
        }
    }
}
