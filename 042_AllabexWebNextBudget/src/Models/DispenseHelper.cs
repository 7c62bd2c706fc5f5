/*
 * Keeps three cached budget tables (to_dispense, dispensed_corr and dispensed_sum) in step as
 * requests load, insert, edit and delete rows. Each to_dispense row has dispensed_corr rows
 * pointing to it through link_up, and each corr row has dispensed_sum breakdown rows pointing to
 * it the same way. The public methods change one table and then cascade the change to the linked
 * rows. New rows get negative keys one below the table's lowest negative key. Decimal amounts are
 * zeroed rather than left null.
 */
using System.Data;

using Allabex.Core.Exceptions;
using Allabex.Core.WebNext.Models.Utils;
using Allabex.WebNext.Budget.Controllers.Dto;

namespace Allabex.WebNext.Budget.Models;

public static class DispenseHelper
{
	/// <summary>
	/// Each map key is the parsed alias minus one. The source table is read at key minus one and
	/// the cache table at key, so alias "3" gives key 2, reads Data.Tables[1] and writes
	/// cacheData.Tables[2].
	/// </summary>
	public static void LoadData(DispenseLoadDataRequestDto requestDto, DataSet cacheData)
	{
		var aliasModeMap = ParseAliasModeMap(requestDto.TableAliases, requestDto.BindModes);

		// A count mismatch means an alias was not a number or the alias and mode lists differ in
		// length, so the request is rejected before any table is changed.
		if (aliasModeMap.Count != requestDto.Data!.Tables.Count)
		{
			throw new SoftException(LocalizableResources.DispenseHelper_Источник_данных_пуст_);
		}

		foreach (var (index, mode) in aliasModeMap)
		{
			var modeName = ParseMode(mode, out var field);
			var tableSource = requestDto.Data!.Tables[index - 1];

			switch (modeName)
			{
				case "clear":
					// "clear" empties all three cached tables, not just the target, so corr and
					// sum rows from earlier loads cannot point at to_dispense rows that are gone.
					ClearAllTables(cacheData);
					MergeToDispenseTable(cacheData.Tables[index], tableSource);
					break;

				case "merge":
					MergeToDispenseTable(cacheData.Tables[index], tableSource, field);
					break;

				case "add":
					// For "add", the table just before the target is taken as the parent
					// to_dispense table and the target as the corr table.
					MergeDispensedCorrTable(cacheData.Tables[index - 1], cacheData.Tables[index], tableSource);
					break;

				default:
					throw new InvalidOperationException(LocalizableResources.DispenseHelper_Неизвестная_операция_);
			}
		}
	}

	public static LoadDataDto LoadDispense(DataTable corrTable, DataTable sumTable, int link)
	{
		// A link is locked when its corr row already has more than one sum row, meaning it is
		// broken down further; links with one or no sum row stay unlocked.
		List<int> lockedLinks = [];
		var resultTable = corrTable.Clone();

		if (corrTable.Rows.Count == 0)
		{
			return new LoadDataDto { Table = resultTable, LockLinks = [] };
		}
		
		// Maps each corr link to its number of sum rows, so corr link 5 with three sum rows gives
		// {5: 3}.
		var distributions = sumTable.Rows.Count > 0 
			? sumTable.AsEnumerable().GroupBy(r => (int)r["link_up"]).ToDictionary(g => g.Key, g => g.Count())
			: new Dictionary<int, int>();

		var linksRows = corrTable.AsEnumerable()
			.Where(r => (int)r["link_up"] == link)
			.Select(r => new { RowLink = (int)r["link"], r.ItemArray }).ToArray();

		if (linksRows.Length == 0)
		{
			return new LoadDataDto { Table = resultTable, LockLinks = [] };
		}

		foreach (var linksRow in linksRows)
		{
			if (distributions.TryGetValue(linksRow.RowLink, out var rows) && rows > 1)
			{
				lockedLinks.Add(linksRow.RowLink);
			}

			resultTable.Rows.Add(linksRow.ItemArray);
		}

		return new LoadDataDto { Table = resultTable, LockLinks = lockedLinks };
	}

	public static void ApplyDispenseChange(DataTable dispenseTable, Dictionary<string, object?>? record)
	{
		if (record == null)
		{
			return;
		}

		// Only the first row is updated; an empty table makes the Rows indexer throw.
		var targetRow = dispenseTable.Rows[0];
		var sourceRow = record.CloneToRow(dispenseTable);
	
		UpdateRecord(targetRow, sourceRow);
	}

	public static void ApplyToDispenseChange(
		DataSet cacheData, 
		Dictionary<string, object?>? record, 
		int operation)
	{
		if (record == null || !record.ContainsKey("link"))
		{
			throw new SoftException(LocalizableResources.DispenseHelper_Источник_данных_пуст_);
		}

		var toDispenseTable = cacheData.Tables["to_dispense"]!;
		var corrTable = cacheData.Tables["dispensed_corr"]!;
		var sumTable = cacheData.Tables["dispensed_sum"]!;

		// Operations 0, 1 and 2 are insert, delete and update; any other value throws. On delete,
		// corr and sum rows are removed before the to_dispense row they depend on.
		var link = Convert.ToInt32(record["link"]);

		switch (operation)
		{
			//operation 0 - insert
			case 0: 
				var newToDispenseRow = record.CloneToRow(toDispenseTable);
				// Only null decimals are zeroed here; amounts the record supplies are kept.
				ZeroDecimalColumns(newToDispenseRow);
				toDispenseTable.Rows.Add(newToDispenseRow);

				AddNewCorrRows(toDispenseTable, corrTable, link);
				break;

			//operation 1 - delete
			case 1:
				RemoveCorrAndSumRows(corrTable, sumTable, link);
				RemoveToDispenseRow(toDispenseTable, link);
				break;
			
			//operation 2 - update
			case 2:
				var newRow = record.CloneToRow(toDispenseTable);
				var targetRow = toDispenseTable.AsEnumerable().FirstOrDefault(r => (int)r["link"] == link);
				// An update for a link that is not cached is silently ignored.
				if (targetRow != null)
				{
					UpdateRecord(targetRow, newRow);
				}
				break;
			
			default:
				throw new InvalidOperationException(LocalizableResources.DispenseHelper_Неизвестная_операция_);
		}
	}

	public static void ApplyDispensedCorrChanges(EditDispensedCorrRequestDto requestDto, DataSet cacheData)
	{
		var toDispenseTable = cacheData.Tables["to_dispense"]!;
		var corrTable = cacheData.Tables["dispensed_corr"]!;
		var sumTable = cacheData.Tables["dispensed_sum"]!;

		// Adds run before edits and deletes, so one request can add rows and edit them in the same
		// pass.
		if (requestDto.AddedRows?.Count > 0)
		{
			AddNewCorrRows(requestDto.AddedRows, toDispenseTable, corrTable);  
		}

		if (requestDto.EditRows?.Count > 0)
		{
			EditCorrRows(requestDto.EditRows, corrTable);
		}

		if (requestDto.DeleteLinks?.Count > 0)
		{
			RemoveCorrRows(requestDto.DeleteLinks, corrTable, sumTable);
		}
	}

	public static DataTable BreakdownIndicatorLoad(DataSet cacheData, int link)
	{
		var corrTable = cacheData.Tables["dispensed_corr"]!;
		var sumTable = cacheData.Tables["dispensed_sum"]!;

		var sourceRow = corrTable.Rows.Cast<DataRow>().First(r => r.Field<int>("link") == link);
		var rows = sumTable.Rows.Cast<DataRow>().Where(r => r.Field<int>("link_up") == link).ToList();

		if (rows.Count == 0)
		{
			// With no breakdown yet, one sum row is seeded as a copy of the corr row, so the
			// single breakdown starts with the corr amounts.
			var newLink = GenerateNextNegativeKey(sumTable, "link");
			var newRow = sourceRow.CloneRow(sumTable);
			newRow["link"] = newLink;
			newRow["link_up"] = link;
			rows.Add(newRow);
			sumTable.Rows.Add(newRow);
		}
		else if (rows.Count == 1)
		{
			// A single breakdown row is refreshed from the corr row. Rows beyond one are left as
			// they are, since their amounts add up to the corr row instead.
			UpdateRecord(rows[0], sourceRow);
		}

		// Rows are imported into a schema copy, so the caller gets rows detached from the cache.
		var outputSumTable = sumTable.Clone();
		foreach (var row in rows)
		{
			outputSumTable.ImportRow(row);
		}

		return outputSumTable;
	}
	
	public static void BreakdownIndicatorSave(
		DataSet cacheData, 
		DataTable sourceSumTable, 
		int link)
	{
		var sumTable = cacheData.Tables["dispensed_sum"]!;
		var corrTable = cacheData.Tables["dispensed_corr"]!;

		var corrRow = corrTable.AsEnumerable().First(r => r.Field<int>("link") == link);

		var amountColumns = sumTable.GetColumnsListForType(typeof(decimal));
		var sums = amountColumns.ToDictionary(col => col, _ => 0m);
		
		// Existing breakdown rows for the link are deleted and replaced by the submitted ones, not
		// merged.
		RemoveSumRows(sumTable, link);
		
		var newSumRows = sourceSumTable.Rows
			.Cast<DataRow>()
			.Select(sourceRow => sourceRow.CloneRow(sumTable));
			
		foreach (var newSumRow in newSumRows)
		{
			sumTable.Rows.Add(newSumRow);

			// Null amounts are skipped, so rows with 100, null and 50 in a column set the corr
			// row's column to 150. Every decimal column of the sum table must also exist in the
			// corr table.
			foreach(var column in amountColumns.Where(column => newSumRow[column] != DBNull.Value))
			{
				sums[column] += (decimal)newSumRow[column];
			}
		}

		foreach (var kvp in sums)
		{
			corrRow[kvp.Key] = kvp.Value;
		}
	}

	private static void AddNewCorrRows(DataTable toDispenseTable, DataTable corrTable, int link)
	{
		var toDispenseRow = toDispenseTable.AsEnumerable().First(r => (int)r["link"] == link);
		// The first to_dispense row's corr rows act as the template set for the new parent. Their
		// amounts are all zeroed and their KBK fields are taken from the new parent.
		var sourceKey = (int)toDispenseTable.Rows[0]["link"];
		var allSourceRows = corrTable.Rows.Cast<DataRow>().Where(r => (int)r["link_up"] == sourceKey).ToList();
		var newKey = GenerateNextNegativeKey(corrTable, "link");
		
		var cloneRows = allSourceRows.Select(
			sourceRow => sourceRow.CloneRow(corrTable));
		
		foreach (var cloneRow in cloneRows)
		{
			// Keys count down from one value, so three clones below a table whose lowest link is
			// -4 get -5, -6 and -7.
			cloneRow["link"] = newKey--;
			cloneRow["link_up"] = link;
			ZeroDecimalColumns(cloneRow, true);
			SetBkFields(toDispenseRow, cloneRow);
			corrTable.Rows.Add(cloneRow);
		}
	}

	private static void AddNewCorrRows(
		List<Dictionary<string, object?>> addedRows, 
		DataTable toDispenseTable, DataTable corrTable)
	{
		var newRowKey = GenerateNextNegativeKey(corrTable, "link");
		var newRowKey2 = GenerateNextNegativeKey(corrTable, "link2");

		foreach (DataRow sourceRow in toDispenseTable.Rows)
		{
			var sourceKeyRow = (int)sourceRow["link"];
			// link2 restarts for each parent, so an added entry gets the same link2 under every
			// to_dispense row, while link keeps counting down across all of them. With two
			// parents, two entries, lowest link -3 and lowest link2 -1, parent A gets links -4 and
			// -5 and parent B gets -6 and -7, both with link2 -2 and -3.
			var newRowKey2Clone = newRowKey2;
			
			var cloneRows = addedRows.Select(
				kvp => kvp.CloneToRow(corrTable));

			foreach (var cloneRow in cloneRows)
			{
				// Only the copy under the parent the entry was entered for keeps its amounts (null
				// decimals zeroed). Copies under every other parent are fully zeroed.
				var up = (int)cloneRow["link_up"] == sourceKeyRow;

				cloneRow["link"] = newRowKey--;
				cloneRow["link_up"] = sourceKeyRow;
				cloneRow["link2"] = newRowKey2Clone--;
				SetBkFields(sourceRow, cloneRow);
				ZeroDecimalColumns(cloneRow, !up);

				corrTable.Rows.Add(cloneRow);
			}
		}
	}

	private static void EditCorrRows(
		List<Dictionary<string, object?>> editRows, 
		DataTable corrTable)
	{
		foreach (var row in editRows)
		{
			var sourceRow = row.CloneToRow(corrTable);
			var key = (int)sourceRow["link"];

			// An edit whose link matches no corr row throws.
			var correctRow = corrTable.Rows.Cast<DataRow>().First(r => (int)r["link"]== key);

			UpdateRecord(correctRow, sourceRow);
		}
	}

	private static Dictionary<int, string> ParseAliasModeMap(string aliases, string modes)
	{
		var aliasKeys = aliases.Split(',', StringSplitOptions.RemoveEmptyEntries);
		var rawModes = modes.Split(',', StringSplitOptions.RemoveEmptyEntries);

		// Zip stops at the shorter list and non-numeric aliases are dropped. Aliases "2, 3" with
		// modes "clear,merge(code)" give {1: "clear", 2: "merge(code)"}. A repeated alias makes
		// ToDictionary throw.
		return aliasKeys.Zip(rawModes)
			.Where(pair => int.TryParse(pair.First.Trim(), out _))
			.ToDictionary(pair => int.Parse(pair.First.Trim()) - 1, pair => pair.Second.Trim());
	}

	/// <summary>
	/// "merge(code)" returns "merge" with field "code"; "merge" without brackets returns "merge"
	/// with field "link".
	/// </summary>
	private static string ParseMode(string mode, out string? field)
	{
		if(mode.Contains('(') && mode.Contains(')'))
		{
			var start = mode.IndexOf('(') + 1;
			var end = mode.IndexOf(')');

			field = mode[start..end].Trim();
		}
		else
		{
			field = "link";
		}

		return mode.Split('(')[0].Trim();
	}

	private static void MergeToDispenseTable(DataTable toDispenseTable, DataTable sourceTable)
	{
		foreach (DataRow row in sourceTable.Rows)
		{
			var newRow = row.CloneRow(toDispenseTable);
			ZeroDecimalColumns(newRow);
			toDispenseTable.Rows.Add(newRow);
		}
	}

	private static void MergeToDispenseTable(DataTable toDispenseTable, DataTable sourceTable, string field)
	{
		foreach (DataRow sourceRow in sourceTable.Rows)
		{
			// The source value is converted while the target value is cast, so the target key
			// column must hold int. Source rows with no match are skipped, not inserted.
			var linkValue = Convert.ToInt32(sourceRow[field]);
			
			var row = toDispenseTable.Rows.Cast<DataRow>()
				.FirstOrDefault(r => (int)r[field] == linkValue);
			
			if(row == null)
			{
				continue;
			}
			
			UpdateRecord(row, sourceRow);
		}
	}

	private static void MergeDispensedCorrTable(DataTable toDispenseTable, DataTable corrTable, DataTable sourceTable)
	{
		if (sourceTable.Rows.Count == 0)
		{
			return;
		}

		var keyRow = GenerateNextNegativeKey(corrTable, "link");
		// Source rows are zeroed once into templates, then each template is cloned for every
		// to_dispense row, so three parents and two source rows give six corr rows.
		var zeroedRows = new List<DataRow>(sourceTable.Rows.Count);
		
		foreach (DataRow sourceRow in sourceTable.Rows)
		{
			var newRow = sourceRow.CloneRow(corrTable);
			ZeroDecimalColumns(newRow);
			zeroedRows.Add(newRow);
		}

		foreach (DataRow dispensableRow in toDispenseTable.Rows)
		{
			var dispensableKeyRow = dispensableRow.Field<int>("link");
			
			var newRows = zeroedRows.Select(
				templateRow => templateRow.CloneRow(corrTable));

			foreach (var newRow in newRows)
			{
				newRow["link"] = keyRow--;
				newRow["link_up"] = dispensableKeyRow;
				SetBkFields(dispensableRow, newRow);
				corrTable.Rows.Add(newRow);
			}
		}
	}

	private static void UpdateRecord(DataRow target, DataRow source)
	{
		foreach (DataColumn sourceColumn in source.Table.Columns)
		{
			// Key columns are never overwritten, so merging a row cannot move it to another parent
			// or change its identity.
			if ((sourceColumn.ColumnName.Equals("link") ||
			     sourceColumn.ColumnName.Equals("link2")) ||
			    sourceColumn.ColumnName.Equals("link_up"))
				continue;

			if (!target.Table.Columns.Contains(sourceColumn.ColumnName))
				continue;

			if (!source.IsNull(sourceColumn.ColumnName))
			{
				var sourceValue = source[sourceColumn.ColumnName];
				var targetValue = target[sourceColumn.ColumnName];
				
				// A value is written only when it differs from the current one.
				if (!Equals(sourceValue, targetValue))
				{
					target[sourceColumn.ColumnName] = sourceValue;
				}
			}
			else if (sourceColumn.DataType == typeof(decimal))
			{
				target[sourceColumn.ColumnName] = 0.0m;
			}
		}
	}

	private static void RemoveToDispenseRow(DataTable toDispenseTable, int link)
	{
		var row = toDispenseTable.AsEnumerable().FirstOrDefault(r => (int)r["link"] == link);
		
		row?.Delete();
	}

	private static void RemoveCorrRows(List<int> deleteLinks, DataTable corrTable, DataTable sumtable)
	{
		// Deleting by link2 removes all copies of an entry across parents, together with each
		// copy's sum rows.
		foreach (int link2 in deleteLinks)
		{
			var linkRows = corrTable.AsEnumerable()
				.Where(r => (int)r["link2"] == link2).ToList();

			foreach (var rowToDelete in linkRows)
			{
				var modelLink = (int)rowToDelete["link"];
			
				RemoveSumRows(sumtable, modelLink);

				rowToDelete.Delete();
			}
		}
	}

	private static void RemoveCorrAndSumRows(DataTable corrTable, DataTable sumTable, int linkUp)
	{
		List<DataRow> rowsToRemove = corrTable.AsEnumerable()
			.Where(r => (int)r["link_up"] == linkUp)
			.ToList();

		foreach (var rowToDelete in rowsToRemove)
		{
			var linkValue = (int)rowToDelete["link"];
			
			RemoveSumRows(sumTable, linkValue);
			rowToDelete.Delete();
		}
	}

	private static void RemoveSumRows(DataTable sumTable, int link)
	{
		// The matches are listed before deleting, because deleting a newly added row removes it
		// from the collection being walked.
		var targets = sumTable.AsEnumerable()
			.Where(row => (int)row["link_up"] == link)
			.ToList();

		targets.ForEach(row => row.Delete());
	}

	private static void ClearAllTables(DataSet cacheData)
	{
		cacheData.Tables["to_dispense"]!.Rows.Clear();
		cacheData.Tables["dispensed_corr"]!.Rows.Clear();
		cacheData.Tables["dispensed_sum"]!.Rows.Clear();
	} 

	/// <summary>
	/// Returns one below the lowest negative value, or -1 when there is none. Nulls and
	/// non-negative values are ignored, so values 10, -2 and -5 give -6.
	/// </summary>
	private static int GenerateNextNegativeKey(DataTable table, string column)
	{
		var min = table.Rows.Cast<DataRow>()
			.Select(r => r[column]).Where(v => v != DBNull.Value)
			.Select(Convert.ToInt32).Where(v => v < 0)
			.DefaultIfEmpty(0)
			.Min()
			- 1;

		return min;
	}

	private static void SetBkFields(DataRow toDispRow, DataRow corrRow)
	{
		const string key = "c";
		// Copies each KBK_NAMES column found in both rows, and also its "c"-prefixed column when
		// both tables have it.
		foreach (var keysStr in Allabex.Core.DomainObjects.OutcomeIdentifiers.KBKObject.KBK_NAMES.Keys)
		{
			if(!toDispRow.Table.Columns.Contains(keysStr) || !corrRow.Table.Columns.Contains(keysStr))
			{
				continue;
			}
			
			corrRow[keysStr] = toDispRow[keysStr];
				
			var keysWithoutKbkAbbreviation = $"{key}{keysStr}";
			
			if (toDispRow.Table.Columns.Contains(keysWithoutKbkAbbreviation) && corrRow.Table.Columns.Contains(keysWithoutKbkAbbreviation))
			{
				corrRow[keysWithoutKbkAbbreviation] = toDispRow[keysWithoutKbkAbbreviation];
			}
		}
	}

	/// <summary>
	/// With isAllColumns, every decimal column becomes zero. Otherwise only null decimals do, and
	/// existing amounts stay.
	/// </summary>
	private static void ZeroDecimalColumns(DataRow row, bool isAllColumns = false)
	{
		var sumColumns = row.Table.GetColumnsListForType(typeof(decimal));
				
		foreach (var col in sumColumns)
		{
			if (isAllColumns || row[col] == DBNull.Value)
			{
				row[col] = 0.0m;
			}
		}
	}
}
