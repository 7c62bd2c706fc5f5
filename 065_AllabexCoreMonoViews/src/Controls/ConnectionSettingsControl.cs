/*
 * Edits the connection settings: application server, proxy and the SSL certificate. The
 * constructor loads the stored certificate from SystemSettings.Config, wires the button and
 * checkbox handlers, then applies the enable rules in FixEnabledState. Each checkbox change reruns
 * those rules. The chosen certificate's identifier lives in certificateSerial, exposed through
 * Certificate, while uteCertificate only shows a display name.
 */
using System;
using System.Security.Cryptography.X509Certificates;

using Allabex.Core.MonoControls;
using Allabex.Core.Security;

using Allabex.Core.Configuration;

namespace Allabex.Core.MonoViews.Controls
{
    public partial class ConnectionSettingsControl : MonoUserControl
    {
        /// <summary>
        /// Identifier string handed to crypto.GetCertificate. It is empty when no certificate is
        /// chosen, and it is never shown to the user.
        /// </summary>
        private string certificateSerial;




        internal string Certificate
        {
            get { return certificateSerial; }
            set { certificateSerial = value; }
        }

        public ConnectionSettingsControl()
        {
            InitializeComponent();
            InitCertificateSettings(SystemSettings.Config);

            btnInfo.Click += ubInfo_Click;
            // Relies on InitCertificateSettings having run first, since only it fills
            // uteCertificate at startup.
            btnInfo.Enabled = !string.IsNullOrEmpty(uteCertificate.Text);
            btnClear.Click += ubClear_Click;
            uteProxyPassword.Text = SystemSettings.Config.ProxyPassword;

            // Called directly because the CheckedChanged handlers are attached only afterwards, so
            // the controls would otherwise keep their designer state.
            FixEnabledState();

            UseProxy.CheckedChanged += Control_CheckedChanged;
            UseDefaultProxy.CheckedChanged += Control_CheckedChanged;
            UseAppServer.CheckedChanged += Control_CheckedChanged;
        }

        private void Control_CheckedChanged(object sender, EventArgs e)
        {
            FixEnabledState();
        }

        /// <summary>
        /// Works in two passes. Example: with UseAppServer, UseProxy and UseDefaultProxy all
        /// checked, the proxy panel is enabled but the server, port, login and password fields are
        /// disabled.
        /// </summary>
        private void FixEnabledState()
        {
            uegbProxy.Enabled
                =
                UseProxy.Enabled
                =
                WebserviceTimeout.Enabled
                =
                uteAppServerPort.Enabled
                =
                uteAppServer.Enabled = UseAppServer.Checked;

            // Overwrites the panel value set by the chain above and reads the UseProxy.Enabled it
            // just assigned, so these statements must stay in this order.
            uegbProxy.Enabled = UseProxy.Enabled && UseProxy.Checked;
            uteProxyServer.Enabled
                =
                uteProxyServerPort.Enabled
                =
                uteProxyPassword.Enabled
                =
                ProxyLogin.Enabled = uegbProxy.Enabled && !UseDefaultProxy.Checked;
        }

        /// <summary>
        /// isValid is ignored here: the viewer opens for any certificate that resolves, and nothing
        /// happens when none resolves.
        /// </summary>
        private void ubInfo_Click(object sender, EventArgs e)
        {
            bool isValid;
            X509Certificate2 certificate;
            using (var crypto = CryptoProvider.Resolve(new CryptoSettings()))
            {
                certificate = crypto.GetCertificate(Certificate, out isValid);
            }
            if (certificate != null)
            {
                X509Certificate2UI.DisplayCertificate(certificate);
            }
        }

        private void ubClear_Click(object sender, EventArgs e)
        {
            Certificate = string.Empty;
            uteCertificate.Text = string.Empty;
            btnInfo.Enabled = false;
            labelCertificate.Visible = false;
        }

        /// <summary>
        /// Falls back to the empty state when the config has no certificate or the stored one
        /// cannot be resolved. The warning label shows only for a resolved certificate with isValid
        /// false.
        /// </summary>
        protected void InitCertificateSettings(PlatformConfigSection platformConfigSection)
        {
            uteCertificate.ReadOnly = true;

            if (string.IsNullOrEmpty(platformConfigSection.Certificate))
            {
                Certificate = string.Empty;
                uteCertificate.Text = string.Empty;
                labelCertificate.Visible = false;
            }
            else
            {
                bool isValid;
                X509Certificate2 storedCertificate;
                using (var crypto = CryptoProvider.Resolve(new CryptoSettings()))
                {
                    storedCertificate = crypto.GetCertificate(platformConfigSection.Certificate, out isValid);
                }
                if (storedCertificate != null)
                {
                    Certificate = platformConfigSection.Certificate;
                    uteCertificate.Text = storedCertificate.GetNameInfo(X509NameType.SimpleName, false);
                    labelCertificate.Visible = !isValid;
                }
                else
                {
                    Certificate = string.Empty;
                    uteCertificate.Text = string.Empty;
                    labelCertificate.Visible = false;
                }
            }
        }

        /// <summary>
        /// The displayed name comes from crypto.Settings.SubjectName rather than the returned
        /// certificate, and the warning is hidden without any validity check.
        /// </summary>
        private void buttonOpen_Click(object sender, EventArgs e)
        {
            using (var crypto = CryptoProvider.Resolve(new CryptoSettings()))
            {
                Certificate certificate = crypto.SelectCertificate();
                if (certificate != null)
                {
                    Certificate = certificate.Serial;
                    uteCertificate.Text = crypto.Settings.SubjectName;
                    btnInfo.Enabled = true;
                    labelCertificate.Visible = false;
                }
            }
        }
    }
}
