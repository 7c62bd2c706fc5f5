/*
 * Sets an en-US culture on the thread, where dates are read month first by default, and checks
 * that the cell editor still reads "12.03.2024" as 12 March 2024.
 */
using System;
using System.Globalization;
using System.Threading;
using Allabex.Core.MonoControls.Grid.Renderers;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoControls.Tests
{
	public class GridDateCellTests
	{
		static GridDateCellTests()
		{
			MonoApplication.Init();
		}

		// The date cell's editor reads its day.month.year text the same way whatever the user's locale.
		[Fact]
		public void DateCellReadsDayMonthYearUnderAnEnglishLocale()
		{
			// The culture is saved and restored in finally so that other tests on this thread keep
			// their own culture.
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			try
			{
				var editor = new CellDateTimeEditor { Text = "12.03.2024" };
				Assert.Equal(new DateTime(2024, 3, 12), editor.Value);
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}
	}
}
