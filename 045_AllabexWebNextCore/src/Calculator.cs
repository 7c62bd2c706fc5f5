/*
 * Evaluates calculated form fields over the rows of a document's data tables. AutoCalc records the
 * control schemas of an edit schema, then runs Calc for each schema flagged as a calculated field
 * that has a numeric or string formula. Calc finds the function tokens in the formula and replaces
 * each one with a value. That value comes from the current row, from another table, from a sum, or
 * from CalcBKText, and referenced calculated fields are recalculated first. The result is written
 * into the row either as plain text or through DataTable.Compute.
 */
using Allabex.Core.DomainObjects;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace Allabex.WebNext.Core
{
    public class Calculator
    {
        private readonly DocumentEditOutcome m_documentEditOutcome;
        private readonly ObjectAliases m_objectAliases;
        /// <summary>
        /// Grows on every AutoCalc call and is searched by ControlSchema2 when a formula refers to
        /// another field.
        /// </summary>
        private readonly List<ControlSchema2> schemas = new List<ControlSchema2>();

        public Calculator(DocumentEditOutcome documentEditOutcome, ObjectAliases objectAliases)
        {
            m_documentEditOutcome = documentEditOutcome;
            m_objectAliases = objectAliases;
        }

        public void AutoCalc(DocumentEditSchemaOutcome documentEditSchemaOutcome)
        {
            if (m_documentEditOutcome == null)
                return;
            if (documentEditSchemaOutcome == null)
                return;
            foreach (var documentEditSchemaOutcomeControlSchema in documentEditSchemaOutcome.ControlSchemas.Values)
                schemas.Add(documentEditSchemaOutcomeControlSchema);
            // Only schemas with the calcfield attribute and at least one formula attribute are
            // evaluated; the rest serve only as lookup targets.
            foreach (var pair in documentEditSchemaOutcome.ControlSchemas.Where(pair => pair.Value.Attributes.ContainsKey("calcfield") && (pair.Value.Attributes.ContainsKey("autonumcalculation") || pair.Value.Attributes.ContainsKey("autostrcalculation"))))
                Calc(pair.Value);
        }

        /// <summary>
        /// Linear search that returns the first schema whose table order and column name match the
        /// token's table and column; on null, the Calc call it feeds returns at once.
        /// </summary>
        private ControlSchema2? ControlSchema2(string alias, string field)
        {
            foreach (var schema in schemas)
                if (Utils.IsStringsEqual(alias, schema.TableOrder) && Utils.IsStringsEqual(field, schema.ColumnName))
                    return schema;
            return null;
        }

        private string GetValue(DataRow? row, string field)
        {
            var val = row == null ? "" : Utils.CellValue(row, field);
            return val;
        }

        private int GetIntAlias(string strAlias)
        {
            var ind = m_documentEditOutcome.DataSchema.FindIndex(tableSchema => Utils.IsStringsEqual(tableSchema.TableName, strAlias));
            // Returns the 1-based position of the table in DataSchema, or 0 when no table has that
            // name, so the caller's minus one gives a zero-based index.
            return ind < 0 ? 0 : ind + 1;
        }

        private void Calc(ControlSchema2? cs)
        {
            if (m_documentEditOutcome == null)
                return;
            if (cs == null)
                return;
            // The numeric formula wins when it is present and non-empty; otherwise the string
            // formula is used, and with neither the method returns.
            var expr = cs.Attributes.ContainsKey("autonumcalculation") && !Utils.IsStringEmpty(cs.Attributes["autonumcalculation"]) ? cs.Attributes["autonumcalculation"] : cs.Attributes.ContainsKey("autostrcalculation") ? cs.Attributes["autostrcalculation"] : null;
            if (Utils.IsStringEmpty(expr))
                return;
            // isNum is true only when there is no autonumcalculation attribute. It decides below
            // whether token values are quoted and empty ones become zero, or whether commas and
            // quotes are normalised before Compute.
            var isNum = !cs.Attributes.ContainsKey("autonumcalculation");
            // Each match is one function call such as column('2.price'), column(price),
            // gridallrow(3.sum) or getbktext(1); a leading number and dot select the table by
            // order.
            Regex regex = new(@"getbktext\(\d*\)|column\('?\d*\.?\w+'?\)|gridrow\('?\d*\.?\w+'?(\,'?\w+' ?)?\)|gridrowh\('?\d*\.?\w+'?\)|gridallrow\('?\d*\.?\w+'?\)|gridgrouprow\('?\d*\.?\w+'?\,'?\d*\.?\w+'?\,'?\d*\.?\w+'?\)|gridallrowexcept\('?\d*\.?\w+'?\,'?\d*\.?\w+'?\,'?\d*\.?\w+'?\)", RegexOptions.IgnoreCase);
            var dt = new DataTable();
            dt.Columns.Add("FakeColumn");
            // Zero-based index of the table holding the target column, taken either from a numeric
            // table order or from the position of the named table.
            var metalCounter = Utils.IsNumber(cs.TableOrder) ? Convert.ToInt32(cs.TableOrder) - 1 : GetIntAlias(cs.TableOrder) - 1;
            var refTable = m_documentEditOutcome.Data.Tables[metalCounter];
            if (!refTable.Columns.Contains(cs.ColumnName))
                return;
            for (var index = 0; index < refTable.Rows.Count; index++)
            {
                var dr = refTable.Rows[index];
                var isGG = false;
                // The formula is substituted afresh for each row from its lowercased form, so the
                // function name compared in the switch is lowercase.
                var fieldValue = expr.ToLower();
                var match = regex.Match(fieldValue);
                // Matches come from the unmodified lowercased formula, so edits to fieldValue do
                // not disturb the iteration; Replace swaps every occurrence of the same token at
                // once.
                while (match.Success)
                {
                    var mstr = match.Captures.ToList()[0].Value;
                    // Strips parentheses and quotes, then splits at the opening one, e.g.
                    // column('2.price') becomes [column, 2.price].
                    var mcols = mstr.Replace(")", "").Replace("'", "").Split('(');
                    // With a dot, the number before it is the table order; without one the current
                    // table is used, e.g. column(price) in table index 0 gives table '1', column
                    // 'price'.
                    var mrow = mcols[1].IndexOf('.') > -1 ? mcols[1].Split('.')[0] : (metalCounter + 1).ToString();
                    var mclm = mcols[1].IndexOf('.') > -1 ? mcols[1].Split('.')[1] : mcols[1];
                    string repl = "";
                    switch (mcols[0])
                    {
                        case "column":
                        case "gridrow":
                        case "gridrowh":
                            var fakeCS2 = ControlSchema2(mrow, mclm);
                            // The referenced field is recalculated first, so its value is current
                            // before it is read.
                            Calc(fakeCS2);
                            if (Utils.IsStringsEqual(mrow, metalCounter + 1))
                            {
                                repl = GetValue(dr, mclm);
                                // When isNum, an empty value becomes 0 and every value is wrapped
                                // in single quotes, e.g. 12 becomes '12'.
                                repl = Utils.IsStringEmpty(repl) && isNum ? "0" : repl;
                                repl = isNum ? $"'{repl}'" : repl;
                            }

                            else
                            {
                                var refRefTable = m_documentEditOutcome.Data.Tables[Convert.ToInt32(mrow) - 1];
                                // The row with the same index is used, falling back to row 0 when
                                // that table is shorter and to an empty value when it has no rows;
                                // e.g. index 3 against a two-row table reads row 0.
                                var refRefRow = refRefTable.Rows.Count == 0 ? null : refRefTable.Rows[refRefTable.Rows.Count <= index ? 0 : index];
                                repl = GetValue(refRefRow, mclm);
                                repl = Utils.IsStringEmpty(repl) && isNum ? "0" : repl;
                                repl = isNum ? $"'{repl}'" : repl;
                            }

                            break;
                        case "gridallrow":
                            // Sums the column over every row of the referenced table, counting
                            // empty cells as 0.
                            fakeCS2 = ControlSchema2(mrow, mclm);
                            Calc(fakeCS2);
                            decimal v = 0;
                            var allRowsTable = m_documentEditOutcome.Data.Tables[Convert.ToInt32(mrow) - 1];
                            for (var i = 0; i < allRowsTable.Rows.Count; i++)
                            {
                                repl = GetValue(allRowsTable.Rows[i], mclm);
                                repl = Utils.IsStringEmpty(repl) ? "0" : repl;
                                // Dots become commas before conversion with the current culture,
                                // e.g. under a comma-decimal culture, cells 1.5, empty and 2 sum
                                // to 3.5.
                                v += Convert.ToDecimal(repl.Replace('.', ','));
                            }

                            repl = v.ToString();
                            break;
                        case "gridallrowexcept":
                            // Arguments are the summed column, a filter column and a filter value,
                            // e.g. gridallrowexcept(2.sum,2.type,5) sums sum over the rows of
                            // table 2 whose type equals 5.
                            string[] partsAll = mcols[1].Split(',');
                            string sumCol = partsAll[0].Replace(" ", "");
                            string exceptCol = partsAll[1].Replace(" ", "");
                            string exceptVal = partsAll[2].Replace(" ", "");
                            // Without a table-qualified sum column and a filter column, the token
                            // yields 0; an unqualified filter column also yields 0.
                            if (Utils.IsStringEmpty(exceptCol) || Utils.IsStringEmpty(sumCol) || sumCol.IndexOf('.') == -1)
                                repl = "0";
                            else
                            {
                                bool bRefRef = exceptCol.IndexOf('.') == -1;
                                if (bRefRef)
                                    repl = "0";
                                else
                                {
                                    string[] parts1 = exceptCol.Split('.');
                                    string[] parts2 = sumCol.Split('.');
                                    mclm = parts2[1];
                                    string expression = $"{parts1[1]}={exceptVal}";
                                    var srcA = m_objectAliases.Aliases.Find(oa => Utils.IsStringsEqual(oa.Order, parts1[0]));
                                    // When the filter table's alias has a relation whose parent is
                                    // the table being calculated, rows are limited to children of
                                    // the current row; an empty key appends AND false, and quotes
                                    // in the key are doubled.
                                    if (srcA?.Relation != null)
                                    {
                                        var tAlias = srcA.Relation.ParentTableOrder;
                                        if (Utils.IsStringsEqual(metalCounter + 1, tAlias))
                                        {
                                            var parentKey = GetValue(dr, srcA.Relation.ParentColumnName);
                                            expression += Utils.IsStringEmpty(parentKey) ? " AND false" : $" AND {srcA.Relation.ChildColumnName}='{parentKey.Replace("'", "''")}'";
                                        }
                                    }

                                    v = 0;
                                    if (m_documentEditOutcome.Data.Tables[Convert.ToInt32(parts1[0]) - 1].Select(expression) is { } arr)
                                        for (var i = 0; i < arr.Length; i++)
                                        {
                                            repl = GetValue(arr[i], mclm);
                                            repl = Utils.IsStringEmpty(repl) ? "0" : repl;
                                            v += Convert.ToDecimal(repl.Replace('.', ','));
                                        }

                                    repl = v.ToString();
                                }
                            }

                            break;
                        case "getbktext":
                            // A getbktext token makes the whole substituted text be stored
                            // verbatim instead of computed.
                            isGG = true;
                            // The number in parentheses is the mode passed to CalcBKText, and
                            // trailing dots are trimmed from the result.
                            repl = CalcBKText(cs, mclm, dr).TrimEnd('.');
                            break;
                        case "gridgrouprow":

                            break;
                    }

                    fieldValue = fieldValue.Replace(mstr, repl);
                    match = match.NextMatch();
                }

                if (isGG)
                    dr[cs.ColumnName] = fieldValue;
                else
                {
                    // When isNum is false, commas become dots and quotes are removed, e.g.
                    // column(a)*2 with a = 1,5 becomes 1.5*2, which Compute evaluates to 3.
                    fieldValue = isNum ? fieldValue : fieldValue.Replace(',', '.').Replace("'", "");
                    try
                    {
                        // If Compute cannot evaluate the expression, the column keeps its previous
                        // value.
                        dr[cs.ColumnName] = dt.Compute(fieldValue, string.Empty);
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>
        /// Builds a text code from the row's classification columns. A trailing digit in the target
        /// column name picks a column suffix, e.g. bktext2 reads cinc2 and csrc2. Mode 1 becomes 2,
        /// 3, 6 or 7 from the first non-empty of cinc, csrc, ctfs and ctfd, otherwise 4. Any other
        /// result, including mode 5 with another bk_type, yields a labelled description.
        /// </summary>
        private string CalcBKText(ControlSchema2 cs, string mode, DataRow row)
        {
            char lastChar = cs.ColumnName[cs.ColumnName.Length - 1];
            string num = char.IsDigit(lastChar) ? lastChar.ToString() : "";
            var modeInt = Convert.ToInt32(mode);
            var resultModeInt = modeInt;
            if (modeInt == 1)
            {
                if (!Utils.IsStringEmpty(GetValue(row, "cinc" + num)))
                    resultModeInt = 2;
                else if (!Utils.IsStringEmpty(GetValue(row, "csrc" + num)))
                    resultModeInt = 3;
                else if (!Utils.IsStringEmpty(GetValue(row, "ctfs" + num)))
                    resultModeInt = 6;
                else if (!Utils.IsStringEmpty(GetValue(row, "ctfd" + num)))
                    resultModeInt = 7;
                else
                    resultModeInt = 4;
            }

            // поля классификации дополнение
            var cls = GetValue(row, "cadd_bk" + num);
            cls = cls.Trim();
            // подструктура целевых статей
            var cxpSub = GetValue(row, "clcl" + num);
            cxpSub = cxpSub.Trim();

            List<string> add = new();
            if (!Utils.IsStringEmpty(cls))
                add.Add(cls);
            if (!Utils.IsStringEmpty(cxpSub))
                add.Add(cxpSub);

            // Non-empty additional classification and substructure are joined with a dot inside
            // parentheses, e.g. 12 and 3 give (12.3); with neither, the suffix is empty.
            var addstr = add.Count > 0 ? $"({string.Join(".", add)})" : "";

            // доходы
            if (resultModeInt == 2)
            {
                var incAlias = GetValue(row, "cinc" + num);
                incAlias = incAlias.Trim();
                return incAlias + addstr;
            }

            // источники финансирования
            if (resultModeInt == 3)
            {
                var srcAlias = GetValue(row, "csrc" + num);
                srcAlias = srcAlias.Trim();
                return srcAlias + addstr;
            }

            // источники финансирования следующего года
            if (resultModeInt == 6)
            {
                var srcAlias = GetValue(row, "ctfs" + num);
                srcAlias = srcAlias.Trim();
                return srcAlias;
            }

            // источники финансирования 2-го следующего года
            if (resultModeInt == 7)
            {
                var srcAlias = GetValue(row, "ctfd" + num);
                srcAlias = srcAlias.Trim();
                return srcAlias;
            }

            // расходы
            if (resultModeInt == 4)
            {
                // Empty department, division, target and expense parts are still joined, which
                // leaves consecutive dots; the item part is added only when present.
                add.Clear();
                var dep = GetValue(row, "cdep" + num);
                add.Add(dep.Trim());
                var div = GetValue(row, "cdiv" + num);
                add.Add(div.Trim());
                var tg = GetValue(row, "ctgt" + num);
                add.Add(tg.Trim());
                var exp = GetValue(row, "cexp" + num);
                add.Add(exp.Trim());
                var subExp = GetValue(row, "citem" + num);
                if (!Utils.IsStringEmpty(subExp)) add.Add(subExp.Trim());
                return $"{string.Join(".", add)}{addstr}";
            }

            if (resultModeInt == 5) // без итога в конце !!!
                if (!row.Table.Columns.Contains("bk_type") || Utils.IsStringsEqual(GetValue(row, "bk_type"), 1))
                    return $"{GetValue(row, "cdep")}.{GetValue(row, "cdiv")}.{GetValue(row, "ctgt")}.{GetValue(row, "cexp")}.{GetValue(row, "citem")}";
            // Descriptive form built from unsuffixed columns, adding each labelled part only when
            // it is non-empty and preferring item_n over exp_n for the name in parentheses.
            return
                (Utils.IsStringEmpty(GetValue(row, "cdep")) ? "" : " Вед: " + GetValue(row, "cdep")) +
                (Utils.IsStringEmpty(GetValue(row, "cdiv")) ? "" : " Подр: " + GetValue(row, "cdiv")) +
                (Utils.IsStringEmpty(GetValue(row, "ctgt")) ? "" : " ЦСт: " + GetValue(row, "ctgt")) +
                (Utils.IsStringEmpty(GetValue(row, "cexp")) ? "" : " Расх: " + GetValue(row, "cexp")) +
                (Utils.IsStringEmpty(GetValue(row, "csrc")) ? "" : " Код ист: " + GetValue(row, "csrc")) +
                (Utils.IsStringEmpty(GetValue(row, "cinc")) ? "" : " Код дох: " + GetValue(row, "cinc")) +
                (Utils.IsStringEmpty(GetValue(row, "cadd_bk")) ? "" : " ДопКласс: " + GetValue(row, "cadd_bk")) +
                (Utils.IsStringEmpty(GetValue(row, "clcl")) ? "" : "." + GetValue(row, "clcl")) +
                (Utils.IsStringEmpty(GetValue(row, "item_n")) ? Utils.IsStringEmpty(GetValue(row, "exp_n")) ? "" : " (" + GetValue(row, "exp_n") + ")" : " (" + GetValue(row, "item_n") + ")") +
                (Utils.IsStringEmpty(GetValue(row, "inc_n")) ? "" : " (" + GetValue(row, "inc_n") + ")") +
                (Utils.IsStringEmpty(GetValue(row, "src_n")) ? "" : " (" + GetValue(row, "src_n") + ")");
        }
    }
}
