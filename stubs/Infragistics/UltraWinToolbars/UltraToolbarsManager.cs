// Stands in for Infragistics.Win.UltraWinToolbars.UltraToolbarsManager (Infragistics WinForms, commercial, not
// available here): the toolbars and menus of a form. Its toolbars are drawn as real ToolStrips/MenuStrips in the
// dock areas that name it (made at the edges of DockWithinContainer when no dock area names it); a click on an
// item makes its tool the ActiveTool and raises ToolClick. A right click on a toolbar raises
// BeforeToolbarListDropdown and, unless cancelled, lists the toolbars to show or hide.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public class UltraToolbarsManager : Component, ISupportInitialize
    {
        private readonly UltraToolbarsCollection m_toolbars;
        private readonly ToolsCollection m_tools;
        private readonly List<UltraToolbarsDockArea> m_dockAreas = new List<UltraToolbarsDockArea>();
        private readonly UltraToolbarSettings m_toolbarSettings = new UltraToolbarSettings();
        private Control m_container;
        private bool m_initializing;

        public UltraToolbarsManager()
        {
            m_toolbars = new UltraToolbarsCollection(this);
            m_tools = new ToolsCollection(this);
        }

        public UltraToolbarsManager(IContainer container)
            : this()
        {
            if (container != null)
                container.Add(this);
        }

        public UltraToolbarsCollection Toolbars { get { return m_toolbars; } }

        /// <summary>The tools of the manager (the root tools, with their shared settings).</summary>
        public ToolsCollection Tools { get { return m_tools; } }

        public UltraToolbarSettings ToolbarSettings { get { return m_toolbarSettings; } }

        /// <summary>The tool last clicked.</summary>
        public ToolBase ActiveTool { get; private set; }

        public Control DockWithinContainer
        {
            get { return m_container; }
            set
            {
                m_container = value;
                Rebuild();
            }
        }

        public Type DockWithinContainerBaseType { get; set; }

        /// <summary>Whether the toolbars of the manager are shown.</summary>
        public bool Visible
        {
            get { return m_visible; }
            set
            {
                m_visible = value;
                foreach (var area in m_dockAreas)
                    area.Visible = value;
            }
        }

        private bool m_visible = true;

        public ImageList ImageListSmall { get; set; }

        public ImageList ImageListLarge { get; set; }

        /// <summary>
        /// Style, LockToolbars, ShowFullMenusDelay, ShowQuickCustomizeButton, MdiMergeable,
        /// RuntimeCustomizationOptions and the styling flags are only stored, and nothing in this
        /// stub reads them, unlike Infragistics, which uses them for the look and behaviour of its
        /// toolbars.
        /// </summary>
        public ToolbarStyle Style { get; set; }

        public RuntimeCustomizationOptions RuntimeCustomizationOptions { get; set; }

        public bool LockToolbars { get; set; }

        public int ShowFullMenusDelay { get; set; }

        public int DesignerFlags { get; set; }

        public bool ShowQuickCustomizeButton { get; set; }

        public bool ShowShortcutsInToolTips { get; set; }

        public bool MdiMergeable { get; set; }

        public DefaultableBoolean MenuAnimationStyle { get; set; }

        public DefaultableBoolean UseAppStyling { get; set; }

        public bool UseOsThemes { get; set; }

        public event ToolClickEventHandler ToolClick;

        public event BeforeToolbarListDropdownEventHandler BeforeToolbarListDropdown;

        /// <summary>Draws the toolbars anew in their dock areas.</summary>
        public void Rebuild()
        {
            if (m_initializing)
                return;
            if (m_dockAreas.Count == 0 && m_container != null && m_toolbars.Count > 0)
                MakeDockAreas();
            foreach (var tool in m_tools)
            {
                tool.ToolbarsManager = this;
                tool.SharedProps.Untrack();
            }
            foreach (var area in m_dockAreas)
            {
                var old = new List<Control>();
                foreach (Control control in area.Controls)
                    old.Add(control);
                area.Controls.Clear();
                foreach (var control in old)
                    control.Dispose();
            }
            var ordered = m_toolbars.Ordered();
            // Docked controls added later lie nearer the edge, so the last toolbar is added first.
            for (int i = ordered.Count - 1; i >= 0; i--)
            {
                var toolbar = ordered[i];
                toolbar.ToolbarsManager = this;
                foreach (var tool in toolbar.Tools)
                    tool.ToolbarsManager = this;
                var area = FindDockArea(toolbar.DockedPosition);
                if (area == null)
                    continue;
                var strip = toolbar.CreateStrip();
                strip.MouseUp += StripOnMouseUp;
                area.Controls.Add(strip);
                var form = area.FindForm();
                if (toolbar.IsMainMenuBar && form != null && strip is MenuStrip)
                    form.MainMenuStrip = (MenuStrip)strip;
            }
            LayoutDockAreas();
        }

        internal void LayoutDockAreas()
        {
            foreach (var area in m_dockAreas)
                area.FitToStrips();
        }

        internal void OnChanged()
        {
            Rebuild();
        }

        internal void OnToolClick(ToolBase tool)
        {
            ActiveTool = tool;
            var handler = ToolClick;
            if (handler != null)
                handler(this, new ToolClickEventArgs(tool, null));
        }

        /// <summary>The image of an appearance: an Image, or an index or key into ImageListSmall.</summary>
        internal Image ResolveImage(Appearance appearance)
        {
            if (appearance == null || appearance.Image == null)
                return null;
            var image = appearance.Image as Image;
            if (image != null)
                return image;
            if (ImageListSmall == null)
                return null;
            if (appearance.Image is int)
            {
                var index = (int)appearance.Image;
                return index >= 0 && index < ImageListSmall.Images.Count ? ImageListSmall.Images[index] : null;
            }
            var key = appearance.Image as string;
            return key != null && ImageListSmall.Images.ContainsKey(key) ? ImageListSmall.Images[key] : null;
        }

        internal void AddDockArea(UltraToolbarsDockArea area)
        {
            if (!m_dockAreas.Contains(area))
                m_dockAreas.Add(area);
            Rebuild();
        }

        internal void RemoveDockArea(UltraToolbarsDockArea area)
        {
            m_dockAreas.Remove(area);
        }

        private UltraToolbarsDockArea FindDockArea(DockedPosition position)
        {
            // A floating toolbar is drawn in the top dock area in this stub, unlike Infragistics,
            // which shows it in a floating window of its own.
            var wanted = position == DockedPosition.Floating ? DockedPosition.Top : position;
            return m_dockAreas.Find(a => a.DockedPosition == wanted);
        }

        private void MakeDockAreas()
        {
            foreach (DockedPosition position in new[] { DockedPosition.Left, DockedPosition.Right, DockedPosition.Top, DockedPosition.Bottom })
            {
                var area = new UltraToolbarsDockArea { DockedPosition = position, Name = "_Toolbars_Dock_Area_" + position };
                m_dockAreas.Add(area);
                m_container.Controls.Add(area);
            }
        }

        private void StripOnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;
            var menu = new ContextMenuStrip();
            foreach (var toolbar in m_toolbars)
            {
                if (toolbar.IsMainMenuBar)
                    continue;
                var bar = toolbar;
                var item = new ToolStripMenuItem(bar.Text ?? bar.Key) { Checked = bar.Visible, CheckOnClick = true };
                item.Click += (s, a) => bar.Visible = item.Checked;
                menu.Items.Add(item);
            }
            var handler = BeforeToolbarListDropdown;
            var args = new BeforeToolbarListDropdownEventArgs(menu);
            if (handler != null)
                handler(this, args);
            if (args.Cancel || menu.Items.Count == 0)
            {
                menu.Dispose();
                return;
            }
            menu.Show((Control)sender, e.Location);
        }

        public void BeginInit()
        {
            m_initializing = true;
        }

        public void EndInit()
        {
            m_initializing = false;
            Rebuild();
        }
    }
}
