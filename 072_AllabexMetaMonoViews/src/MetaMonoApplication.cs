/*
 * Login-based application class that, after the base main form setup, initializes the download
 * manager with the common status bar and registers document and report bookmark sources on the
 * desktop.
 */
using Allabex.Core.Configuration;
using Allabex.Core.MonoViews;
using Allabex.Meta.DomainControllers;
using Allabex.Core.Views.UI.MainForm;
using System.Configuration;
using Allabex.Core.DomainControllers.UI.Bookmarks;

namespace Allabex.Meta.MonoViews
{
    public class MetaMonoApplication<TCustomSettings, TConfigurationSection> : MonoApplicationWithLogin<TCustomSettings, TConfigurationSection>
        where TCustomSettings : CustomSettings<TCustomSettings, TConfigurationSection>, new()
        where TConfigurationSection : ConfigurationSection, new()
    {
        public MetaMonoApplication() { }

        public override void InitMainForm(IMainForm mainForm)
        {
            base.InitMainForm(mainForm);

            DownloadManager.Initialize(CommonUI.StatusBarManager);
            
            // Two desktop bookmark sources are added: documents first, then reports.
            BookmarkItemSources.RegisterDesktopSource(new DocumentBookmarkSource());
            BookmarkItemSources.RegisterDesktopSource(new ReportBookmarkSource());
        }
    }
}
