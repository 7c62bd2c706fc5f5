/*
 * Turns a menu leaf into a toolbar tool, picking a popup menu or a button from the leaf's node
 * style and copying its code, name and optional image onto it.
 */
using System.Drawing;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.ResourceProvider;

namespace Allabex.Core.MonoViews.UIBuilders
{
	public class MenuItemBuilder
	{

		public MenuItemBuilder()
		{
		}

		/// <summary>
		/// Returns null for label-tool leaves and for any style not matched, so callers must check
		/// the result.
		/// </summary>
		public static ToolBase CreateTool(ILeaf menuItem)
		{
			ToolBase ret = null;
			Image img;
			switch (menuItem.NodeStyle)
			{
				case (UINodeStyle.PopupMenu):
					var popMenuTool = new PopupMenuTool(menuItem.Code);
					// The popup tool's Tag holds only the code string, while a button's Tag holds
					// the whole leaf.
					popMenuTool.Tag = menuItem.Code;
					popMenuTool.SharedProps.Caption = menuItem.Name;
					popMenuTool.SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
					// The image is loaded only when an image name is set; otherwise the Image
					// stays unset.
					if (!string.IsNullOrEmpty(menuItem.Image))
					{
						img = ResourceProvider.ResourceProvider.LoadImage(menuItem.Image);
						popMenuTool.Image = img;
					}

					ret = popMenuTool;
					break;
				case (UINodeStyle.Button):
					var btnTool = new ButtonTool(menuItem.Code);
					btnTool.Tag = menuItem;
					btnTool.SharedProps.Caption = menuItem.Name;
					btnTool.SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
					if (!string.IsNullOrEmpty(menuItem.Image))
					{
						img = ResourceProvider.ResourceProvider.LoadImage(menuItem.Image);
						btnTool.Image = img;

					}

					ret = btnTool;
					break;
				case (UINodeStyle.LabelTool):
					break;
			}

			return ret;
		}


	}
}
