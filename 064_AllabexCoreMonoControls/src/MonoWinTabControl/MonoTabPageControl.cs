/*
 * Draws the page area of one tab in a tab control and keeps that page tied to its tab and owning
 * control. InitializeTab binds the page to a tab and its owner, sets a fixed background color and
 * hooks the expose handler. The expose handler then strokes a border that rises around the tab
 * header's horizontal span. Enabled changes go to the tab only after the owner reports it is
 * initialized. Docking is refused and no owning element is reported through the two interfaces.
 */
using Cairo;
using Gdk;
using Gtk;
using Allabex.Core.MonoControls.MonoWinDock;
using Allabex.Core.MonoControls.Layout;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.Utils;
using System;
using System.ComponentModel;
using System.Drawing;

namespace Allabex.Core.MonoControls.MonoWinTabControl
{
    public class MonoTabPageControl : MonoPanel, IMonoDockableControl, IMonoEmbeddedControl
    {
        // Fields
        private MonoTab m_tab;
        /// <summary>
        /// Set either by InitializeTab from the tab or directly by InitializeTabControl; every
        /// tab-related call here checks it or Tab before use.
        /// </summary>
        private MonoTabControlBase m_tabControl;
        private bool m_hasReparentedSharedControls;

        // Methods
        public MonoTabPageControl() { }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // All three checks are needed: the page may receive an enabled change before
            // InitializeTab has run or before the owner finishes initializing, and Tab would be
            // null in the first case.
            if ((m_tabControl != null) && (Tab != null) && m_tabControl.Initialized)
            {
                Tab.InternalSetEnabled(Enabled);
            }
            // The base handler runs after the tab is updated, so handlers further down see the tab
            // already matching the page's Enabled value.
            base.OnEnabledChanged(e);
        }

        protected void OnLocationChanged(EventArgs e) { }

        protected void OnPaintBackground(PaintEventArgs e) { }

        protected override void OnPaint(PaintEventArgs e) { }

        /// <summary>
        /// Must run before the page is first exposed, because the expose handler reads
        /// Tab.HeaderWidget without a null check.
        /// </summary>
        internal void InitializeTab(MonoTab tab)
        {
            Tab = tab;
            m_tabControl = tab.TabControl;
            // Fixed RGB background for every initialized page, set here rather than in the
            // constructor so uninitialized pages keep the inherited color.
            this.BackColor = System.Drawing.Color.FromArgb(234, 242, 251);
            m_eventBox.ExposeEvent += m_mainContainer_ExposeEvent;
        }

        /// <summary>
        /// Traces one closed outline relative to CairoUtil.ZeroPoint. With header x 50, header
        /// width 80 and box width 300, the path runs along the top to x 49, rises 10 pixels,
        /// crosses to x 130 and drops back. It then continues to x 299, goes down to height minus
        /// 2, returns to x 0 and closes.
        /// </summary>
        void m_mainContainer_ExposeEvent(object o, ExposeEventArgs args)
        {
            int xPos = Tab.HeaderWidget.Allocation.X;
            int TabWidth = Tab.HeaderWidget.Allocation.Width;

            using (Context ctx = CairoHelper.Create(args.Event.Window))
            {
                int Width2 = m_eventBox.Allocation.Width;
                int Height2 = m_eventBox.Allocation.Height;
                // Cairo takes color channels from 0 to 1, so each 0–255 component is divided by
                // 255.0.
                ctx.SetSourceRGB(
                    171 / 255.0,
                    193 / 255.0,
                    222 / 255.0);
                // Antialiasing is off and the line is 1 pixel wide, so the outline is drawn as
                // hard single-pixel edges instead of blended ones.
                ctx.Antialias = Antialias.None;
                ctx.LineWidth = 1;
                ctx.NewPath();
                ctx.MoveTo(CairoUtil.ZeroPoint.X, CairoUtil.ZeroPoint.Y);
                ctx.LineTo(CairoUtil.ZeroPoint.X + xPos - 1, CairoUtil.ZeroPoint.Y);
                ctx.LineTo(CairoUtil.ZeroPoint.X + xPos - 1, CairoUtil.ZeroPoint.Y - 10);
                ctx.LineTo(CairoUtil.ZeroPoint.X + xPos + TabWidth, CairoUtil.ZeroPoint.Y - 10);
                ctx.LineTo(CairoUtil.ZeroPoint.X + xPos + TabWidth, CairoUtil.ZeroPoint.Y);
                ctx.LineTo(CairoUtil.ZeroPoint.X + Width2 - 1, CairoUtil.ZeroPoint.Y);
                ctx.LineTo(CairoUtil.ZeroPoint.X + Width2 - 1, CairoUtil.ZeroPoint.Y + Height2 - 2);
                ctx.LineTo(CairoUtil.ZeroPoint.X, CairoUtil.ZeroPoint.Y + Height2 - 2);
                ctx.LineTo(CairoUtil.ZeroPoint.X, CairoUtil.ZeroPoint.Y);
                ctx.ClosePath();
                ctx.Stroke();
            }
        }

        internal void InitializeTabControl(MonoTabControlBase tabcontrol)
        {
            m_tabControl = tabcontrol;
        }

        internal void OnPropertiesChanged() { }

        internal void SetRegion(System.Drawing.Region region) { }

        // Properties
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Localizable(false)]
        public override MonoAutoSizeMode AutoSizeMode
        {
            // The mode is fixed; the setter below discards any assigned value, so designers and
            // callers cannot change it.
            get { return MonoAutoSizeMode.GrowOnly; }
            set { }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MonoTab Tab
        {
            get => m_tab;
            private set => m_tab = value;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MonoTabControlBase TabControl { get { return m_tabControl; } }

        internal bool HasReparentedSharedControls
        {
            get => m_hasReparentedSharedControls;
            set => m_hasReparentedSharedControls = value;
        }

        /// <summary>
        /// Pages never report themselves as dockable, whatever their state.
        /// </summary>
        bool IMonoDockableControl.AllowDocking { get { return false; } }

        MonoUIElement IMonoEmbeddedControl.OwningElement { get { return null; } }
    }
}
