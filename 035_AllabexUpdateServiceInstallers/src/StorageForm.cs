/*
 * Shows the stored folder and share account, and on OK writes the trimmed folder and the account
 * back into the service settings. OnOk checks nothing, so OK always closes the dialog.
 */
using System.Net;
using System.Windows.Forms;
using Allabex.UpdateService.Installers.Iis;

namespace Allabex.UpdateService.Installers
{
    /// <summary>
    /// Setup dialog: the folder (local or network share) that stores the updates and the account
    /// that reaches a share. OK stores them in the service settings.
    /// </summary>
    public class StorageForm : Form
    {
        private readonly UpdateServiceConfig serviceConfig;
        private readonly TextBox location = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox userName = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox password = new TextBox { Dock = DockStyle.Top, UseSystemPasswordChar = true };

        public StorageForm(UpdateServiceConfig serviceConfig, IisConfig iisConfig)
        {
            this.serviceConfig = serviceConfig;
            Text = "Хранилище обновлений";

            location.Text = serviceConfig.StorageLocation;
            // With no stored credentials, both account boxes stay empty.
            if (serviceConfig.StorageCredentials != null)
            {
                userName.Text = serviceConfig.StorageCredentials.UserName;
                password.Text = serviceConfig.StorageCredentials.Password;
            }

            DialogButtons.Add(this, OnOk, new Label { Text = "Каталог обновлений:", Dock = DockStyle.Top }, location,
                new Label { Text = "Пользователь (сетевой каталог):", Dock = DockStyle.Top }, userName,
                new Label { Text = "Пароль:", Dock = DockStyle.Top }, password);
        }

        private bool OnOk()
        {
            serviceConfig.StorageLocation = location.Text.Trim();
            // A credential is always stored, even for a local folder with empty boxes; only the
            // user name is trimmed, and the password is kept as typed.
            serviceConfig.StorageCredentials = new NetworkCredential(userName.Text.Trim(), password.Text);
            return true;
        }
    }
}
