/*
 * Reads the template table, which is the first table of a PrintOutcome's DataTemplate, and turns
 * its rows into Template objects. A table counts as a template table only if it has all five named
 * columns. SelectTemplates and NeedSelectTemplate report when the user must choose among several
 * templates. PrepareTemplates and SelectTemplates fill the outcome's Templates list for a chosen
 * link.
 */
namespace Allabex.WebNext.Reports.Extensions;

using System;
using System.Data;
using System.Linq;
using Allabex.Core.WebNext.Models.Utils;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.ReportManager;

public static class PrintOutcomeExtensions {

	public const String TEMPLATES_CHECKED_COLUMN = "CHECKED";
	
	public const String TEMPLATEST_LINK_COLUMN = "LINK";
	
	public const String TEMPLATEST_SHABLON_COLUMN = "SHABLON";

	public const String TEMPLATEST_ISBASE_COLUMN = "ISBASE";

	public const String TEMPLATEST_OBJ_NAME_COLUMN = "OBJ_NAME";

	public static Boolean NeedSelectTemplate(this PrintOutcome printOutcome, Int32? linkTemplate)
	{
		// True only when no link is chosen (null or -1) and there is more than one row; unlike
		// SelectTemplates, this does not check the columns.
		return linkTemplate is null or -1 && printOutcome.DataTemplate?.Tables.Count > 0 && printOutcome.DataTemplate?.Tables[0].Rows.Count > 1;

	}
	
	public static void PrepareTemplates(this PrintOutcome printOutcome, Int32? linkTemplate)
	{
		if (printOutcome.DataTemplate is not {Tables.Count: > 0} || printOutcome.DataTemplate.Tables[0].Rows.Count <= 0) return;
		var table = printOutcome.DataTemplate.Tables[0];
		if (!IsTemplatesTable(table)) return;
		// A positive link narrows the rows through the LINK column; null, 0 or -1 take every row.
		var rows = linkTemplate > 0 ? table.Select(TEMPLATEST_LINK_COLUMN, linkTemplate) : table.Select();
		if (rows.Length == 0) return;
		// The first selected row is marked checked in the table itself, so at least one template
		// is always added; other rows are added only if they are already checked.
		rows[0][TEMPLATES_CHECKED_COLUMN] = 1;
		foreach (var row in rows)
		{
			if (row[TEMPLATES_CHECKED_COLUMN].ToString() != "1")
			{
				continue;
			}

			var template = new Template(row[TEMPLATEST_SHABLON_COLUMN].ToString())
			{
				IsBase = Convert.ToBoolean(row[TEMPLATEST_ISBASE_COLUMN]),
				Title = row[TEMPLATEST_OBJ_NAME_COLUMN].ToString()
			};

			printOutcome.Templates.Add(template);
		}

	}
	
	public static Boolean IsTemplatesTable(this DataTable table) => table is {Columns.Count: > 0} && table.Columns.Contains(TEMPLATEST_LINK_COLUMN) && table.Columns.Contains(TEMPLATES_CHECKED_COLUMN) && table.Columns.Contains(TEMPLATEST_SHABLON_COLUMN) && table.Columns.Contains(TEMPLATEST_ISBASE_COLUMN) && table.Columns.Contains(TEMPLATEST_OBJ_NAME_COLUMN);
	
	/// <summary>
	/// Заполняет список шаблонов по указанной ссылке, возвращает true, если требуется выбрать шаблон
	/// </summary>
	public static Boolean SelectTemplates(this PrintOutcome printOutcome, Int32? linkTemplate)
	{
		if (printOutcome.DataTemplate is not {Tables.Count: > 0})
		{
			return false;
		}

		var table = printOutcome.DataTemplate.Tables[0];
		// One row or fewer needs no choice, and Templates is left unchanged.
		if (!IsTemplatesTable(table) || table.Rows.Count <= 1)
		{
			return false;
		}

		if (linkTemplate is null or -1)
		{
			return true;
		}

		// Replaces any existing Templates list with the rows for the given link.
		printOutcome.Templates = table.Select(TEMPLATEST_LINK_COLUMN, linkTemplate).Select(r => ToTemplate(r)).ToList();
		return false;
	}

	private static Template ToTemplate(this DataRow templateRow)
	{
		var Shablon = templateRow[TEMPLATEST_SHABLON_COLUMN].ToString();
		// DBNull ISBASE maps to false, and DBNull OBJ_NAME maps to an empty title.
		var IsBase = templateRow[TEMPLATEST_ISBASE_COLUMN] != DBNull.Value && Convert.ToBoolean(templateRow[TEMPLATEST_ISBASE_COLUMN]);
		var Title = templateRow[TEMPLATEST_OBJ_NAME_COLUMN] == DBNull.Value ? String.Empty : templateRow[TEMPLATEST_OBJ_NAME_COLUMN].ToString();
		return new Template(Shablon) { IsBase = IsBase, Title = Title };
	}
}
