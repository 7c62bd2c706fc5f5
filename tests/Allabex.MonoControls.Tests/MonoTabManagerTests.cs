/*
 * Checks the default inter-tab spacing that each ribbon style resolves to: 5 for Office2007Ribbon
 * and 2 for Office2010Ribbon. The manager gets a transparent remoting proxy as its ITabProvider.
 * That proxy returns the style under test and default values for every other member.
 */
using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Allabex.Core.MonoControls.Mdi;
using Allabex.Core.MonoControls.MonoWinTabs;
using Xunit;

namespace Allabex.MonoControls.Tests
{
	public class MonoTabManagerTests
	{
		// A provider that answers Style and leaves every other member at its default value.
		private class Provider : RealProxy
		{
			private readonly MonoTabStyle style;

			public Provider(MonoTabStyle style) : base(typeof(ITabProvider))
			{
				this.style = style;
			}

			/// <summary>
			/// Value-type results come from Activator.CreateInstance, giving zero, false or an
			/// empty struct; reference types and void get null.
			/// </summary>
			public override IMessage Invoke(IMessage msg)
			{
				var call = (IMethodCallMessage)msg;
				Type type = ((MethodInfo)call.MethodBase).ReturnType;
				object result = call.MethodName == "get_Style" ? this.style
					: type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
				// A ReturnMessage with no out arguments is how a RealProxy hands the result back
				// to the caller.
				return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
			}
		}

		// Ribbon styles keep their own default spacing between tabs.
		[Theory]
		[InlineData(MonoTabStyle.Office2007Ribbon, 5)]
		[InlineData(MonoTabStyle.Office2010Ribbon, 2)]
		public void InterTabSpacing_OfRibbonStyles(MonoTabStyle style, int spacing)
		{
			var manager = new MonoTabManager((ITabProvider)new Provider(style).GetTransparentProxy());

			Assert.Equal(spacing, manager.InterTabSpacingResolved);
		}
	}
}
