/*
 * Lets the user pick tables of one database and passes the picked table names to
 * FormRepairTableResult. On load the table list is fetched into a DataTable and bound to the grid.
 * Column 0 is the mark checkbox and column 1 is the read-only table name. Toolbar commands set or
 * clear marks on the rows that the grid's filter row leaves visible. OK gathers every row whose
 * mark reads 1 and opens the result dialog modally. This form stays open afterwards, because the
 * OK button sets no DialogResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Allabex.Core.Utils;
using Allabex.Core.WinViews.Controls;
using Allabex.Core.WinViews.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Properties;
using Infragistics.Win.UltraWinGrid;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using Infragistics.Win.UltraWinToolbars;
using Allabex.Core.Logging;
using UltraButton = Infragistics.Win.Misc.UltraButton;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
	public partial class FormRepairTable : System.Windows.Forms.Form
	{
		/// <summary> Required designer variable.</summary>
		private System.ComponentModel.IContainer components = null;

		private const string HELP_ID = "26010201030303"; //Идентификатор для привязки справки

		/// <summary> Имя редактируемой базы данных.</summary>
		private readonly string m_dataBaseName = null;

		/// <summary> Таблица со списком таблиц базы данных.</summary>
		private DataTable m_dataTable = null;

		/// <summary>
		/// Stores the database name that the Load handler later passes to the controller. It also
		/// sets the help topic and replaces the grid's filter-row texts with the captions given
		/// here.
		/// </summary>
		public FormRepairTable(string dataBaseName)
		{
			InitializeComponent();
			m_dataBaseName = dataBaseName;
			// The customizer is reached through a static property, not through ugDataBaseTables.
			// The strings set here are therefore not tied to this one grid instance.
			var resCust = Infragistics.Win.UltraWinGrid.Resources.Customizer;
			resCust.SetCustomizedString("FilterClearButtonToolTip_RowSelector", "Нажмите, чтобы очистить все критерии фильтра");
			resCust.SetCustomizedString("RowFilterDropDown_Operator_Contains", "Содержит");
			resCust.SetCustomizedString("RowFilterDropDown_Operator_DoesNotContain", "Не содержит");
			resCust.SetCustomizedString("RowFilterDropDown_Operator_DoesNotEndWith", "Не заканчивается");
			resCust.SetCustomizedString("RowFilterDropDown_Operator_DoesNotMatch", "Не соответствует");
			resCust.SetCustomizedString("RowFilterDropDown_Operator_DoesNotStartWith", "Не начинается");
			resCust.SetCustomizedString("RowFilterDropDown_Operator_EndsWith", "Заканчивается");
			resCust.SetCustomizedString("RowFilterDropDown_Operator_Like", "Равный");
			resCust.SetCustomizedString("RowFilterDropDown_Operator_Match", "Соответствует");
			resCust.SetCustomizedString("RowFilterDropDown_Operator_NotLike", "Не равный");
			resCust.SetCustomizedString("RowFilterDropDown_Operator_StartsWith", "Начинается");
			resCust.SetCustomizedString("RowFilterDropDownEquals", "Равно");
			resCust.SetCustomizedString("RowFilterDropDownGreaterThan", "Больше");
			resCust.SetCustomizedString("RowFilterDropDownGreaterThanOrEqualTo", "Больше или равно");
			resCust.SetCustomizedString("RowFilterDropDownLessThan", "Меньше");
			resCust.SetCustomizedString("RowFilterDropDownLessThanOrEqualTo", "Меньше или равно");
			resCust.SetCustomizedString("RowFilterDropDownLike", "Равный");
			resCust.SetCustomizedString("RowFilterDropDownNotEquals", "Не равно");
			resCust.SetCustomizedString("RowFilterDropDownMatch", "Соответствует регулярному выражению");

			// The topic name is HELP_ID followed by ".htm". Both help handlers at the end of the
			// class rely on this binding.
			HelpManager.SetShowHelpTopic(this, $"{HELP_ID}.htm"); //Привязка справки
		}

		private void FormRepairTableLoad(object sender, EventArgs e)
		{
			try
			{
				// A null result is turned into an exception, so it takes the same path as a failed
				// query: it is logged and an error box is shown.
				m_dataTable = DBServerOperationsController.GetDataBaseTable(m_dataBaseName);
				if (m_dataTable == null)
				{
					throw new Exception("Не инициализированы данные.");
				}
			}
			catch(Exception ex)
			{
				Loggers.Main.Error("Ошибка получения данных. ",ex);
				ChooseBox.Show("Ошибка получения данных.", "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Error);
				// Returning here leaves the grid unbound and m_dataTable null. The toolbar
				// commands then find no rows, and OK sends an empty list.
				return;
			}
			// The code expects the returned table to have at least two columns, in this order:
			// mark first, table name second. The captions and ReadOnly flag must be set before
			// binding so that the grid picks them up.
			m_dataTable.Columns[0].Caption = "M";
			m_dataTable.Columns[1].Caption = "Имя таблицы";
			m_dataTable.Columns[1].ReadOnly = true;

			ugDataBaseTables.DataSource = m_dataTable;

			// The grid builds its band columns when the DataSource is assigned. Because of that,
			// the checkbox style can only be applied after the assignment above.
			ugDataBaseTables.DisplayLayout.Bands[0].Columns[0].Style = ColumnStyle.CheckBox;
			ugDataBaseTables.DisplayLayout.Bands[0].Columns[1].AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
		}

		#region Выделение строк

		/// <summary> Обработчик события нажатия на кнопку панели инструментов.</summary>
		private void UltraToolbarsManagerToolClick(object sender, ToolClickEventArgs e)
		{
			var manager = (UltraToolbarsManager)sender;
			switch (e.Tool.Key)
			{
				// Clicking the popup's main segment runs the same marking as its "btSelectAll"
				// item.
				case "mtSelectAll":
					SelectAll();
					break; //ToolTipText="Выделить все"
				case "btUnSelectAll":
					UnSelectAll();
					break;
				case "btSelectInverse":
					SelectInverse();
					break; //Инверсия
				case "btSelectAll":
					SelectAll();
					break;
				case "btSelectFromBeginToCurrent":
					SelectFromBeginToCurrent();
					break;
				case "btSelectFromCurrentToEnd":
					SelectFromCurrentToEnd();
					break;
				case "btSelectBetweenSelected":
					SelectBetweenSelected();
					break;
			}
		}

		/// <summary>Выделить все.</summary>
		private void SelectAll()
		{
			var col = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
			if (col == null)
			{
				return;
			}
			// The enumerator yields every data row, including rows hidden by the filter row. Each
			// method therefore tests IsFilteredOut itself, so marks change only on rows the user
			// can see.
			foreach (UltraGridRow row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
			{
				if (!row.IsFilteredOut)
				{
					row.Cells[col].Value = true;
					// Update commits the cell's new value to the bound DataTable row right away.
					row.Update();
				}
			}
		}

		/// <summary>Снять выделение.</summary>
		private void UnSelectAll()
		{
			var col = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
			if (col == null)
			{
				return;
			}
			foreach (UltraGridRow row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
			{
				if (!row.IsFilteredOut)
				{
					row.Cells[col].Value = false;
					row.Update();
				}
			}
		}
		
		/// <summary>Инверсия.</summary>
		private void SelectInverse()
		{
			var col = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
			if (col == null)
			{
				return;
			}
			foreach (UltraGridRow row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
			{
				if (!row.IsFilteredOut)
				{
					// Reads the mark as an int: 0 becomes true, and any other value becomes false.
					row.Cells[col].Value = (int)row.Cells[col].Value == 0;
					row.Update();
				}
			}
		}

		/// <summary>Выделить из начала до текущей строки.</summary>
		private void SelectFromBeginToCurrent()
		{
			var col = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
			if (col == null)
			{
				return;
			}
			// Without an active row there is no end point, so nothing is marked.
			var stopRow = ugDataBaseTables.ActiveRow;
			if (stopRow == null)
			{
				return;
			}
			foreach (UltraGridRow row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
			{
				if (!row.IsFilteredOut)
				{
					row.Cells[col].Value = true;
					row.Update();
				}
				// The check comes after marking so the active row itself is included. It is
				// made for hidden rows too, so a filtered-out active row still ends the range.
				if (row == stopRow)
				{
					break;
				}
			}
		}

		/// <summary>Выделить с текущей строки до конца.</summary>
		private void SelectFromCurrentToEnd()
		{
			var col = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
			if (col == null)
			{
				return;
			}
			var startRow = ugDataBaseTables.ActiveRow;
			if (startRow == null)
			{
				return;
			}

			foreach (UltraGridRow row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
			{
				if (!row.IsFilteredOut)
				{
					// Comparing Index sets the start point. For example, if the active row has
					// Index 3, visible rows 3, 4, 5 and onward are marked, while rows 0 to 2 keep
					// their marks.
					if (row.Index >= startRow.Index)
					{
						row.Cells[col].Value = true;
						row.Update();	
					}
				}
			}
		}
		/// <summary>Выделить между отмеченными строками.</summary>
		private void SelectBetweenSelected()
		{
			var col = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
			if (col == null)
			{
				return;
			}
			Selected selected = ugDataBaseTables.Selected;
			// Works only when exactly two rows are selected; otherwise nothing changes. The
			// bounds run from the lower Index to the higher, whichever row was selected first.
			if (selected.Rows.Count != 2)
			{
				return;
			}
			// For example, selecting the row with Index 7 first and then the row with Index 2
			// gives startRow 2 and endRow 7.
			UltraGridRow startRow = selected.Rows[0].Index <= selected.Rows[1].Index ? selected.Rows[0] : selected.Rows[1];
			UltraGridRow endRow = selected.Rows[0].Index <= selected.Rows[1].Index ? selected.Rows[1] : selected.Rows[0];

			foreach (UltraGridRow row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
			{
				// Both bounds are inclusive. In the example above, the visible rows with Index 2
				// through 7 are marked, including the two selected rows.
				if ((startRow.Index <= row.Index)&&(row.Index <= endRow.Index))
				{
					if (!row.IsFilteredOut)
					{
						row.Cells[col].Value = true;
						row.Update();
					}
				}
			}
		}
		#endregion

		private void ubOK_Click(object sender, EventArgs e)
		{
			List<string> operationList = new List<string>();
			// This loop walks the grid's Rows collection with no IsFilteredOut test. Marked rows
			// that are currently hidden by the filter are still included.
			foreach (UltraGridRow row in ugDataBaseTables.Rows)
			{
				// Only a mark whose int value is exactly 1 counts. For each such row, the
				// displayed text of column 1 is taken as the table name.
				if ((int) row.Cells[0].Value == 1)
				{
					operationList.Add(row.Cells[1].Text);
				}
			}
			// The result dialog gets the same database name used to load the list, and it is
			// disposed when it closes.
			using (var resultForm = new FormRepairTableResult(m_dataBaseName, operationList))
			{
				resultForm.ShowDialog();
			}
		}
		#region Вызов справки

		/// <summary> Обрабатываем нажатие на кнопку помощи</summary>
		private void FormRepairTable_HelpButtonClicked(object sender, CancelEventArgs e)
		{
			// Shows the topic bound in the constructor. The F1 handler below does the same.
			HelpManager.ShowHelp(this);
		}

		/// <summary> Обрабатываем нажатие на клавишу F1</summary>
		private void FormRepairTable_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			HelpManager.ShowHelp(this);
		}

		#endregion
	}
}
