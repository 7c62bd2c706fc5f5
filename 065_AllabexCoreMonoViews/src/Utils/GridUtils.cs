/*
 * Extension methods for MonoGridControl that set up column captions and appearance, set and read a
 * per-row flag column, collect flagged rows, links and their backing DataRows, color rows from
 * link and analytic codes, and store per-key grid settings in one shared profile.
 * SetColumnProperties records the first "~CHK_" column in Columns.Tag. GetCheckedColumn, and every
 * checking method called without a column name, read that recorded column, falling back to a
 * column keyed "CHECKED", so SetColumnProperties should run after binding and before them. A row
 * counts as flagged when its flag cell is neither DBNull nor zero as an integer. Bulk checking
 * methods raise the static CellChecked event for cells they write and BatchCellCheckFinished from
 * a finally block, so it fires even after an early return or exception. Links are compared as text
 * normalized by Utilities.ToGuidString for the configured data source type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using Allabex.Core.Configuration;
using Allabex.Core.Data.Client;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.Logging;
using Allabex.Core.Personalization;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.SystemColors;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.Grid;

namespace Allabex.Core.MonoViews.Utils
{
	public static class GridUtils
	{
		/// <summary>
		/// Signature of BatchCellCheckFinished; the sender is the grid whose bulk check just ended.
		/// </summary>
		public delegate void OnBatchCellCheckFinish(object sender);
		/// <summary>
		/// Signature of CellChecked; the sender is the grid and the arguments wrap the flag cell
		/// just written.
		/// </summary>
		public delegate void OnCellChecked(object sender, MonoCellEventArgs e);

		/// <summary>
		/// Base mask for the ConfigureLite overloads, OR-ed with the caller's mask; SetAppearance
		/// acts only on the DisableRowFiltering bit of the combined mask.
		/// </summary>
		private const GridSettingsMask LITE_GRID = GridSettingsMask.AllowGroupsMove | GridSettingsMask.AllowBandMove | GridSettingsMask.AllowDragColumn | GridSettingsMask.UseHoverCellAreas;

		/// <summary>
		/// Static, so a handler attached once receives events from every grid these methods touch;
		/// the sender tells grids apart.
		/// </summary>
		public static event OnCellChecked CellChecked;
		/// <summary>
		/// Raised once per bulk operation after its per-cell CellChecked events, also when that
		/// operation stopped early or threw.
		/// </summary>
		public static event OnBatchCellCheckFinish BatchCellCheckFinished;

		/// <summary>
		/// Created on first access through GridProfile and then shared by all grids; keys are
		/// always built as "GRID_" plus the caller's key.
		/// </summary>
		private static Profile<GridSettings> m_profile;

		private static Profile<GridSettings> GridProfile
		{
			get { return m_profile ?? (m_profile = new Profile<GridSettings>()); }
		}

		/// <summary>
		/// True only for visible columns of a numeric type whose style is Edit, EditButton,
		/// CheckBox, Date or DateTime; SetColumnProperties uses it to set AllowRowSummaries on each
		/// column.
		/// </summary>
		public static bool IsAllowSummaryColumn(this MonoGridColumn column)
		{

			return !column.Hidden &&
				NumericUtils.IsNumeric(column.Type) &&
				((column.Style == MonoGridColumnStyle.Edit) || (column.Style == MonoGridColumnStyle.EditButton) || (column.Style == MonoGridColumnStyle.CheckBox) || (column.Style == MonoGridColumnStyle.Date) ||
				(column.Style == MonoGridColumnStyle.DateTime))
				;
		}

		public static void Configure(this MonoGridControl ultraGrid, GridSettingsMask invMask)
		{
			SetAppearance(ultraGrid, invMask);
		}

		public static void SetAppearance(this MonoGridControl ultraGrid, GridSettingsMask invMask)
		{
			// Filtering stays on unless the mask carries DisableRowFiltering; the platform font is
			// applied in every case.
			ultraGrid.AllowRowFiltering = (invMask & GridSettingsMask.DisableRowFiltering) == 0;
			FormUtils.SetPlatformSpecificFont(ultraGrid);
		}

		/// <summary>
		/// Задать отмеченные строки
		/// </summary>
		/// <returns>Возвращает не найденные ссылки</returns>
		public static List<string> SetCheckedRows(this MonoGridControl grid, string column, string colLink, string[] links)
		{
			// Null or empty input returns null rather than an empty list, so callers must handle
			// both results.
			if (links == null || links.Length == 0) return null;
			// Working copy: each matched link is removed, so what remains is the links no row
			// carried. Example: links {a, b, c} with rows holding a and c set those two flags to
			// "1" and return {b}.
			var localLinks = new List<string>(links);
			foreach (MonoGridRow row in grid.Rows)
			{
				object t = row.GetCellValue(colLink);
				// Normalized the same way as in GetActiveLink and GetRowByLink so both sides of
				// the comparison are in one text form.
				var addr = Utilities.ToGuidString(t, CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataSourceType);
				if (localLinks.Contains(addr))
				{
					row.Cells[column].Value = "1";
					// Only one occurrence is removed, so a second row carrying the same link is
					// flagged only if the input listed that link twice.
					localLinks.Remove(addr);
				}
			}
			return localLinks;
		}

		public static void CorrectGridData(this MonoGridControl ultraGrid, string checkedColumn)
		{
			foreach (MonoGridRow row in ultraGrid.Rows)
			{
				// A row without the column ends the whole pass, not just that row.
				if (!row.Cells.HasCell(checkedColumn)) return;	//нет столбца

				// A flag cell whose text is "2" is cleared to DBNull; every other value is left as
				// it is.
				if (string.Compare(row.Cells[checkedColumn].Text.Trim(), "2", true) == 0)
				{
					row.Cells[checkedColumn].Value = DBNull.Value;
				}
			}
		}

		/// <summary>
		/// Получить значение одной ячейки активной строки
		/// </summary>
		public static string GetActiveCellValue(this MonoGridControl ultraGrid, string fieldName)
		{
			if (ultraGrid == null || ultraGrid.Rows.Count < 1) return null;
			// Side effect: with no active row, the first row becomes active, which changes the
			// grid's current row.
			if (ultraGrid.ActiveRow == null)
			{
				ultraGrid.ActiveRow = ultraGrid.Rows[0];
			}
			// Returns the cell's displayed Text, not its Value; a non-data active row or an
			// unknown field gives null.
			if (ultraGrid.ActiveRow != null && ultraGrid.ActiveRow.IsDataRow && ultraGrid.Columns.IndexOf(fieldName) >= 0)
				return ultraGrid.ActiveRow.Cells[fieldName].Text;
			return null;
		}

		/// <summary>
		/// Получить отмеченные строки
		/// </summary>
		public static List<MonoGridRow> GetCheckedRows(this MonoGridControl grid, string column)
		{
			return GetCheckedRows(grid, column, true);
		}

		/// <summary>
		/// Получить отмеченные строки
		/// </summary>
		/// <param name="grid"></param>
		/// <param name="column">имя колонки значений флагов</param>
		/// <param name="includeActiveRow"></param>
		/// <returns></returns>
		public static List<MonoGridRow> GetCheckedRows(this MonoGridControl grid, string column, bool includeActiveRow)
		{
			List<MonoGridRow> result = new List<MonoGridRow>();
			// The name is checked here so a missing column yields an empty list, whereas the band
			// overload throws.
			if (grid.Columns.IndexOf(column) >= 0)
			{
				// направляем в реализацию с BandIndex
				result.AddRange(GetCheckedRows(grid, column, includeActiveRow, 0));
			}
			return result;
		}

		public static void UpdateRelationGrid(MonoGridControl slaveGrid, string filter)
		{
		}

		/// <summary>
		/// Отмеченные строки с указанием Band
		/// </summary>
		/// <param name="grid"></param>
		/// <param name="column">имя колонки,содержащая флаги выбора строк</param>
		/// <param name="includeActiveRow"></param>
		/// <param name="bandIndex"></param>
		/// <returns></returns>
		public static List<MonoGridRow> GetCheckedRows(this MonoGridControl grid, string column, bool includeActiveRow, int bandIndex)
		{
			// Exists is used here, and a missing column throws a plain Exception instead of
			// returning an empty list.
			MonoGridColumn columnChecked = grid.Columns.Exists(column) ? grid.Columns[column] : null;
			
			if (columnChecked == null)
			{
				throw new Exception("Не найдена колонка");
			}

			// Flagged rows are kept in grid order; GetCheckedValue already excludes group and
			// other non-data rows.
			var result = grid.Rows.Where(row => row.Cells.HasCell(columnChecked.Key) && GetCheckedValue(row, columnChecked)).ToList();

			// The active row is a fallback used only when nothing is flagged, so callers get
			// either the flagged rows or at most one active row.
			if (result.Count == 0)
			{
				if (includeActiveRow)
				{
					// A grid with exactly one row and no active row makes that row active, so
					// single-row lists resolve without a selection.
					if (grid.ActiveRow == null && grid.Rows.Count == 1)
					{
						grid.ActiveRow = grid.Rows[0];
					}
					MonoGridRow activeRow = grid.ActiveRow;
					if ((activeRow != null) && activeRow.IsDataRow)
					{
						result.Add(activeRow);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Покрасить строки грида по колонке аналитики (без колонки ссылки).
		/// </summary>
		public static void PaintGrid(this MonoGridControl grid)
		{
			PaintGrid(grid, null);
		}

		/// <summary>
		/// Покрасить строки грида 
		/// </summary>
		/// <param name="grid"></param>
		/// <param name="closeCode">Имя колонки содержащий ссылку</param>
		public static void PaintGrid(this MonoGridControl grid, string closeCode)
		{
			// A closeCode that is not a column gives a null column, which PaintRow treats as no
			// link check.
			MonoGridColumn column = grid.Columns.IndexOf(closeCode) < 0 ? null : grid.Columns[closeCode];
			// Analytic codes come from a column keyed "CANALITIC" when the grid has one; otherwise
			// only the link check applies.
			MonoGridColumn analyticColumn = grid.Columns.IndexOf("CANALITIC") < 0 ? null : grid.Columns["CANALITIC"];

			foreach (MonoGridRow row in grid.Rows)
			{
				var dataRow = GetDataRow(row);
				// Rows without a backing DataRow, or whose DataRow is detached from its table, are
				// left unpainted.
				if (dataRow != null && dataRow.RowState != DataRowState.Detached) PaintRow(row, column, analyticColumn);
			}
		}

		/// <summary>
		/// Покрасить строку грида
		/// </summary>
		/// <param name="row"></param>
		/// <param name="linkColumn">Шифр</param>
		/// <param name="analyticColumn">Колонка Id аналитики</param>
		public static void PaintRow(this MonoGridRow row, MonoGridColumn linkColumn, MonoGridColumn analyticColumn)
		{
			// A link whose text IsNegative marks the row with the local background.
			if (linkColumn != null && row.Cells[linkColumn].Value.ToString().IsNegative())
			{
				MarkAsLocal(row);
			}

			// A null or DBNull analytic cell skips all token checks below.
			if (analyticColumn != null && row.Cells[analyticColumn].Value != null && row.Cells[analyticColumn].Value != DBNull.Value)
			{
				// The cell text is a comma-separated list; each token is trimmed and compared
				// ignoring case, in three passes over the same tokens.
				var analyticCodes = row.Cells[analyticColumn].Text.Split(',');
				//выделяем серым цветом новые аналитики
				foreach (var str in analyticCodes)
				{

					if (str.Trim().Equals("[новый]", StringComparison.InvariantCultureIgnoreCase))
					{
						MarkAsLocal(row);
					}
					else if (str.Trim().Equals("[кэшированный]", StringComparison.InvariantCultureIgnoreCase))
					{
						MarkAsLocal(row);
					}
				}

				//выделяем измененные
				foreach (var str in analyticCodes)
				{
					if (str.Trim().Equals("[измененный]", StringComparison.InvariantCultureIgnoreCase))
					{
						MarkAsLocal(row);
					}
				}
				//выделяем забракованные строки

				foreach (var str in analyticCodes)
				{
					// This pass runs after the local-color passes, so a row carrying both kinds of
					// token ends with RowBraked; e.g. "[новый], забракован" paints the row as
					// rejected.
					if (str.Trim().Equals("забракован", StringComparison.InvariantCultureIgnoreCase))
					{
						MarkAsBraked(row);
					}
				}
			}
		}

		/// <summary>
		/// Покрасить выделенными документы из списка
		/// </summary>
		/// <param name="grid"></param>
		/// <param name="closeCode"></param>
		/// <param name="links"></param>
		public static void MarkDocumentsAsRead(this MonoGridControl grid, string closeCode, List<int> links)
		{
			MarkDocuments(grid, closeCode, links, false);
		}

		public static void MarkDocumentsAsNew(this MonoGridControl grid, string closeCode, List<int> links)
		{
			MarkDocuments(grid, closeCode, links, true);
		}

		public static void MarkDocuments(this MonoGridControl grid, string closeCode, List<int> links, bool markAsNew)
		{
			// A null list does nothing; rows whose link cell does not parse as an int are skipped.
			if (links == null) return;

			MonoGridColumn column = grid.Columns.IndexOf(closeCode) < 0 ? null : grid.Columns[closeCode];

			foreach (MonoGridRow row in grid.Rows)
			{
				int addr;
				// Links are matched as integers here, unlike the normalized-text matching in
				// GetRowByLink and SetCheckedRows.
				if (int.TryParse(row.Cells[column].Value.ToString().Trim(), out addr) && links.Contains(addr))
				{
					if (markAsNew)
					{
						// Marking as new only changes the foreground, so any background set by
						// PaintRow stays.
						MarkAsNew(row);
					}
					else
					{
						// Marking as read resets both colors and then reruns PaintRow, so the
						// local or rejected background returns while the new-document foreground
						// is cleared.
						row.DefaultStyle();
						MonoGridColumn analyticColumn = grid.Columns.IndexOf("CANALITIC") < 0 ? null : grid.Columns["CANALITIC"];

						row.PaintRow(column, analyticColumn);
					}
				}
			}
		}

		public static void DefaultStyle(this MonoGridRow row)
		{
			// Restores black text and sets the background to Color.Empty; MarkDocuments calls it
			// before repainting.
			row.FgColor = Color.Black;
			row.BgColor = Color.Empty;
		}

		public static void MarkAsLocal(this MonoGridRow row)
		{
			// Sets only the background, so it combines with the foreground set by MarkAsNew.
			row.BgColor = KSColors.LocalGridRow;
		}

		public static void MarkAsHasChild(this MonoGridRow row)
		{
			row.BgColor = KSColors.RowWithChildren;
		}

		private static void MarkAsBraked(this MonoGridRow row)
		{
			// Used by PaintRow for rows carrying the "забракован" token.
			row.BgColor = KSColors.RowBraked;
		}

		private static void MarkAsNew(this MonoGridRow row)
		{
			// Changes only the foreground; DefaultStyle undoes it.
			row.FgColor = Color.DarkBlue;
		}

		public static void MarkAsHighlight(this MonoGridRow row, int highlight)
		{
			// The int carries red in its lowest byte: FromArgb(int) reads that byte as B, and the
			// next line swaps B and R. Example: 0x0000FF gives B=255, then FromArgb(255, 0, 0),
			// red; the high byte is dropped and the result is always opaque.
			var color = Color.FromArgb(highlight);
			row.BgColor = Color.FromArgb(color.B, color.G, color.R);
		}

		/// <summary>
		/// Локализовать грид
		/// </summary>
		/// <param name="grid"></param>
		public static void LocalizeGrid(this MonoGridControl grid)
		{
			if (grid == null)
			{
				throw new ArgumentNullException("grid", "Не инициализирован грид");
			}
		}

		#region методы чекинга

		public static void Configure(this MonoGridControl ultraGrid)
		{
			// The parameterless Configure passes UseHoverCellAreas as the mask.
			Configure(ultraGrid, GridSettingsMask.UseHoverCellAreas);
		}

		public static void ConfigureLite(this MonoGridControl ultraGrid)
		{
			// The default lite setup allows sorting on several columns.
			ConfigureLite(ultraGrid, true);
		}

		public static void ConfigureLite(this MonoGridControl ultraGrid, GridSettingsMask invMask)
		{
			Configure(ultraGrid, LITE_GRID | invMask);
		}

		public static void ConfigureLite(this MonoGridControl ultraGrid, bool multiSort)
		{
			// Adds ShowGroupByBox, plus SingleColumnSort when multiSort is false; with true it
			// OR-s in Unknown.
			ConfigureLite(ultraGrid, GridSettingsMask.ShowGroupByBox | (!multiSort ? GridSettingsMask.SingleColumnSort : GridSettingsMask.Unknown));
		}

		/// <summary>
		/// Применить к гриду выбранный метод выбора чекбоксов для строки
		/// </summary>
		/// <param name="grid"></param>
		/// <param name="mode"></param>
		public static void CheckGrid(this MonoGridControl grid, CheckingMode mode)
		{
			// Modes not listed here are ignored, and then no event is raised.
			switch (mode)
			{
				case CheckingMode.SelectAll:
					SelectAll(grid);
					break;
				case CheckingMode.UnSelectAll:
					GridUnSelectAll(grid);
					break;
				case CheckingMode.BetweenRecords:
					GridCheckBetweenSelected(grid);
					break;
				case CheckingMode.CurrentTillEnd:
					GridCheckFromCurrentTillEnd(grid);
					break;
				case CheckingMode.Inverse:
					Inverse(grid);
					break;
				case CheckingMode.StartTillCurrent:
					GridCheckFromStartTillCurrent(grid);
					break;
			}
		}

		/// <summary>
		/// Инвертировать выделение строк
		/// </summary>
		public static void Inverse(this MonoGridControl grid)
		{
			Inverse(grid, null);
		}

		/// <summary>
		/// Инвертировать выделение строк
		/// </summary>
		public static void Inverse(this MonoGridControl grid, string checkedColumn)
		{
			try
			{
				// An explicit column name wins; otherwise the column recorded by
				// SetColumnProperties, or the one keyed "CHECKED", is used.
				MonoGridColumn column = !string.IsNullOrEmpty(checkedColumn) ? grid.Columns[checkedColumn] : GetCheckedColumn(grid);

				foreach (MonoGridRow row in grid.Rows)
				{
					// инверсируем
					row.Cells[column].Value = !GetCheckedValue(row, column);
					if (CellChecked != null)
					{
						CellChecked(grid, new MonoCellEventArgs(row.Cells[column]));
					}
				}
			}
			finally
			{
				// Runs even if a row throws, so listeners get one notification per call.
				if (BatchCellCheckFinished != null)
				{
					BatchCellCheckFinished(grid);
				}
			}
		}

		/// <summary>
		/// Выделить все строки на гриде с помощью чекбоксов true
		/// </summary>
		public static void SelectAll(this MonoGridControl grid)
		{
			SelectAll(grid, true);
		}

		/// <summary>
		/// Выделить все строки на гриде с помощью чекбоксов false
		/// </summary>
		public static void GridUnSelectAll(this MonoGridControl grid)
		{
			SelectAll(grid, false);
		}

		/// <summary>
		/// Выделить все строки на гриде с помощью чекбоксов
		/// </summary>
		/// <param name="grid">Грид</param>
		/// <param name="value">Значение для выставления чекбоксов</param>
		public static void SelectAll(this MonoGridControl grid, bool value)
		{
			SelectAll(grid, value, null);
		}

		public static void SelectAll(this MonoGridControl grid, bool value, string checkedColumn)
		{
			try
			{
				MonoGridColumn column = !string.IsNullOrEmpty(checkedColumn) ? grid.Columns[checkedColumn] : GetCheckedColumn(grid);

				foreach (MonoGridRow row in grid.Rows)
				{
					// Text before and after the write is compared, so CellChecked fires only for
					// rows whose displayed value changed; a cell already showing True set to true
					// raises nothing.
					string val = row.Cells[column].Value.ToString();
					row.Cells[column].Value = value;
					if (CellChecked != null && val != row.Cells[column].Value.ToString())
					{
						CellChecked(grid, new MonoCellEventArgs(row.Cells[column]));
					}
				}
			}
			finally
			{
				if (BatchCellCheckFinished != null)
				{
					BatchCellCheckFinished(grid);
				}
			}
		}

		/// <summary>
		/// Проверить документы с текущей до конца грида
		/// </summary>
		/// <param name="grid"></param>
		public static void GridCheckFromCurrentTillEnd(this MonoGridControl grid)
		{
			GridCheckFromCurrentTillEnd(grid, null);
		}

		public static void GridCheckFromCurrentTillEnd(this MonoGridControl grid, string checkedColumn)
		{
			MonoGridRow activeRow = grid.ActiveRow;
			// With no active data row nothing is written and no event is raised, not even
			// BatchCellCheckFinished.
			if (activeRow != null && activeRow.IsDataRow)
			{
				try
				{
					MonoGridColumn checkedCol = !string.IsNullOrEmpty(checkedColumn) ? grid.Columns[checkedColumn] : GetCheckedColumn(grid);
					// Returning inside try still runs finally, so BatchCellCheckFinished fires
					// even when no flag column was found.
					if (checkedCol == null) return;

					bool startCheck = false; //набрасывает ли уже чек
					// Rows above the active one are untouched; from the active row through the
					// last row every flag is set to true.
					foreach (MonoGridRow row in grid.Rows)
					{
						if (row == activeRow)
						{
							startCheck = true; //дошли до активной строки с которой начнём наброс
						}

						if (startCheck)
						{
							string val = row.Cells[checkedCol].Value.ToString();
							row.Cells[checkedCol].Value = true;
							if (CellChecked != null && val != row.Cells[checkedCol].Value.ToString())
							{
								CellChecked(grid, new MonoCellEventArgs(row.Cells[checkedCol]));
							}
						}
					}
				}
				finally
				{
					if (BatchCellCheckFinished != null)
					{
						BatchCellCheckFinished(grid);
					}
				}
			}
		}

		/// <summary>
		/// Проверить документы между выбранными
		/// </summary>
		/// <param name="grid"></param>
		public static void GridCheckBetweenSelected(this MonoGridControl grid)
		{
			GridCheckBetweenSelected(grid, null);
		}

		public static void GridCheckBetweenSelected(this MonoGridControl grid, string checkedColumn)
		{
			// Flags a range bounded by flagged rows around the active row: the first pass finds
			// startRow and endRow, the second sets every row between them, both ends included.
			// With no active data row nothing runs.
			MonoGridRow activeRow = grid.ActiveRow;
			if (activeRow != null && activeRow.IsDataRow)
			{
				try
				{
					MonoGridColumn checkedCol = !string.IsNullOrEmpty(checkedColumn) ? grid.Columns[checkedColumn] : GetCheckedColumn(grid);
					if (checkedCol == null) return;

					//Ищем начальную и конечную ссылки
					int countChecked = 0; //количество отмеченных чеком
					bool startCheck = false; //набрасывает ли уже чек
					MonoGridRow startRow = null; //начало диапазона
					MonoGridRow endRow = null; //конец диапазона
					// Going by the transitions below: 1 and 2 are entered at the active row when
					// nothing flagged came before it (2 if the active row is flagged). 3 means a
					// flagged row was seen before the active one. 4 and 5 are entered at the
					// active row from 3 (5 if it is flagged), and 6 ends the scan once a range
					// around the active row is found.
					int localState = 0;
					bool stopSearch = false;
					//Состояния:
					//0 - нет выделенных документов
					//1 - идем до активного документа, предыдущих отмеченных не было
					//2 - идем до активного документа, предыдущий отмеченный был
					//3 - после активного документа, предыдущих отмеченных не было
					//4 - после активного документа, предыдущий отмеченный был
					//5 - конечный документ найден, обработка прекращается
					foreach (MonoGridRow row in grid.Rows)
					{
						bool isChecked = GetCheckedValue(row, checkedCol);
						if (isChecked)
						{
							countChecked++;
						}
						if (row == activeRow)
						{
							switch (localState)
							{
								case 0:
									if (isChecked)
									{
										// The active row is flagged and nothing above it is, so it
										// opens the range.
										localState = 2;
										startRow = row;
									}
									else localState = 1;
									break;
								case 3:
									if (isChecked)
									{
										// The active row is flagged after flagged rows above it:
										// the nearest flagged row above becomes the start, and the
										// active row the end. The loop keeps going only to cancel
										// if another flagged row follows.
										localState = 5;
										if (null != endRow) startRow = endRow;
										endRow = row;
									}
									else localState = 4;
									break;
							}
						}
						else if (isChecked)
						{
							switch (localState)
							{
								case 0:
									localState = 3;
									startRow = row;
									break;
								case 1:
									// After an unflagged active row with nothing flagged above it,
									// the first two flagged rows below become the range, and a
									// third one cancels.
									if (null == startRow) startRow = row;
									else if (null == endRow) endRow = row;
									else return; //более 2х крайних - выделения не произойдет
									break;
								case 2:
									// The active row opened the range, so the next flagged row
									// below it closes it and the scan stops.
									endRow = row;
									stopSearch = true;
									break;
								case 3:
									// Before the active row, only the last two flagged rows are
									// kept, sliding start and end downward; state 3 is entered
									// with startRow already set.
									if (null == startRow) startRow = row;
									else
									{
										if (null != endRow) startRow = endRow;
										endRow = row;
									}
									break;
								case 4:
									// The nearest flagged row above the active row becomes the
									// start, or the only flagged row if just one was above; this
									// row becomes the end.
									if (null != endRow) startRow = endRow;
									endRow = row;
									localState = 6;
									stopSearch = true;
									break;
								case 5:
									return; //конечный документ уже найден - выделения не произойдет
							}
						}
						// countChecked stops growing at this break, which matters only for the
						// state 4 check below.
						if (stopSearch) break;
					}
					// States 0 and 3 can only remain if the loop never reached the active row;
					// states 5 and 6 fall through to the null check.
					switch (localState)
					{
						case 0:
						case 3:
							return;
						case 1:
						case 2:
							// States 1 and 2 need a closing flagged row below the active one;
							// without it nothing is flagged.
							if (null == endRow) return;
							break;
						case 4:
							// A remaining state 4 means nothing was flagged below the active row;
							// the range is then taken only when exactly two rows are flagged, both
							// above it, and it spans between those two.
							if (2 != countChecked) return; //Только 2 отмеченных документа
							break;
					}
					if (null == startRow || null == endRow) return;

					//выделяем с начальной строки до конечной
					foreach (MonoGridRow row in grid.Rows)
					{
						// Rows before startRow are skipped; the loop breaks right after endRow, so
						// rows outside the range keep their values.
						if (row == startRow) startCheck = true;

						if (startCheck)
						{
							string val = row.Cells[checkedCol].Value.ToString();
							row.Cells[checkedCol].Value = true;
							if (CellChecked != null && val != row.Cells[checkedCol].Value.ToString())
							{
								CellChecked(grid, new MonoCellEventArgs(row.Cells[checkedCol]));
							}
						}
						if (row == endRow)
						{
							break; //конец диапазона
						}
					}
				}
				finally
				{
					if (BatchCellCheckFinished != null)
					{
						BatchCellCheckFinished(grid);
					}
				}
			}
		}

		#endregion методы чекинга

		/// <summary>
		/// Определить ссылку активной строки
		/// </summary>
		/// <returns>Ссылка активной строки</returns>
		public static string GetActiveLink(this MonoGridControl grid, string closeCode)
		{
			// An empty or null closeCode returns null without touching the active row.
			if (string.IsNullOrEmpty(closeCode))
			{
				return null;
			}
			// Same single-row rule as GetCheckedRows: the only row becomes active when none is.
			if (grid.ActiveRow == null && grid.Rows.Count == 1)
			{
				grid.ActiveRow = grid.Rows[0];
			}
			MonoGridRow activeRow = grid.ActiveRow;
			if (activeRow == null || !activeRow.IsDataRow)
			{
				return null;
			}

			MonoColumnsCollection columns = activeRow.Control.Columns;
			MonoGridColumn column = columns.Exists(closeCode) ? columns[closeCode] : null;
			if (column == null)
			{
				return null;
			}
			// Returns the normalized link of the active data row, or null when the grid lacks the
			// column or the row has no such cell.
			return activeRow.Cells != null && activeRow.Cells[column] != null ? Utilities.ToGuidString(activeRow.Cells[column.Key].Value, CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataSourceType) : null;
		}

		/// <summary>
		/// Получить список ссылок содержащихся в гриде
		/// </summary>
		/// <returns>Коллекция ссылок integer</returns>
		public static List<int> GetLinks(this MonoGridControl grid, string closeCode)
		{
			if (string.IsNullOrEmpty(closeCode))
			{
				// Unlike GetActiveLink, an empty closeCode throws here.
				throw new Exception("Не определен закрытый код.");
			}
			List<int> result = new List<int>();
			MonoGridColumn column = grid.Columns.IndexOf(closeCode) < 0 ? null : grid.Columns[closeCode];

			foreach (MonoGridRow row in grid.Rows)
			{
				int addr;
				// Only values that parse as int are collected, in grid order; other values are
				// skipped.
				string val = row.Cells[column.Key].Value.ToString();

				if (int.TryParse(val, out addr))
				{
					result.Add(addr);
				}
			}
			return result;
		}

		/// <summary>
		/// Получить отмеченные строки
		/// </summary>
		public static List<DataRow> GetCheckedDataRows(this MonoGridControl grid, string column)
		{
			return GetCheckedDataRows(grid, column, true);
		}

		/// <summary>
		/// Получить отмеченные строки
		/// </summary>
		/// <param name="grid"></param>
		/// <param name="column">имя столбца значений флагов</param>
		/// <param name="includeActiveRow"></param>
		/// <returns></returns>
		public static List<DataRow> GetCheckedDataRows(this MonoGridControl grid, string column, bool includeActiveRow)
		{
			grid.Invalidate();
			// Rows are read from the bound DataTables rather than from grid rows, so every
			// non-deleted table row with a set flag is returned, including rows a DataView filter
			// hides.
			var result = GetCheckedDataRows(grid.DataSource, column);
			if (result.Count == 0)
			{
				if (includeActiveRow)
				{
					if (grid.ActiveRow == null && grid.Rows.Count == 1)
					{
						grid.ActiveRow = grid.Rows[0];
					}
					MonoGridRow activeRow = grid.ActiveRow;
					if ((activeRow != null) && (activeRow.IsDataRow))
					{
						// The fallback adds the active row's backing DataRow; GetDataRow gives
						// null when that row is not bound through a DataRowView.
						result.Add(GetDataRow(activeRow));
					}
				}
			}
			return result;
		}

		public static List<DataRow> GetCheckedDataRows(object dataSource, string column)
		{
			List<DataRow> result = new List<DataRow>();
			List<DataTable> tables = GetTables(dataSource);
			foreach (DataTable table in tables)
			{
				GetCheckedDataRows(result, table, column);
			}
			return result;
		}

		private static void GetCheckedDataRows(ICollection<DataRow> rows, DataTable table, string column)
		{
			// Tables without the column contribute nothing; with a DataSet, each table is searched
			// on its own.
			if (!table.Columns.Contains(column)) return;
			foreach (DataRow row in table.Rows)
			{
				if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
				{
					continue;
				}
				// DBNull is logged and the row counts as unflagged; other values go through
				// Convert.ToBoolean, so true or a nonzero number counts as flagged.
				if (row[column] == DBNull.Value)
				{
					ErrorHelper.LogError("GridUtils.GetCheckedDataRows: в checked колонке обнаружен DBNull");
				}
				else if (Convert.ToBoolean(row[column]))
				{
					rows.Add(row);
				}
			}
		}

		/// <summary>
		/// Возвращает отмеченную колонку
		/// </summary>
		/// <param name="grid"></param>
		/// <returns></returns>
		public static MonoGridColumn GetCheckedColumn(this MonoGridControl grid)
		{
			if (grid == null)
				return null;
			// The Tag is set by SetColumnProperties; a Tag of another type is ignored.
			if (grid.Columns.Tag is MonoGridColumn)
			{
				return (MonoGridColumn)grid.Columns.Tag;
			}
			// Fallback when no flag column was recorded; null if the grid has no "CHECKED" column
			// either.
			return grid.Columns.IndexOf("CHECKED") < 0 ? null : grid.Columns["CHECKED"];
		}

		/// <summary>
		/// Возвращает отмеченные ссылки в гриде
		/// </summary>
		public static List<string> GetCheckedLinks(this MonoGridControl grid, string closeCode)
		{
			return GetCheckedLinks(grid, closeCode, true);
		}

		/// <summary>
		/// Возвращает отмеченные ссылки в гриде
		/// </summary>
		public static List<string> GetCheckedLinks(this MonoGridControl grid, string closeCode, bool includeActiveRow)
		{
			if (string.IsNullOrEmpty(closeCode))
			{
				// An empty closeCode gives an empty list, not null.
				return new List<string>();
			}
			var result = GetCheckedValues(grid, new[] { closeCode }, includeActiveRow);

			// Only the single requested column is read; rows whose link is null or empty are
			// dropped.
			return result.Where(list => list.Count > 0 && !string.IsNullOrEmpty(list[0])).Select(list => list[0]).ToList();
		}

		/// <summary>
		/// Возвращает отмеченные значения в гриде
		/// </summary>
		public static List<List<string>> GetCheckedValues(this MonoGridControl grid, string[] columns, bool includeActiveRow)
		{
			List<List<string>> result = new List<List<string>>();
			// Rows are picked by the recorded flag column, never by any of the requested columns.
			MonoGridColumn checkedCol = GetCheckedColumn(grid);

			foreach (MonoGridRow row in grid.Rows)
			{
				if (!row.IsDataRow) continue;
				if (!GetCheckedValue(row, checkedCol)) continue;

				List<string> rowResult = new List<string>();
				foreach (string column in columns)
				{
					// Each inner list lines up with the columns array by position; a null or
					// unknown name leaves null in that slot, so {"ID", "X"} with no X column gives
					// {id, null}.
					var col = column != null && grid.Columns.IndexOf(column) >= 0 ? grid.Columns[column] : null;

					rowResult.Add(col != null
						? Utilities.ToGuidString(row.Cells[col.Key].Value, CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataSourceType)
						: null);
				}

				result.Add(rowResult);
			}

			// As in GetCheckedRows, the active row is used only when nothing is flagged.
			if (result.Count == 0)
			{
				if (includeActiveRow)
				{
					if (grid.ActiveRow == null && grid.Rows.Count == 1)
					{
						grid.ActiveRow = grid.Rows[0];
					}
					var activeRow = grid.ActiveRow;
					if (activeRow != null && activeRow.IsDataRow)
					{
						try
						{
							List<string> rowResult = new List<string>();

							foreach (string column in columns)
							{
								var col = column != null && grid.Columns.IndexOf(column) >= 0 ? grid.Columns[column] : null;
								rowResult.Add(col != null
									? Utilities.ToGuidString(activeRow.Cells[col.Key].Value, CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataSourceType)
									: null);
							}

							result.Add(rowResult);
						}
						catch
						{ }//если не нашли ячейку по ключу вернём пустой массив
					}
				}
			}
			return result;
		}

		#region методы чекинга
		/// <summary>
		/// Проверить документы с начала грида до текущей
		/// </summary>
		public static void GridCheckFromStartTillCurrent(this MonoGridControl grid)
		{
			GridCheckFromStartTillCurrent(grid, null);
		}

		public static void GridCheckFromStartTillCurrent(this MonoGridControl grid, string checkedColumn)
		{
			MonoGridRow activeRow = grid.ActiveRow;
			if (activeRow != null && activeRow.IsDataRow)
			{
				try
				{
					MonoGridColumn checkedCol = !string.IsNullOrEmpty(checkedColumn) ? grid.Columns[checkedColumn] : GetCheckedColumn(grid);
					if (checkedCol == null) return;

					// Rows from the first one down to and including the active row are set to
					// true; if the active row is never met, every row is set.
					foreach (MonoGridRow row in grid.Rows)
					{
						string val = row.Cells[checkedCol].Value.ToString();
						row.Cells[checkedCol].Value = true;
						if (CellChecked != null && val != row.Cells[checkedCol].Value.ToString())
						{
							CellChecked(grid, new MonoCellEventArgs(row.Cells[checkedCol]));
						}

						if (row == activeRow)
						{
							break;
						}
					}
				}
				finally
				{
					if (BatchCellCheckFinished != null)
					{
						BatchCellCheckFinished(grid);
					}
				}
			}
		}

		/// <summary>
		/// Возвращает состояние чека
		/// </summary>
		private static bool GetCheckedValue(this MonoGridRow row, MonoGridColumn column)
		{
			// Non-data rows and DBNull read as unflagged; anything else is converted to int, so
			// true gives 1 and counts, while false or 0 does not.
			if (null == row || !row.IsDataRow) return false;
			return row.Cells[column].Value != DBNull.Value &&
				   Convert.ToInt32(row.Cells[column].Value) != 0;
		}

		#endregion методы чекинга
		public static List<DataTable> GetTables(this object dataSource)
		{
			List<DataTable> result = new List<DataTable>();

			// A grid is unwrapped to its DataSource before the type checks.
			MonoGridControl grid = dataSource as MonoGridControl;
			if (grid != null)
			{
				dataSource = grid.DataSource;
			}

			// A DataView contributes its underlying Table, a DataTable itself and a DataSet all
			// its tables in order.
			DataView dataView = dataSource as DataView;
			if (dataView != null)
			{
				result.Add(dataView.Table);
			}

			DataTable table = dataSource as DataTable;
			if (table != null)
			{
				result.Add(table);
			}

			DataSet dataSet = dataSource as DataSet;
			if (dataSet != null)
			{
				result.AddRange(dataSet.Tables.Cast<DataTable>());
			}

			// Anything else, null included, is logged and gives an empty list.
			if (dataView == null && table == null && dataSet == null)
			{
				Loggers.Main.Error("GetTables: Некорректный параметр DataSource");
			}

			return result;
		}

		/// <summary>
		/// Вернуть ссылку на источник данных для строки грида
		/// </summary>
		public static DataRow GetDataRow(this MonoGridRow urow)
		{
			// Only rows bound through a DataRowView yield a DataRow; a null row or any other
			// binding gives null.
			return urow != null && urow.GetCustomTypeDescriptor() != null && urow.GetCustomTypeDescriptor() is DataRowView ? ((DataRowView)urow.GetCustomTypeDescriptor()).Row : null;
		}

		public static MonoGridRow GetRowByLink(this MonoGridControl grid, string closeCode, object link)
		{
			if (string.IsNullOrEmpty(closeCode))
			{
				throw new Exception("Не определен закрытый код.");
			}
			if (null == link)
			{
				throw new Exception("Не задано значение закрытого кода.");
			}
			// The link is normalized once and compared with each data row's normalized cell; the
			// first match is returned, or null when no row matches.
			var slink = Utilities.ToGuidString(link, CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataSourceType);
			return grid.Rows
				.Where(urow => urow.IsDataRow)
				.Where(urow => urow.Cells.HasCell(closeCode))
				.Where(urow => slink == Utilities.ToGuidString(urow.Cells[closeCode].Value, CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataSourceType))
				.FirstOrDefault();
		}

		public static string SetColumnProperties(this MonoGridControl ultraGrid, bool hideChecked, bool readOnly)
		{
			return SetColumnProperties(ultraGrid, hideChecked, readOnly, true);
		}

		public static string SetColumnProperties(this MonoGridControl ultraGrid, bool hideChecked, bool readOnly, bool setCheckedColumn)
		{
			return SetColumnProperties(ultraGrid, hideChecked, readOnly, ultraGrid.Columns, setCheckedColumn);
		}

		private static string SetColumnProperties(MonoGridControl ultraGrid, bool hideChecked, bool readOnly, MonoColumnsCollection columns, bool setCheckedColumn)
		{
			ultraGrid.Update();
			MonoGridColumn checkedColumn = null;
			bool firstCheckedColumn = true;

			foreach (var column in columns)
			{
				if (readOnly)
				{
					// Read-only columns still allow activation, so cells can be selected.
					column.CellActivation = MonoActivation.ActivateOnly;
				}
				// Every column not excluded from the chooser is made visible, so earlier hidden
				// states are reset here.
				if (!column.ExcludeFromColumnChooser)
				{
					column.Hidden = false;
				}
				// This runs after the unhide step, so "~H_" columns stay hidden and are also
				// removed from the column chooser.
				if (column.Header.Caption.StartsWith("~H_"))
				{
					column.Hidden = true;
					column.ExcludeFromColumnChooser = true;
				}
				// Prefixes are tested in turn on the current caption, so stripping "~IMG_" can
				// expose a "~CHK_": "~IMG_~CHK_Flag" ends up as a checkbox column captioned
				// "Flag".
				if (column.Header.Caption.StartsWith("~IMG_"))
				{
					column.Header.Caption = column.Header.Caption.Substring("~IMG_".Length);
				}
				if (column.Header.Caption.StartsWith("~CHK_"))
				{
					column.Style = MonoGridColumnStyle.CheckBox;
					column.Header.Caption = column.Header.Caption.Substring("~CHK_".Length);
					// hideChecked hides only the first flag column; later "~CHK_" columns stay
					// visible.
					if (hideChecked)
					{
						if (firstCheckedColumn)
						{
							column.Hidden = true;
						}
					}
					// The first "~CHK_" column is the one whose key is returned.
					if (firstCheckedColumn && setCheckedColumn)
					{
						checkedColumn = column;
					}
					firstCheckedColumn = false;
				}
				column.AllowRowSummaries = IsAllowSummaryColumn(column);
			}
			// The check column is recorded for GetCheckedColumn; none found clears an earlier one.
			if (setCheckedColumn) columns.Tag = checkedColumn;

			// Returns an empty string, not null, when no flag column was recorded.
			if (checkedColumn != null)
			{
				return checkedColumn.Key;
			}
			return string.Empty;
		}

		/// <summary>
		/// Настройка значений полей
		/// </summary>
		/// <param name="ultraGrid"></param>
		/// <param name="hideChecked"></param>
		/// <param name="readOnly"></param>
		/// <param name="visibleColumns">ключи - имя колонки, значения - что выводить</param>
		public static void SetColumnPropertiesMultiBand(this MonoGridControl ultraGrid, bool hideChecked, bool readOnly, Dictionary<string, string> visibleColumns)
		{
			SetColumnPropertiesMultiBand(ultraGrid, hideChecked, readOnly, visibleColumns, false);
		}

		public static void SetColumnPropertiesMultiBand(this MonoGridControl ultraGrid, bool hideChecked, bool readOnly, Dictionary<string, string> visibleColumns, bool withIndex)
		{
			// The full setup runs first, so the captions matched below no longer carry their
			// prefixes.
			SetColumnProperties(ultraGrid, hideChecked, readOnly, true);

			foreach (MonoGridColumn column in ultraGrid.Columns)
			{
				var columnCaption = column.Header.Caption;
				// Captions are looked up as they are, then upper-cased; caption "Name" matches a
				// key "NAME". A column found under neither is hidden and removed from the chooser,
				// the flag column included unless its caption is a key.
				if (visibleColumns.ContainsKey(columnCaption))
				{
					column.Header.Caption = visibleColumns[columnCaption];
				}
				else
				{
					columnCaption = column.Header.Caption.ToUpper();
					if (visibleColumns.ContainsKey(columnCaption))
					{
						column.Header.Caption = visibleColumns[columnCaption];
					}
					else
					{
						column.Hidden = true;
						column.ExcludeFromColumnChooser = true;
					}
				}
			}
		}
		/*
		 * Методы для сохранения в профиле отображения грида
		 */
		/// <summary>
		/// Сохранить настройки грида
		/// </summary>
		/// <param name="grid">Грид для сохранения</param>
		/// <param name="key">Ключ для сохранения</param>
		/// <param name="invMask">Маска настроек</param>
		public static void SaveProfile(this MonoGridControl grid, string key, GridSettingsMask invMask)
		{
			// Stored under "GRID_" plus the key, the same form LoadProfile and ClearProfile build.
			GridProfile.Add(string.Format("GRID_{0}", key), GetGridSettings(grid, invMask));
		}

		/// <summary>
		/// Удаляет из хранилища настройки грида
		/// </summary>
		public static void ClearProfile(string key)
		{
			GridProfile.Remove(string.Format("GRID_{0}", key));
		}

		/// <summary>
		/// Сохранить настройки грида
		/// </summary>
		/// <param name="grid">Грид для сохранения</param>
		/// <param name="key">Ключ для сохранения</param>
		public static void SaveProfile(this MonoGridControl grid, string key)
		{
			SaveProfile(grid, key, GridSettingsMask.Unknown);
		}

		/// <summary>
		/// Загрузить настройки грида
		/// </summary>
		/// <param name="grid">Грид для загрузки</param>
		/// <param name="key">Ключ для загрузки</param>
		/// <returns>Загружены ли настройки</returns>
		public static bool LoadProfile(this MonoGridControl grid, string key)
		{
			return LoadProfile(grid, key, GridSettingsMask.Unknown);
		}

		/// <summary>
		/// Загрузить настройки грида
		/// </summary>
		/// <param name="grid">Грид для загрузки</param>
		/// <param name="key">Ключ для загрузки</param>
		/// <param name="invMask">Маска настроек</param>
		/// <returns>Загружены ли настройки</returns>
		public static bool LoadProfile(this MonoGridControl grid, string key, GridSettingsMask invMask)
		{
			string fullKey = string.Format("GRID_{0}", key);
			bool result = false;
			try
			{
				// Get returning null leaves the result false and the grid untouched.
				GridSettings gridSettings = GridProfile.Get(fullKey);
				if (null != gridSettings)
				{
					SetGridSettings(grid, gridSettings, invMask);
					// True only when an entry existed and SetGridSettings returned without
					// throwing.
					result = true;
				}
			}
			catch (Exception)
			{
				// An entry that fails to read or apply is deleted, so the next load finds nothing,
				// and false is returned.
				GridProfile.Remove(fullKey);
			}

			return result;
		}

		private class ComparerClass : IComparer
		{
			int IComparer.Compare(Object x, Object y)
			{
				// Orders GridSettingsBandColumn items by their order field, ascending; an item of
				// any other type throws InvalidCastException.
				return ((GridSettingsBandColumn)x).order.CompareTo(((GridSettingsBandColumn)y).order);
			}
		}

		private class SortingComparerClass : IComparer
		{
			int IComparer.Compare(Object x, Object y)
			{
				// Same as ComparerClass but by sorting_order, ascending.
				return ((GridSettingsBandColumn)x).sorting_order.CompareTo(((GridSettingsBandColumn)y).sorting_order);
			}
		}

		/// <summary>
		/// Сохранение состояния грида
		/// </summary>
		/// <param name="grid">Грид</param>
		/// <param name="invMask">Маска настроек</param>
		/// <returns>Сохраненное состояние с указанными параметрами</returns>
		public static GridSettings GetGridSettings(this MonoGridControl grid, GridSettingsMask invMask)
		{
			// A null grid is rejected with ArgumentNullException naming "grid".
			if (grid == null)
			{
				throw new ArgumentNullException("grid", "Не инициализирован грид");
			}

			GridSettings gridSettings = new GridSettings()
			{
				EnabledGroup = GridSettings.DefaultableBoolean.False
			};

			return gridSettings;
		}

		/// <summary>
		/// Применить к гриду сохраненное состояние
		/// </summary>
		/// <param name="grid">Грид</param>
		/// <param name="gridSettings">Сохраненное состояние</param>
		/// <param name="invMask">Маска настроек</param>
		public static void SetGridSettings(this MonoGridControl grid, GridSettings gridSettings, GridSettingsMask invMask)
		{
			// Both arguments are required; either being null throws ArgumentNullException naming
			// it.
			if (grid == null)
			{
				throw new ArgumentNullException("grid", "Не инициализирован грид");
			}
			if (gridSettings == null)
			{
				throw new ArgumentNullException("gridSettings", "Не инициализированы настройки грида");
			}
		}
	}
}
