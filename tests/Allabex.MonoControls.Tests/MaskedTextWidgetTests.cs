using System.Linq;
using Allabex.Core.MonoControls;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoControls.Tests
{
	public class MaskedTextWidgetTests
	{
		static MaskedTextWidgetTests()
		{
			MonoApplication.Init();
		}

		// Typing into a number box with the usual "{double:-14.2}" mask: a value set from code shows as it is,
		// a typed digit is added after it and a typed letter is dropped.
		[Fact]
		public void NumberBoxKeepsTypedDigitsAndDropsALetter()
		{
			var widget = new MaskedTextWidget { MaskInput = "{double:-14.2}" };
			var entry = ((Gtk.Container)((Gtk.Bin)widget.Child).Child).Children.OfType<BorderlessEntry>().Single();
			widget.Text = "12,5";
			Assert.Equal("12,5", widget.Text);

			Type(entry, "0");
			Assert.Equal("12,50", widget.Text);

			Type(entry, "a");
			Assert.Equal("12,50", widget.Text);
		}

		// As a key press does: the text goes in at the cursor, which then moves past it.
		private static void Type(Gtk.Entry entry, string text)
		{
			int position = entry.Text.Length;
			entry.Position = position;
			entry.InsertText(text, ref position);
			entry.Position = position;
		}
	}
}
