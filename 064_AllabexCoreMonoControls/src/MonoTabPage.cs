/*
 * A tab page is a container control whose TabPage property returns the page itself.
 */
using System;

namespace Allabex.Core.MonoControls
{
	public class MonoTabPage : MonoContainerControl
	{
		public MonoTabPage() : base() { }
		
		[Obsolete("Устарело. MonoTabControl.Tabs[\"key\"] уже является контейнером MonoTabPage")]
		public MonoTabPage TabPage => this;
	}
}
