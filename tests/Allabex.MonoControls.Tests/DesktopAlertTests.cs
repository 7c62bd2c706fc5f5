using System;
using Allabex.Core.MonoControls;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoControls.Tests
{
	public class DesktopAlertTests
	{
		// ShowTime is in seconds: an alert set to stay up one second is still shown a moment after it opens.
		[Fact]
		public void DesktopAlert_StaysUpForItsShowTimeInSeconds()
		{
			MonoApplication.Init();
			var alert = new DesktopAlert { ShowTime = 1 };
			alert.Show("Заголовок", "Сообщение");
			DateTime until = DateTime.Now.AddMilliseconds(300);
			while (DateTime.Now < until)
				Gtk.Application.RunIteration(false);
			bool visible = alert.Visible;
			alert.Hide();
			Assert.True(visible);
		}
	}
}
