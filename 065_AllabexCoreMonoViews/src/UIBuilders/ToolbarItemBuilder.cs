/*
 * Turns a navigation leaf into a toolbar tool: the leaf's NodeStyle picks a button or, for a menu
 * item that has children, a popup menu tool, keyed by the leaf's Code. The leaf's Name becomes
 * both caption and tooltip, and its Image name is loaded through ResourceProvider when present.
 * The leaf itself is kept in Tag so later handlers can get back to the source item.
 */
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.ResourceProvider;
using System;
using System.Diagnostics;
namespace Allabex.Core.MonoViews.UIBuilders
{
    public class ToolbarItemBuilder
    {
        /// <summary>
        /// Создание тула из ILeaf
        /// </summary>
        /// <param name="toolItem"></param>
        /// <returns></returns>
        public ToolBase BuildTool(ILeaf toolItem)
        {
            Debug.Assert(toolItem != null, "Не инициализирован элемент панели инструментов");
            if (toolItem == null)
            {
                throw new ArgumentNullException(string.Format("{0}", toolItem), "Не инициализирован элемент панели инструментов");
            }
            ToolBase tool = null;
            // Only the three toolbar styles produce a tool; any other style returns null before
            // any property is set, so callers must check the result for null.
            switch (toolItem.NodeStyle)
            {
                case UINodeStyle.ToolbarItem:
                case UINodeStyle.Toolbar:
                    tool = new ButtonTool(toolItem.Code);
                    break;
                case UINodeStyle.ToolbarMenuItem:
                    if (toolItem.Items.Count == 0)
                    {
                        tool = new ButtonTool(toolItem.Code);
                    }
                    else
                    {
                        var popupTool = new PopupMenuTool(toolItem.Code);
                        tool = popupTool;
                    }
                    break;
                default:
                    return null;
            }
            tool.SharedProps.ToolTipText = toolItem.Name;
            tool.SharedProps.Caption = toolItem.Name;
            if (!string.IsNullOrEmpty(toolItem.Image))
            {
                tool.Image = ResourceProvider.ResourceProvider.LoadImage(toolItem.Image);
            }
            tool.Tag = toolItem;
            return tool;
        }
    }
}
