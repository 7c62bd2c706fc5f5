/*
 * Works out the value a macro parameter takes from a PlatformDocument and hands it back as a raw
 * value or as a KSAdapterClass. First, an optional control option can pick one entry from the
 * parameter's option list, and that entry's Value and Rel are written back into the parameter
 * itself. Next, a parameter with no Rel and an ordinary name is returned as it is. Any other
 * parameter becomes an adapter. Its arguments come from an object array, a string, Rel column
 * references resolved against the document's outcome tables and memory pool, or comma-separated
 * Value items. GetRowIndex picks the row to read for each 1-based table number from DataIndex and
 * DataIndexes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Utils;
using Allabex.Core.DomainObjects;
using Allabex.Core.Utils;
using Allabex.Core.Logging;
using Allabex.Core.Data;

namespace Allabex.WebNext.Core.SmartPlatform
{
    /// <summary>
    /// Вычисление значений параметров для макросов
    /// </summary>
    public static class MacroFunctionsManager
    {
        /// <summary>
        /// Вычисленное значение параметра
        /// </summary>
        /// <param name="parameter">Параметр</param>
        /// <param name="macroDocument">Данные вызывающего документа</param>
        /// <returns>Вычисленное значение параметра</returns>
        public static object GetParameterValue(FunctionsFunctionParam parameter, PlatformDocument macroDocument)
        {
            // Option matching runs only when a control option exists and either a document model
            // is present or CtrlOpt has no dot, because a dotless CtrlOpt is a literal and needs
            // no data.
            if (parameter.OptValue != null && parameter.OptValue.CtrlOpt != null && (macroDocument.DocumentOutcomeModel != null || parameter.OptValue.CtrlOpt.Split('.').Length == 1))
            {
                int dataIndex = macroDocument.DataIndex;
                // For a "table.column" CtrlOpt, the group row of that table replaces DataIndex.
                // For example, "2.code" with DataIndexes {1:0, 2:5} gives dataIndex 5. A
                // non-numeric prefix such as "m" parses to 0 and looks up key 0.
                if (parameter.OptValue.CtrlOpt.Split('.').Length == 2 && macroDocument.DataIndexes.Count != 0)
                {
                    int result = 0;
                    int.TryParse(parameter.OptValue.CtrlOpt.Split('.')[0], out result);
                    if (macroDocument.DataIndexes.TryGetValue(result, out int groupIndex))
                        dataIndex = groupIndex;
                }
                // The default option is applied before matching, so it stays in effect when no
                // option matches. It overwrites any Value and Rel the parameter already had.
                if (parameter.OptValue.OptionDefault != null)
                {
                    parameter.Value = parameter.OptValue.OptionDefault.Value;
                    parameter.Rel = parameter.OptValue.OptionDefault.Rel;
                }
                bool fromMemoryPool = false;
                string mem_value = string.Empty;
                IMemoryPool documentOutcomeModel = macroDocument.DocumentOutcomeModel as IMemoryPool;
                // The "m.key" form reads from the memory pool. SimpleDocumentModel returns
                // DBNull.Value for a missing key, whose ToString is an empty string.
                if (documentOutcomeModel != null && parameter.OptValue.CtrlOpt.Split('.').Length == 2 && string.Compare(parameter.OptValue.CtrlOpt.Split('.')[0], "m", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    object valueFromMemoryPool = documentOutcomeModel.GetValueFromMemoryPool(parameter.OptValue.CtrlOpt.Split('.')[1]);
                    fromMemoryPool = true;
                    if (valueFromMemoryPool != null)
                        mem_value = valueFromMemoryPool.ToString();
                }
                // A dotless CtrlOpt is compared as literal text. A dotted one compares either the
                // memory-pool text or the cell text at dataIndex.
                string ctrlValue = parameter.OptValue.CtrlOpt.Split('.').Length == 1 ? parameter.OptValue.CtrlOpt : (!fromMemoryPool ? MacroUtils.GetStringValue(macroDocument.DocumentOutcomeModel?.Outcome, dataIndex, parameter.OptValue.CtrlOpt) : mem_value);
                // The first option that matches, ignoring case, wins. A dotted option value is
                // read as a cell at the same dataIndex. Without a model it stays an empty string,
                // so it matches only an empty control value.
                foreach (OptionalItem option in parameter.OptValue.OptionList)
                {
                    string optionValue = string.Empty;
                    if (option.Val.Split('.').Length == 1)
                        optionValue = option.Val;
                    else if (macroDocument.DocumentOutcomeModel != null)
                        optionValue = MacroUtils.GetStringValue(macroDocument.DocumentOutcomeModel.Outcome, dataIndex, option.Val);
                    if (string.Compare(optionValue, ctrlValue, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        parameter.Value = option.Value;
                        parameter.Rel = option.Rel;
                        break;
                    }
                }
            }
            // This is a direct return: there is no Rel, and the name is non-empty and does not
            // start with any of the listed prefixes. It returns ObjectValue, or Value when
            // ObjectValue is null. A null or empty name goes on to the adapter path.
            if (string.IsNullOrEmpty(parameter.Rel) && !string.IsNullOrEmpty(parameter.Name) && !parameter.Name.StartsWith("paramvalues", StringComparison.OrdinalIgnoreCase) && (!parameter.Name.StartsWith("spinputpv", StringComparison.OrdinalIgnoreCase) && !parameter.Name.StartsWith("spoutputpv", StringComparison.OrdinalIgnoreCase)) && !parameter.Name.StartsWith("dictvalues", StringComparison.OrdinalIgnoreCase))
                return parameter.ObjectValue ?? (object)parameter.Value;
            // The format text gets one placeholder per non-null element, numbered from 1. The
            // counter n is captured by the lambda and advanced once per element when ToArray runs.
            // For [a, null, b] the text is "{1},{2}", and the whole three-element array is passed
            // along.
            if (parameter.ObjectValue is object[] objectValue)
            {
                int n = 1;
                return new KSAdapterClass(string.Join(",",
                    objectValue.Where(obj => obj != null)
                        .Select(obj => "{" + n++.ToString() + "}")
                        .ToArray<string>()), objectValue)
                {
                    Type = parameter.Type
                };
            }
            // A string ObjectValue becomes the format text and also the only argument.
            if (parameter.ObjectValue is string)
                return new KSAdapterClass(parameter.ObjectValue.ToString(), new object[] { parameter.ObjectValue });
            SimpleDocumentModel documentModel = macroDocument.DocumentOutcomeModel;
            RelationalOutcome outcome = documentModel?.Outcome;
            List<object> objectList = new List<object>();
            if (!string.IsNullOrEmpty(parameter.Rel))
            {
                // A Rel needs the document model to resolve columns. Without one, the error is
                // logged and null is returned instead of an adapter.
                if (documentModel == null)
                {
                    Loggers.Main.Error("GetParameterValue: outcomeInfo == null");
                    return null;
                }
                // Each comma-separated Rel item adds exactly one argument. NULL and TITLE are
                // found by substring match in all-upper or all-lower case only, so "Null" goes on
                // to column handling.
                foreach (string relItem in parameter.Rel.Split(','))
                {
                    if (relItem.Contains("NULL") || relItem.Contains("null"))
                    {
                        objectList.Add((object)null);
                    }
                    else if (relItem.Contains("TITLE") || relItem.Contains("title"))
                    {
                        objectList.Add((object)relItem);
                    }
                    else
                    {
                        if (relItem.Contains("SUM(") || relItem.Contains("sum("))
                        {
                            // "SUM(2.amount)" yields table "2" and column "amount", while
                            // "sum(amount)" defaults to table "1". A null or DBNull sum adds null,
                            // and unparsable text adds 0.0. When the table or column is missing,
                            // the item falls through to the branches below.
                            string source = relItem.Split(')')[0].Replace("SUM(", string.Empty).Replace("sum(", string.Empty).Trim();
                            string tableName = source.Split('.').Length == 2 ? source.Split('.')[0].Trim() : "1";
                            string columnName = source.Split('.').Length == 2 ? source.Split('.')[1].Trim() : source.Split('.')[0].Trim();
                            int tableIndex = MacroUtils.GetTableIndex(tableName);
                            if (outcome?.Data != null && tableIndex < outcome.Data.Tables.Count && outcome.Data.Tables[tableIndex].Columns.Contains(columnName))
                            {
                                object obj = outcome.GetSum(tableIndex, columnName);
                                if (obj == null || obj == DBNull.Value)
                                {
                                    objectList.Add((object)null);
                                    continue;
                                }
                                double result = 0.0;
                                double.TryParse(obj.ToString(), out result);
                                objectList.Add((object)result);
                                continue;
                            }
                        }
                        if (relItem.IndexOf("rowcount(", StringComparison.OrdinalIgnoreCase) > -1 && documentModel != null)
                        {
                            // rowcount expressions are evaluated by LogicalAnalyzer with the group
                            // indexes and table order. A result that is not an integer adds 0.
                            int.TryParse(LogicalAnalyzer.ParseReservedWords(relItem, macroDocument.DocumentOutcomeModel, macroDocument.DataIndexes, new int?(macroDocument.TableOrder)), out int result);
                            objectList.Add((object)result);
                        }
                        else
                        {
                            // For "x.col", GetTableIndex's result plus 1 gives the 1-based table
                            // number. A dotless item uses the document's TableOrder when it is
                            // positive, otherwise table 1.
                            string tableOrder = relItem.Split('.').Length == 2 ? (MacroUtils.GetTableIndex(relItem.Split('.')[0].Trim(), (IOutcome)outcome) + 1).ToString() : macroDocument.TableOrder > 0 ? macroDocument.TableOrder.ToString() : "1";
                            string relColumn = relItem.Split('.').Length == 2 ? relItem.Split('.')[1].Trim() : relItem.Split('.')[0].Trim();
                            if (relItem.Split('.').Length == 2)
                            {
                                IMemoryPool memoryPool = documentModel as IMemoryPool;
                                // "m.col" is served from the memory pool before any table lookup,
                                // even when a table named "m" exists.
                                if (memoryPool != null && string.Compare(relItem.Split('.')[0], "m", StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    objectList.Add((object)memoryPool.GetValueFromMemoryPool(relColumn));
                                    continue;
                                }
                            }
                            // A failed parse logs the error and leaves tableNumber at 0. The range
                            // check below then fails and DBNull is added.
                            if (!int.TryParse(tableOrder, out int tableNumber))
                                Loggers.Main.Error("Неверный формат TableName в parameter.Rel");
                            int rowIndex = GetRowIndex(macroDocument, tableNumber);
                            // tableNumber is 1-based, hence Tables[tableNumber - 1].
                            // outcome.GetValue receives the 1-based number.
                            if (outcome?.Data != null && tableNumber > 0 && tableNumber <= outcome.Data.Tables.Count && outcome.Data.Tables[tableNumber - 1].Columns.Contains(relColumn))
                            {
                                if (outcome.Data.Tables[tableNumber - 1].Columns.IndexOf(relColumn) >= 0 && rowIndex >= 0)
                                {
                                    // A null cell adds DBNull. In an int column the cell is parsed
                                    // again, and unparsable text adds DBNull. A string column adds
                                    // ToString, and any other column adds the cell as it is.
                                    object cellValue = outcome.GetValue(tableNumber, relColumn, rowIndex);
                                    if (cellValue == null)
                                        objectList.Add((object)DBNull.Value);
                                    else if (outcome.Data.Tables[tableNumber - 1].Columns[relColumn].DataType == typeof(int))
                                    {
                                        int intValue;
                                        bool isInt = int.TryParse(cellValue.ToString(), out intValue);
                                        objectList.Add(isInt ? (object)intValue : (object)DBNull.Value);
                                    }
                                    else if (outcome.Data.Tables[tableNumber - 1].Columns[relColumn].DataType == typeof(string))
                                    {
                                        string stringValue = cellValue.ToString();
                                        objectList.Add((object)stringValue);
                                    }
                                    else
                                        objectList.Add(cellValue);
                                }
                                else
                                    objectList.Add((object)DBNull.Value);
                            }
                            else
                                objectList.Add((object)DBNull.Value);
                        }
                    }
                }
            }
            else
            {
                FunctionsFunctionParam functionsFunctionParam = parameter;
                // A null Value is replaced on the parameter itself. Splitting the empty string
                // gives one empty item, which adds "" as an argument.
                if (functionsFunctionParam.Value == null)
                    functionsFunctionParam.Value = string.Empty;
                // The C# literal "\\\\," is two backslashes followed by a comma. It becomes
                // "#comma" so Split leaves it inside the item, and later it is restored as a plain
                // comma. For example, `a\\,b` gives the single argument "a,b".
                foreach (string valueItem in parameter.Value.Replace("\\\\,", "#comma").Split(','))
                {
                    if (valueItem != null)
                    {
                        if (valueItem.Contains("\\'"))
                        {
                            // Items holding \' lose those pairs and their outer quotes and always
                            // stay strings. For example, `\'12\'` gives "12", not the number 12.
                            objectList.Add((object)valueItem.Replace("\\'", "").Trim('\'').Replace("#comma", ","));
                        }
                        else
                        {
                            if (valueItem.Contains("{") && valueItem.Contains("}"))
                            {
                                // Only the first {…} pair is replaced. "2.col" reads table 2 and
                                // "col" reads table 1. A non-numeric table logs the error and uses
                                // table 0 in GetRowIndex.
                                string columnExpression = valueItem.Split('{')[1].Split('}')[0];
                                if (!int.TryParse(columnExpression.Split('.').Length == 2 ? columnExpression.Split('.')[0] : "1", out int result))
                                    Loggers.Main.Error("Нечисловой формат TableName в parameter.Rel");
                                int rowIndex = GetRowIndex(macroDocument, result);
                                if (outcome != null)
                                {
                                    object cellValue = MacroUtils.GetValue(outcome, rowIndex, columnExpression);
                                    // A null cell adds nothing, so the argument list can be
                                    // shorter than the Value items. For example, "id={1.code}"
                                    // with code 7 gives "id=7".
                                    if (cellValue != null)
                                    {
                                        string replaced = valueItem.Replace("{" + columnExpression + "}", cellValue.ToString()).Replace("#comma", ",");
                                        objectList.Add((object)replaced);
                                    }
                                }
                                else
                                    objectList.Add((object)DBNull.Value);
                            }
                            else
                            {
                                // Integer text becomes an int, so "05" gives 5. Other text has its
                                // single quotes trimmed, so "'abc'" gives "abc".
                                if (int.TryParse(valueItem, out int result))
                                {
                                    objectList.Add((object)result);
                                }
                                else
                                {
                                    objectList.Add((object)valueItem.Trim('\'').Replace("#comma", ","));
                                }
                            }
                        }
                    }
                    else
                        objectList.Add((object)DBNull.Value);
                }
            }
            // The adapter carries Value, which may have been set by an option or emptied above,
            // Rel, and the collected arguments in item order.
            return new KSAdapterClass(parameter.Value, parameter.Rel, objectList.ToArray());
        }

        /// <summary>
        /// Определить строку, откуда брать значения
        /// </summary>
        /// <param name="macroDocument">PlatformDocument</param>
        /// <param name="nTable">Номер таблицы</param>
        /// <returns></returns>
        private static int GetRowIndex(PlatformDocument macroDocument, int nTable)
        {
            // Table 1 reads row 0 unless the document has a multi-row header; other tables read
            // DataIndex. An entry in DataIndexes overrides both, and a negative entry is clamped
            // to 0. For example, nTable 2 with DataIndex 3 gives 3, or 0 when DataIndexes is {2:
            // -1}.
            int num = nTable == 1 && !macroDocument.MultiRowHeader ? 0 : macroDocument.DataIndex;
            if (macroDocument.DataIndexes.Count != 0 && macroDocument.DataIndexes.TryGetValue(nTable, out int index))
            {
                num = index;
                if (num < 0)
                    num = 0;
            }
            return num;
        }
    }
}
