/*
 * Builds a role list from a tree structure's leaves: three display columns and a matching table,
 * one row per leaf with its ID, name and DESCRIPTION, then AcceptChanges. Every item must be a
 * NavigatorLeaf.
 */
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Nodes;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.SqlAdministrator.DomainObjects;

namespace Allabex.SqlAdministrator.Views.SettingsViews
{
	public class SsasRolesDataView : SqlDataView
	{
		private const string COLUMN_ID = "ID";
		private const string COLUMN_NAME = "NAME";
		private const string COLUMN_NOTE = "NOTE";
		public SsasRolesDataView(ITreeStruct<ILeaf> roleData) : base(new DataTable())
		{
			Columns = new Dictionary<string, ColumnView>();
			// The ID column is shown with the caption "UID".
			Columns.Add(COLUMN_ID, new ColumnView("UID", GridColumnType.Text, 40));
			Columns.Add(COLUMN_NAME, new ColumnView("Имя", GridColumnType.Text, 150));
			Columns.Add(COLUMN_NOTE, new ColumnView("Примечание", GridColumnType.Text, 200));

			Data = new DataTable();
			Data.Columns.Add(COLUMN_ID);
			Data.Columns.Add(COLUMN_NAME);
			Data.Columns.Add(COLUMN_NOTE);
			foreach(var item in roleData.Items)
			{
				var leaf = (NavigatorLeaf)item;
				var row = Data.NewRow();
				row[COLUMN_ID] = leaf.SqlAdminProperties[COLUMN_ID];
				// The name comes from the Leaf base type, not from SqlAdminProperties; the
				// description key here is the upper-case "DESCRIPTION".
				row[COLUMN_NAME] = ((Leaf)leaf).Name;
				row[COLUMN_NOTE] = leaf.SqlAdminProperties["DESCRIPTION"];
				Data.Rows.Add(row);
			}
			Data.AcceptChanges();
		}
	}
}
