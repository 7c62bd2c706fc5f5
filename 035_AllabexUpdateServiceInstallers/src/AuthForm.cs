/*
 * Fills the fields from the current service and setup settings and lets DialogButtons lay them
 * out. Values are written back only from OnOk, so Cancel leaves both settings objects as they
 * were.
 */
using System.Net;
using System.Windows.Forms;

namespace Allabex.UpdateService.Installers
{
    /// <summary>
    /// Setup dialog: Basic authorization of the service and its account, and whether to open the
    /// service's home page when setup ends. OK stores them.
    /// </summary>
    public class AuthForm : Form
    {
        private readonly UpdateServiceConfig serviceConfig;
        private readonly AuthConfig authConfig;
        private readonly CheckBox basic = new CheckBox { Text = "Basic-авторизация", Dock = DockStyle.Top };
        private readonly TextBox userName = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox password = new TextBox { Dock = DockStyle.Top, UseSystemPasswordChar = true };
        private readonly CheckBox openHomePage = new CheckBox { Text = "Открыть страницу сервиса", Dock = DockStyle.Top };

        public AuthForm(UpdateServiceConfig serviceConfig, AuthConfig authConfig)
        {
            this.serviceConfig = serviceConfig;
            this.authConfig = authConfig;
            Text = "Авторизация";

            basic.Checked = serviceConfig.AuthorizationBasic;
            // With no stored credentials, the user and password boxes stay empty.
            if (serviceConfig.AuthorizationCredentials != null)
            {
                userName.Text = serviceConfig.AuthorizationCredentials.UserName;
                password.Text = serviceConfig.AuthorizationCredentials.Password;
            }
            openHomePage.Checked = authConfig.OpenHomePage;

            DialogButtons.Add(this, OnOk, basic, new Label { Text = "Пользователь:", Dock = DockStyle.Top }, userName,
                new Label { Text = "Пароль:", Dock = DockStyle.Top }, password, openHomePage);
        }

        private bool OnOk()
        {
            serviceConfig.AuthorizationBasic = basic.Checked;
            // Credentials are always replaced, even when Basic is off or the boxes are empty; the
            // name is trimmed but the password is kept exactly as typed.
            serviceConfig.AuthorizationCredentials = new NetworkCredential(userName.Text.Trim(), password.Text);
            authConfig.OpenHomePage = openHomePage.Checked;
            // Returns true, so OK always closes the dialog; nothing is checked here.
            return true;
        }
    }
}
