extern alias upload;
extern alias wcf;
using System;
using System.IO;
using Allabex.WCF.Common.Configuration;
using upload::Allabex.WCF.UploadService.Configuration;
using Xunit;
using UpdateServiceSettings = wcf::Allabex.WCF.UpdateService.Configuration.UpdateServiceSettings;

namespace Allabex.UpdateService.Mono.Tests
{
    /// <summary>
    /// The WCF upload (040) and update (039) services' settings as a later start reads them from the configuration
    /// file: a change (the settings form's OK) is saved back (a section read from the file had no configuration to
    /// save to).
    /// </summary>
    public partial class WcfUploadServiceTests
    {
        [Fact]
        public void Settings_ReadFromTheFile_AreSavedBack()
        {
            var upload = Path.Combine(Root, "upload.config");
            var update = Path.Combine(Root, "update.config");
            File.WriteAllText(upload, Config(typeof(UploadServiceSettings), "<UploadServiceSettings UploadsDir=\"/tmp/a\" />"));
            File.WriteAllText(update, Config(typeof(UpdateServiceSettings), "<UpdateServiceSettings><CommonParams UpdatesDir=\"/tmp/a\" /></UpdateServiceSettings>"));
            // a fresh domain, as a new start of the host: the settings are read once per program
            var domain = AppDomain.CreateDomain("settings", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.SetData("files", new[] { upload, update });
                domain.DoCallBack(SaveSettings);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
            Assert.Contains("UploadsDir=\"/tmp/b\"", File.ReadAllText(upload));
            Assert.Contains("UpdatesDir=\"/tmp/b\"", File.ReadAllText(update));
        }

        private static string Config(Type section, string body)
        {
            return "<configuration><configSections><section name=\"" + section.Name + "\" type=\"" + section.AssemblyQualifiedName + "\" /></configSections>" + body + "</configuration>";
        }

        private static void SaveSettings()
        {
            var files = (string[])AppDomain.CurrentDomain.GetData("files");
            UploadServiceSettings.Initialize(ConfigurationSettingsBase.GetExeConfiguration(files[0]));
            UploadServiceSettings.Current.UploadsDir = "/tmp/b";
            UploadServiceSettings.Current.Save();
            UpdateServiceSettings.Initialize(ConfigurationSettingsBase.GetExeConfiguration(files[1]));
            UpdateServiceSettings.Current.CommonParams.UpdatesDir = "/tmp/b";
            UpdateServiceSettings.Current.Save();
        }
    }
}
