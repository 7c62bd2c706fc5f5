using System;
using System.IO;
using System.Linq;
using System.Threading;
using Allabex.ApplicationUpdate.Mono;
using Allabex.ApplicationUpdate.Mono.Components.AppUpdate;
using Allabex.Core.Configuration;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Threading;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // The desktop client as a user meets it: a main-menu pad opens on a click on its caption, and the
    // updater can report to the screen before the main window (update before start, «Обновить» at sign-in).
    [Collection("start")]
    public class DesktopAuditTests : IDisposable
    {
        private readonly string m_config = Path.GetTempFileName();
        private readonly AddinRegistryFixture m_registry;
        // A closed login window saves its layout among the user's profiles; the files a test adds are removed.
        private readonly string[] m_profiles = ListProfiles();

        private static string[] ListProfiles()
        {
            var path = Allabex.Core.Personalization.Profile<object>.ProfilePath;
            return Directory.Exists(path) ? Directory.GetFiles(path) : new string[0];
        }

        public DesktopAuditTests(AddinRegistryFixture registry)
        {
            m_registry = registry;
        }

        public void Dispose()
        {
            File.Delete(m_config);
            foreach (var file in ListProfiles().Except(m_profiles))
                File.Delete(file);
        }

        private class UpdatingApplication : MonoApplication<SystemSettings, PlatformConfigSection>
        {
            public string ConfigPath;
            public string RegistryPath;
            public SynchronizationContext ContextAtUpdate;

            protected override string ConfigurationFile { get { return ConfigPath; } }

            protected override string AddinRegistryPath { get { return RegistryPath; } }

            protected override void InitUpdate()
            {
                ContextAtUpdate = GtkSynchronizationContext.MainThreadSynchronizationContext;
            }
        }

        private class SignInProbe : ProbeApplication
        {
            public SignInProbe()
            {
                ApplicationContext = new ProbeContext();
            }
        }

        // A pad has no command of its own: after the access rules its whole button drops the list.
        [Fact]
        public void MenuPadWithoutACommandDropsItsListFromTheWholeButton()
        {
            Application.Init();
            var tree = NodeTree<INavigationItem>.Provider.NewTree();
            var pad = tree.AddChild(new NavigatorNode { Code = "MENU_PAD_FILE", Name = "Файл", NodeStyle = UINodeStyle.PopupMenu });
            pad.AddChild(new NavigatorNode { Code = "MENU_FILE_EXIT", Name = "Выход", NodeStyle = UINodeStyle.SimpleButton, PluginName = "Core.ExitApp" });
            var utm = new ToolbarsManager();
            utm.BuildMenu(tree);

            ToolbarUtils.UseAccessMask(utm);

            var popup = (PopupMenuTool)utm.Toolbars["MAINMENU"].Tools.Cast<ToolBase>().Single();
            Assert.Equal(DropDownArrowStyle.Standard, popup.DropDownArrowStyle);
            Assert.True(popup.SharedProps.Enabled);
        }

        [Fact]
        public void UpdaterIsSetUpWithTheScreensContextInPlace()
        {
            File.WriteAllText(m_config, "<configuration />");
            GtkSynchronizationContext.MainThreadSynchronizationContext = null;
            var application = SmartApplication.Create<UpdatingApplication>();
            application.ConfigPath = m_config;
            application.RegistryPath = m_registry.Path;

            Assert.True(application.Init());

            Assert.IsType<GtkSynchronizationContext>(application.ContextAtUpdate);
        }

        // A message longer than the box's default width (the login's «Не указан адрес сервера баз
        // данных.») is shown whole: the box is as wide as its text panel ends, right of the icon.
        [Fact]
        public void LongMessageFitsInItsBox()
        {
            Application.Init();
            SmartApplication.Create<ProbeApplication>();
            var create = typeof(ChooseBoxMono).GetMethod("CreateForm", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);

            using (var form = (ChooseForm)create.Invoke(null, new object[] { "Не указан адрес сервера баз данных, проверьте параметры подключения.", "Ошибка", ChooseIcons.Error, "ОК" }))
            {
                Assert.True(form.Panelmess.Width > 228);
                Assert.Equal(form.Panelmess.Left + form.Panelmess.Width, form.Size.Width);
            }
        }

        // Signing in without opening the update settings keeps the update source the user chose
        // (here «Каталог с файлами»), as it keeps the folder, mode and server.
        [Fact]
        public void SignInKeepsTheChosenUpdateSource()
        {
            Application.Init();
            var previous = Allabex.Core.ApplicationContext.Current;
            var config = CustomSettings<SystemSettings, PlatformConfigSection>.Config;
            try
            {
                Allabex.Core.ApplicationContext.Current = SmartApplication.Create<SignInProbe>().ApplicationContext;
                CustomSettings<SystemSettings, PlatformConfigSection>.Config = new PlatformConfigSection { UserName = "ivanov", Server = "127.0.0.1", DataBase = "budget" };
                var update = new AppUpdate { UpdateSourceType = UpdateSourceType.FileServer, FileServer = new DirectoryInfo(Path.GetTempPath()) };
                var view = new LoginView { AppUpdateObject = update };
                view.Show();
                while (Gtk.Application.EventsPending())
                    Gtk.Application.RunIteration();
                var set = typeof(LoginView).GetMethod("SetAppUpdateConfiguration", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

                Assert.True((bool)set.Invoke(view, null));
                view.Close();

                Assert.Equal(UpdateSourceType.FileServer, update.UpdateSourceType);
                Assert.Equal(new DirectoryInfo(Path.GetTempPath()).FullName, update.FileServer.FullName);
            }
            finally
            {
                CustomSettings<SystemSettings, PlatformConfigSection>.Config = config;
                Allabex.Core.ApplicationContext.Current = previous;
            }
        }
    }
}
