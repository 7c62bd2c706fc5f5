/*
 * Checks the desktop frame layer and the profile store. A test view opened in a main frame must
 * end up nested in a host container inside a visible window. The main form must build its docking
 * areas, MDI client, dock frame and status bar. Profile entries kept by key must read back, and
 * form layouts must be droppable without touching other entries. Dispose removes only profile
 * files added during the test.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Allabex.Budget.Mono2.Addin;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Dock;
using Allabex.Core.MonoControls.Mdi;
using Allabex.Core.MonoControls.MonoGtkStatusBar;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Abstract.Frames;
using Allabex.Core.MonoViews.Abstract.MonoHostContainer;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.Personalization;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    public class MainFrameAndProfilesTests : IDisposable
    {
        // Closing forms saves their layout among the user's profiles; the files the tests add are removed.
        private readonly string[] m_profiles = ListProfiles();

        private static string[] ListProfiles()
        {
            var path = Profile<object>.ProfilePath;
            return Directory.Exists(path) ? Directory.GetFiles(path) : new string[0];
        }

        public void Dispose()
        {
            foreach (var file in ListProfiles().Except(m_profiles))
                File.Delete(file);
        }

        [Fact]
        public void TestViewOpensAsTheMainChildOfAMainFrame()
        {
            // As TestViewApplication.RunMainForm does, with the frame kinds MonoApplication registers.
            Application.Init();
            FrameProvider.RegisterFrameType<ModelessFrame>(FrameType.Modeless);
            var view = new TestView();
            var context = new FrameContext(FrameType.Main) { ViewShowMode = ViewShowMode.Child };
            bool shownNested = false, windowShown = false;
            var tries = 0;
            // Open blocks in the main loop, so the checks and the close run from a timer inside
            // it, every 500 ms.
            GLib.Timeout.Add(500, () =>
            {
                // Waits while the frame or its window is not up yet, for at most 60 ticks (about
                // 30 seconds); after that it checks whatever is there.
                if ((context.Frame == null || !((FormFrame)context.Frame).HostForm.Visible) && ++tries < 60) return true; // the window comes up late on a slow machine
                var frame = (FormFrame)context.Frame;
                windowShown = frame.HostForm.Visible;
                // Nested means the view is visible and its parent is the frame's host container,
                // of the Mono host type.
                shownNested = view.Visible && view.Parent == context.HostContainer && context.HostContainer is MonoHostContainer;
                frame.Close();
                return false;
            });

            // Runs the main loop until the frame closes.
            DesktopViewExtender.Open(view, context);

            Assert.True(windowShown);
            Assert.True(shownNested);
            // After the close, the view is either disposed or at least hidden.
            Assert.True(view.IsDisposed || !view.Visible);
        }

        [Fact]
        public void MainWindowBuildsItsMdiAreaDockManagerToolbarsAndStatusBar()
        {
            Application.Init();
            var form = new MainForm();
            try
            {
                var controls = form.Controls.Cast<MonoControl>().ToList();
                // Among the form's direct controls: exactly four toolbar dock areas, and one of
                // each other part.
                Assert.Equal(4, controls.OfType<ToolbarsDockArea>().Count());
                Assert.Single(controls.OfType<MonoMdiClient>());
                Assert.Single(controls.OfType<MonoDockFrameControl>());
                // The StatusBar property must be the very status bar among the controls, not a
                // second instance.
                Assert.Same(form.StatusBar, controls.OfType<MonoStatusBar>().Single());
                Assert.NotNull(form.DockManager);
                Assert.NotNull(form.MdiClientManager);
            }
            finally
            {
                form.Close();
            }
        }
    

        [Fact]
        public void ProfilesKeepSettingsByKeyAndFormLayoutsCanBeDroppedTogether()
        {
            // A fresh key keeps these entries apart from any real profile.
            var key = Guid.NewGuid().ToString("N");
            new Profile<FormSettings>().Add("FORM_" + key, new FormSettings { Size = new Size(640, 480), WindowState = FormSettings.FormWindowState.Maximized });
            new Profile<object>().Add("GRID_" + key, "saved");

            var form = new Profile<FormSettings>().Get("FORM_" + key);
            Assert.Equal(new Size(640, 480), form.Size);
            Assert.Equal(FormSettings.FormWindowState.Maximized, form.WindowState);

            // Drops form layouts only: the FORM_ entry goes and the GRID_ entry stays, as the two
            // asserts check.
            new Profile<object>().RemoveFormProfiles();

            Assert.False(new Profile<FormSettings>().IsProfiled("FORM_" + key));
            Assert.Equal("saved", new Profile<object>().Get("GRID_" + key));
        }
    }
}
