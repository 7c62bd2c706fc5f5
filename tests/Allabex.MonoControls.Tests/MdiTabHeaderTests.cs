using System.Linq;
using Allabex.Core.MonoControls.Mdi;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoControls.Tests
{
	public class MdiTabHeaderTests
	{
		static MdiTabHeaderTests()
		{
			MonoApplication.Init();
		}

		// A form's title shows on its tab as typed, also after the title was empty for a while.
		[Fact]
		public void TabShowsEveryTitleAsTyped()
		{
			var header = new TabPageHeader(null, "Смета & расчёт");
			var label = ((Gtk.Container)header.EventBox.Child).Children.OfType<Gtk.Label>().Single();
			Assert.Equal("Смета & расчёт", label.Text);

			header.Text = "";
			header.Text = "<Новый>";
			Assert.Equal("<Новый>", label.Text);
		}
	}
}
