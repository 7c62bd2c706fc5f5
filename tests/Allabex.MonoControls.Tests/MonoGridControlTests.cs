using System.Data;
using Allabex.Core.MonoControls.Grid;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoControls.Tests
{
	public class MonoGridControlTests
	{
		static MonoGridControlTests()
		{
			MonoApplication.Init();
		}

		private static DataTable Table()
		{
			var table = new DataTable();
			table.Columns.Add("Name");
			return table;
		}

		// A rebound or replaced list is listened to once, and a replaced one no more.
		[Fact]
		public void Rebinding_LeavesNoStaleListHandlers()
		{
			DataTable table = Table();
			var grid = new MonoGridControl { DataSource = table };
			grid.DataBind();

			table.Rows.Add("a");
			Assert.Equal(1, grid.Rows.Count);

			grid.DataSource = Table();
			table.Rows.Add("b");
			Assert.Equal(0, grid.Rows.Count);
		}
	}
}
