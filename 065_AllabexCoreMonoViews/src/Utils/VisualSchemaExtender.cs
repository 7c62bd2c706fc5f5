/*
 * Extension methods that apply a visual schema to a grid, chosen by a flag mask. The first
 * GridSettings descriptor is applied first; after that, the first ListHeader descriptor sets the
 * form title and each listed column's caption, and makes the column visible and offered in the
 * column chooser.
 */
using System;
using System.Linq;
using Allabex.Core.DomainObjects.MetaData;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.MonoControls.Grid;
using System.Linq.Expressions;

namespace Allabex.Core.MonoViews.Utils
{
	[Flags]
	public enum VisualSchemaGridMask
	{
		NONE = 0x00,
		LIST_HEADER = 0x01,
		/// <summary>
		/// Применить переопределения
		/// </summary>
		GRID_SETTINGS = 0x02,
		ALL = 0xFF
	}

	public static class VisualSchemaExtender
	{
		public static void ApplyVisualSchema(this MonoGridControl grid, VisualSchema visualSchema,
			GridSettingsMask inverseMask)
		{
			// First throws if the schema has no GridSettings descriptor; the inverse mask is
			// passed through unchanged.
			var gridsetting = visualSchema.GetDescriptors().OfType<GridSettings>().First();
			grid.SetGridSettings(gridsetting, inverseMask);
		}

		public static void ApplyVisualSchema(this MonoGridControl grid, VisualSchema visualSchema, VisualSchemaGridMask mask)
		{
			if ((mask & VisualSchemaGridMask.GRID_SETTINGS) != 0)
			{
				grid.ApplyVisualSchema(visualSchema, GridSettingsMask.NONE);
			}

			// ALL (0xFF) sets both bits, so the header runs after the settings and its Hidden =
			// false wins for the listed columns.
			if ((mask & VisualSchemaGridMask.LIST_HEADER) != 0)
			{
				var header = visualSchema.GetDescriptors().OfType<ListHeader>().First();

				var form = grid.FindForm();
				if (form!= null)
				{
					form.Text = header.Title;
				}

				MonoColumnsCollection columns = grid.Columns;
				foreach (ListHeaderColumn column in header.Column)
				{
					columns[column.Field].Header.Caption = column.Title;
					columns[column.Field].Hidden = false;
					columns[column.Field].ExcludeFromColumnChooser = false;
				}
			}
		}
	}
}
