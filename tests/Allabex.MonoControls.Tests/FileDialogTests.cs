using System;
using System.Linq;
using System.Reflection;
using Allabex.Core.MonoControls.Dialogs;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoControls.Tests
{
	public class FileDialogTests
	{
		static FileDialogTests()
		{
			MonoApplication.Init();
		}

		// A new Filter replaces the chooser's filters (they were added to the old ones), and a filter
		// refused for an odd number of parts leaves the previous one (the property kept the refused text).
		[Fact]
		public void Filter_ReplacesTheOldFiltersAndKeepsThemOnARefusedOne()
		{
			var dialog = new OpenFileDialog();
			var chooser = (Gtk.FileChooserDialog)typeof(CommonDialog).GetProperty("Dialog", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
			try
			{
				dialog.Filter = "Text|*.txt|All|*.*";
				dialog.Filter = "PDF|*.pdf";
				Assert.Equal(new[] { "PDF" }, chooser.Filters.Select(f => f.Name).ToArray());

				Assert.Throws<ArgumentException>(() => dialog.Filter = "PDF|*.pdf|Odd");
				Assert.Equal("PDF|*.pdf", dialog.Filter);
			}
			finally
			{
				chooser.Destroy();
			}
		}
	}
}
