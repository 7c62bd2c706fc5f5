/*
 * Lists the sites and pools the IIS settings already hold and preselects the stored choices. The
 * choices are written back only after OnOk finds a site chosen and a virtual path given.
 */
using System;
using System.Configuration.Install;
using System.Linq;
using System.Windows.Forms;
using Allabex.UpdateService.Installers.Iis;

namespace Allabex.UpdateService.Installers
{
    /// <summary>
    /// Setup dialog: the IIS web site, virtual path and application pool of the update service.
    /// OK stores the choices in the IIS settings.
    /// </summary>
    public class IisForm : Form
    {
        private readonly IisConfig iisConfig;
        private readonly ComboBox websites = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        private readonly TextBox virtualPath = new TextBox { Dock = DockStyle.Top };
        private readonly ComboBox appPools = new ComboBox { Dock = DockStyle.Top };

        public IisForm(IisConfig iisConfig, InstallContext context)
        {
            this.iisConfig = iisConfig;
            Text = "Веб-сайт сервиса обновлений";

            websites.Items.AddRange(iisConfig.Websites.Cast<object>().ToArray());
            // Selects the stored site by SiteID, else the first site; with no sites the selection
            // stays empty, and OnOk then refuses.
            websites.SelectedItem = iisConfig.Websites.FirstOrDefault(site => site.SiteID == iisConfig.SelectedWebsite) ?? iisConfig.Websites.FirstOrDefault();
            virtualPath.Text = iisConfig.VirtualPath;
            // The pool box holds names only and is editable, so a pool name that is not listed can
            // be typed.
            appPools.Items.AddRange(iisConfig.AppPools.Select(pool => (object)pool.Name).ToArray());
            appPools.Text = iisConfig.SelectedAppPool ?? iisConfig.DefaultAppPoolName;
            // Pools can be chosen only from IIS 6.0 on; on older IIS the box is disabled, but OnOk
            // still stores its text.
            appPools.Enabled = iisConfig.IIsVersion >= IIS.v60;

            DialogButtons.Add(this, OnOk, new Label { Text = "Сайт:", Dock = DockStyle.Top }, websites,
                new Label { Text = "Виртуальный каталог:", Dock = DockStyle.Top }, virtualPath,
                new Label { Text = "Пул приложений:", Dock = DockStyle.Top }, appPools);
        }

        private bool OnOk()
        {
            var site = websites.SelectedItem as SiteInfo;
            // Returning false keeps the dialog open so the input can be corrected.
            if (site == null || string.IsNullOrWhiteSpace(virtualPath.Text))
            {
                MessageBox.Show(this, "Укажите сайт и виртуальный каталог.", Text);
                return false;
            }
            iisConfig.SelectedWebsite = site.SiteID;
            iisConfig.VirtualPath = virtualPath.Text.Trim();
            // The pool is stored as typed, so an empty box stores an empty name.
            iisConfig.SelectedAppPool = appPools.Text.Trim();
            return true;
        }
    }
}
