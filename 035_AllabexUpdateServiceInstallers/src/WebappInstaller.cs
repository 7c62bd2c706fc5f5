/*
 * Sets up the web application as an installer component. Install shows three dialogs in a fixed
 * order (IIS site, path and pool, then storage, then authentication), and a cancel in any of them
 * ends setup with an InstallException. The IIS settings come first because the storage dialog
 * takes them. Both later dialogs edit the UpdateServiceConfig opened from updateservice.config in
 * the target folder. The chosen site, virtual path and pool go into the state dictionary so that
 * Rollback and Uninstall can remove them through DeleteAppAndPool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Allabex.UpdateService.Installers.Iis;

namespace Allabex.UpdateService.Installers
{
    [RunInstaller(true)]
    public class WebappInstaller : Installer
    {
        public WebappInstaller() { }

        public override void Install(IDictionary stateSaver)
        {
            try
            {
                string productName = GetProductName();
                string targetDir = GetTargetDir();
                // Dialogs are owned by the top-level window whose title equals the product name,
                // which keeps them in front of the setup window.
                IWin32Window dialogOwner = FindParentWindow(productName);
                IisConfig iisConfig = SetupWebapp(stateSaver, dialogOwner, targetDir);
                string serviceConfigFileName = Path.Combine(targetDir, "updateservice.config");
                UpdateServiceConfig serviceConfig = UpdateServiceConfig.Open(serviceConfigFileName);
                SetupStorage(stateSaver, dialogOwner, targetDir, serviceConfig, iisConfig);
                AuthConfig authConfig = SetupAuth(stateSaver, dialogOwner, targetDir, serviceConfig);
                if (authConfig.OpenHomePage)
                    OpenHomePage(iisConfig);
            }
            finally
            {
                // This runs even when a dialog is cancelled or a step throws. The exception still
                // leaves Install afterwards, so the installer framework sees the failure.
                base.Install(stateSaver);
            }
        }

        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);
        }

        public override void Rollback(IDictionary savedState)
        {
            // This call runs before the base call and outside its try. If the user declines to
            // continue inside DeleteAppAndPool, the resulting InstallException leaves Rollback
            // without reaching base.Rollback. Errors from the base call are only shown and then
            // swallowed.
            DeleteAppAndPool(savedState);
            try
            {
                base.Rollback(savedState);
            }
            catch (Exception error)
            {
                ShowError(error);
            }
        }

        public override void Uninstall(IDictionary savedState)
        {
            // The order is the same as in Rollback: the application and pool are removed first,
            // then the base uninstall runs, and its errors are shown but not rethrown.
            DeleteAppAndPool(savedState);
            try
            {
                base.Uninstall(savedState);
            }
            catch (Exception error)
            {
                ShowError(error);
            }
        }

        private string GetProductName()
        {
            return Context.Parameters["ProductName"];
        }

        private string GetTargetDir()
        {
            // Trailing separators are cut, so C:\Program Files\App\ becomes C:\Program Files\App
            // and combines cleanly with file names.
            return Context.Parameters["targetDir"].TrimEnd('\\', '/');
        }

        private IisConfig SetupWebapp(IDictionary stateSaver, IWin32Window dialogOwner, string targetDir)
        {
            if (!IIS.Current.Installed)
            {
                string message = "Microsoft Internet Information Server (IIS) не установлен. Установите данный компонент операционной системы с поддержкой ASP.NET";
                throw new InstallException(message);
            }

            IisConfig iisConfig = IisConfig.Open(targetDir);
            using (IisForm isContentForm = new IisForm(iisConfig, Context))
            {
                DialogResult dr = isContentForm.ShowDialog(dialogOwner);
                // The selections are saved before the cancel check, so a cancelled dialog still
                // leaves them for Rollback. DeleteAppAndPool then removes only what IIS reports as
                // present.
                if (stateSaver != null)
                {
                    stateSaver.Add("SiteID", iisConfig.SelectedWebsite);
                    stateSaver.Add("VirtualPath", iisConfig.VirtualPath);
                    stateSaver.Add("AppPoolName", iisConfig.SelectedAppPool);
                }
                if (dr == DialogResult.Cancel)
                    throw new InstallException("Setup cancelled.");
            }
            return iisConfig;
        }

        private void SetupStorage(IDictionary stateSaver, IWin32Window dialogOwner, string targetDir, UpdateServiceConfig serviceConfig, IisConfig iisConfig)
        {
            using (StorageForm storageForm = new StorageForm(serviceConfig, iisConfig))
            {
                DialogResult dr = storageForm.ShowDialog(dialogOwner);
                if (dr == DialogResult.Cancel)
                    throw new InstallException("Setup cancelled.");

                // The config file is written only after OK. A cancel throws first and leaves the
                // file untouched by this step.
                serviceConfig.Save();
            }
        }

        private AuthConfig SetupAuth(IDictionary stateSaver, IWin32Window dialogOwner, string targetDir, UpdateServiceConfig serviceConfig)
        {
            AuthConfig authConfig = new AuthConfig();
            using (AuthForm authForm = new AuthForm(serviceConfig, authConfig))
            {
                DialogResult dr = authForm.ShowDialog(dialogOwner);
                if (dr == DialogResult.Cancel)
                    throw new InstallException("Setup cancelled.");

                stateSaver.Add("OpenHomePage", authConfig.OpenHomePage);

                serviceConfig.Save();
            }
            return authConfig;
        }

        private IWin32Window FindParentWindow(string title)
        {
            IntPtr hwnd = WindowHandle.FindWindow(null, title);
            return new WindowHandle(hwnd);
        }

        private void Log(string text)
        {
            Context.LogMessage(text);
        }

        private void DeleteAppAndPool(IDictionary savedState)
        {
            if (savedState != null)
            {
                try
                {
                    string siteID = (string)savedState["SiteID"];
                    string virtualPath = (string)savedState["VirtualPath"];
                    string appPoolName = (string)savedState["AppPoolName"];

                    // An application is removed only when both site and path are non-blank and IIS
                    // reports that the application exists.
                    if (!string.IsNullOrWhiteSpace(siteID)
                        && !string.IsNullOrWhiteSpace(virtualPath))
                    {
                        if (IIS.Current.AppExists(siteID, virtualPath))
                            IIS.Current.DeleteApp(siteID, virtualPath);
                    }

                    if (!string.IsNullOrWhiteSpace(appPoolName))
                    {
                        // Pools are handled only from IIS 6.0 on. A pool is deleted only once no
                        // application is left in it, and the application was already removed
                        // above, so it no longer counts. Pools shared with other applications
                        // stay.
                        if ((IIS.Current.Version >= IIS.v60)
                            && (IIS.Current.AppPoolExists(appPoolName)))
                        {
                            string[] apps = IIS.Current.EnumAppsInPool(appPoolName);
                            if (apps.Length == 0)
                                IIS.Current.DeleteAppPool(appPoolName);
                        }
                    }
                }
                catch (Exception error)
                {
                    LogAndShowError(error);
                }
            }
        }

        private void OpenHomePage(IisConfig iisConfig)
        {
            try
            {
                UriBuilder serviceUri = new UriBuilder();
                serviceUri.Scheme = iisConfig.HttpScheme;
                serviceUri.Port = iisConfig.HttpPort;
                serviceUri.Path = iisConfig.VirtualPath.TrimEnd('/', '\\') + "/updateservice.svc";
                Process.Start(serviceUri.ToString());
                serviceUri.Path = iisConfig.VirtualPath.TrimEnd('/', '\\') + "/updateservice.ashx";
                Process.Start(serviceUri.ToString());
            }
            catch (Exception error)
            {
                LogAndShowError(new InvalidOperationException("Ошибка открытия домашней страницы сервиса.", error));
            }
        }

        /// <summary>
        /// Logs the full exception and asks whether to continue. Yes returns so the caller carries
        /// on; No throws InstallException, which cancels setup when raised during Install.
        /// </summary>
        private void LogAndShowError(Exception error)
        {
            Log(error.ToString());
            string message = "Возникло исключение:" + Environment.NewLine +
                             error.ToString().TrimEnd('\r', '\n') + Environment.NewLine + Environment.NewLine +
                             "Продолжить?";
            DialogResult dr = MessageBox.Show(message, "Сервис обновлений",
                MessageBoxButtons.YesNo, MessageBoxIcon.Error);
            if (dr == DialogResult.No)
                throw new InstallException("Setup cancelled.");
        }

        /// <summary>
        /// Logs and shows the exception with an OK button only and never throws, so rollback and
        /// uninstall can go on past it.
        /// </summary>
        private void ShowError(Exception error)
        {
            Log(error.ToString());
            string message = "Возникло исключение:" + Environment.NewLine + error.ToString();
            MessageBox.Show(message, "Сервис обновлений", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
