/*
 * Hosts the dock frame widget inside a control and turns dock area panes into frame items, placing
 * each by its docked location and filling it with the first control pane's widget.
 */
using System;

using Allabex.Core.MonoControls.Dock.Widgets;

namespace Allabex.Core.MonoControls.Dock
{
    public class MonoDockFrameControl : MonoControl
    {
        public MonoDockFrameControl()
        {
            var dockWidget = new DockFrame();
            dockWidget.CompactGuiLevel = 5;
            m_dockFrameWidget = dockWidget;

            // Must create layout: Default for DockFrame.
            m_dockFrameWidget.CreateLayout("Default");
            m_dockFrameWidget.CurrentLayout = "Default";

            Add(m_dockFrameWidget);
        }

        public DockItem AddItem(MonoDockAreaPane pane)
        {
            var item = m_dockFrameWidget.AddItem(pane.Key);

            
            var loc = pane.DockedLocation;
            if (loc == DockedLocation.Floating)
            {
                item.DefaultStatus = DockItemStatus.Floating;
            }
            else
            {
                // Non-floating panes are placed relative to the pane keyed "MDI": DockedLeft
                // yields "MDI/Left". The "MDI" pane itself gets no relative location.
                if (pane.Key != "MDI")
                    item.DefaultLocation = "MDI/" + pane.DockedLocation.ToString().Replace("Docked", string.Empty);

                item.DefaultStatus = DockItemStatus.Dockable;
            }

            item.Visible = true;
            item.Behavior = DockItemBehavior.NoGrip;

            pane.DockItem = item;

            // Add widget inside.
            foreach (MonoDockablePaneBase p in pane.Panes)
            {
                var controlPane = p as MonoDockableControlPane;
                if (controlPane != null && controlPane.Control != null)
                {
                    item.Content = controlPane.Control.Bin;
                    break;
                }
            }

            return item;
        }

        private readonly DockFrame m_dockFrameWidget;
    }
}
