/*
 * Starts a probe client with an empty configuration file and the add-in registry path from the
 * shared "start" collection fixture. It then checks three things: the Meta start-up extension is
 * among the loaded start-up extensions, a DictionaryComplete task is registered, and the XML edit
 * view contract resolves to its Mono view. The temporary configuration file is deleted whether or
 * not the assertions pass.
 */
using System.IO;
using System.Linq;
using Allabex.Core.AddinManager;
using Allabex.Core.Configuration;
using Allabex.Core.DomainControllers;
using Allabex.Core.Tasks;
using Allabex.Core.MonoControls;
using Allabex.Core.Views;
using Allabex.Meta.MonoViews;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 072's add-in: the client's start finds its start-up module and runs it, which registers the Meta views and tasks.
    [Collection("start")]
    public class MetaStartupTests
    {
        private readonly AddinRegistryFixture m_registry;

        public MetaStartupTests(AddinRegistryFixture registry)
        {
            m_registry = registry;
        }

        [Fact]
        public void TheStartRunsTheMetaModuleWhichRegistersItsViewsAndTasks()
        {
            var config = Path.GetTempFileName();
            try
            {
                // The file gets a bare configuration root before Init, so the config path points
                // at well-formed XML that holds no settings.
                File.WriteAllText(config, "<configuration></configuration>");
                var application = SmartApplication.Create<ProbeApplication>();
                application.ConfigPath = config;
                application.RegistryPath = m_registry.Path;

                Assert.True(application.Init());

                // The extension must come from the named add-in, not merely be of the right type.
                Assert.Contains(PlatformAddinManager.StartupExtensions, e => e is MetaMonoStartupExtension && e.AddinId == "Allabex.Meta.Mono.Addin");
                Assert.True(TaskProvider.Tasks.ContainsKey("DictionaryComplete"));
                Application.Init();
                Assert.IsType<XMLEditView>(ViewProvider.ResolveView<IXMLEditView>());
            }
            finally
            {
                File.Delete(config);
            }
        }
    }
}
