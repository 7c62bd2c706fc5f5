/*
 * Evaluates a condition for each control schema of the edited document and, by its result, merges
 * one of two attribute sets, kept in that control's own attributes, into the control and its
 * label. Execute picks the condition per control: an expression attribute evaluated by
 * LogicalAnalyzer, or else a comma list compared with a fixed value or with a column of a data
 * table. While the controls are processed, Execute replaces macro.DataIndexes with a fresh row map
 * and puts the old one back in finally. ApplyAttr maps result 1 to the attribute named by
 * X_ATTR1NAME and result 0 to the one named by X_ATTR0NAME.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.Collections;
using Allabex.Core.Enums;
using Allabex.Core.Utils;
using Allabex.Core.DomainModels.MacroSystem;
using Allabex.Core.DomainModels.Abstract.Legacy;
using Allabex.Core.DomainModels.Utils;
using Allabex.Core.DomainObjects;
using Allabex.Core.Tasks;
using Allabex.Core.Views.MacroSystem;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using Allabex.Meta.DomainObjects.Adapters;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.WinViews.Enums;
using Allabex.Meta.WinViews.UI;
using Allabex.Core.Logging;
using Allabex.Core.DomainModels;

namespace Allabex.SMU.WinViews.Tasks
{
    /// <summary>
    /// Макрос для изменения атрибутов элемента формы в зависимости от результата сравнения.
    /// </summary>
    public static class ConfigEditSchemaAttr
    {
        /// <summary>
        /// Запуск макроса.
        /// </summary>
        [DumbMacro]
        [Task("SMU.ConfigEditSchemaAttr")]
        public static void Execute(MacroSequence macro)
        {
            // All arguments are read into locals first, because ClearMacroArguments runs right
            // after.
            var condVal = macro.TryGetStringArgument("X_CONDVAL");
            var condExistsFld = macro.TryGetStringArgument("X_CONDEXISTSFLD");
            var condAttrName = macro.TryGetStringArgument("X_CONDATTRNAME");
            var condExprAttrName = macro.TryGetStringArgument("X_CONDEXPRATTRNAME");
            var attr0Name = macro.TryGetStringArgument("X_ATTR0NAME");
            var attr1Name = macro.TryGetStringArgument("X_ATTR1NAME");

            macro.ClearMacroArguments();
            // This is a direct cast, so an outcome of another type throws; a null outcome passes
            // here and is checked with ?. further down.
            var outcome = (RelationalOutcome)macro.DocumentOutcomeInfo.Outcome;
            var docEditInfo = macro.DocumentOutcomeInfo as DocumentEditOutcomeInfo ??
                              throw new Exception(
                                  $"не удалось получить {typeof(DocumentEditOutcomeInfo).FullName}");

            // The caller's index map is kept so the finally block can put it back, even after the
            // early return for a bad condition or after an exception.
            var indexesForResetting = macro.DataIndexes; //пилим один кеш, второй - новый, чтобы все было OK.
            try
            {
                if (outcome?.Data != null)
                {
                    macro.DataIndexes = new Dictionary<int, int>();
                    for (var i = 0; i < outcome.Data.Tables.Count; i++)
                    {
                        // Keys are 1-based table numbers and values are the current row: 0 when
                        // the table has rows, -1 when it is empty. Tables with 3 and 0 rows give
                        // {1: 0, 2: -1}. Condition evaluation below receives this map.
                        macro.DataIndexes.Add(i+1,  (outcome.Data.Tables[i].Rows.Count > 0) ? 0 : -1); //это нужно для DLeftContainerauto в документах с детейловыми блоками.
                    }
                }

                foreach (var controlPair in docEditInfo.ControlSchemas)
                {
                    var controlSchema = controlPair.Value;

                    // A control without attributes can hold neither a condition nor target
                    // attribute sets, so it is skipped.
                    if (controlSchema.Attributes == null)
                        continue;

                    var condResult = 0;

                    // An expression attribute, when present, takes precedence; the list-based
                    // condition is used only when it is absent.
                    if (condExprAttrName != null && controlSchema.Attributes.TryGetValue(condExprAttrName,
                                out var condExprStr))
                    {
                        var condExprStrSmartCasted = MacroUtils.KSSmartCast(condExprStr);

                        // An expression that is empty after KSSmartCast leaves the control
                        // unchanged.
                        if (string.IsNullOrEmpty(condExprStrSmartCasted))
                            continue;

                        condResult = LogicalAnalyzer.ParseConditionEx(condExprStrSmartCasted,
                            macro.DocumentOutcomeInfo as BaseDocumentOutcomeInfo, macro.DataIndexes,
                            macro.TableOrder);

                        // A result of -1 is treated as a malformed condition: the error is shown
                        // and the remaining controls are not processed.
                        if(condResult == -1)
                        {
                            ErrorHelper.ShowError("Ошибка в макросе SMU.ConfigEditSchemaAttr: Неверно задано условие для элемента " + controlPair.Key);
                            return;
                        }
                    }
                    else
                    {
                        // Without a condition attribute the control is skipped, rather than being
                        // given the 0 attribute set.
                        if (condAttrName == null || !controlSchema.Attributes.TryGetValue(condAttrName,
                                out var reqAttrValues))
                            continue;

                        // The list is split on commas without trimming, so "A, B" yields "A" and "
                        // B"; matching ignores case.
                        var reqAttrValuesSplitted = reqAttrValues.Split(',');

                        // When no field is given, the fixed value X_CONDVAL is looked up in the
                        // list.
                        if (condExistsFld.IsDBNullOrEmpty())
                        {
                            condResult = reqAttrValuesSplitted.Contains(condVal, StringComparer.CurrentCultureIgnoreCase) ? 1 : 0;
                        }
                        else
                        {
                            // Anything other than exactly two dot-separated parts, such as
                            // "1.CODE", skips the control.
                            var splittedFld = condExistsFld.Split('.'); //Формат: [номер таблицы].[имя колонки] - SMU-6925.
                            if(splittedFld.Length != 2)
                                continue;

                            var tableIndex = MacroUtils.GetTableIndex(splittedFld[0]);
                            var colName = splittedFld[1];
                            // A missing data set, or a table index beyond the table count, skips
                            // the control.
                            if (outcome?.Data == null || outcome.Data.Tables.Count <= tableIndex)
                                continue;

                            var dataTable = outcome.Data.Tables[tableIndex];
                            if(dataTable == null)
                                continue;

                            // The result becomes 1 as soon as any row's value is in the list; with
                            // no rows it stays 0.
                            foreach(var row in dataTable.Rows)
                            {
                                var val = MacroUtils.GetStringValue(row as DataRow, colName);
                                condResult = reqAttrValuesSplitted.Contains(val, StringComparer.CurrentCultureIgnoreCase) ? 1 : 0;
                                if(condResult == 1)
                                    break;
                            }
                        }
                    }

                    ApplyAttr(controlSchema, condResult, attr1Name, attr0Name);
                }
            }
            finally
            {
                // Restores the caller's map so the temporary one does not stay on the macro after
                // this step.
                macro.DataIndexes = indexesForResetting;
            }
        }

        /// <summary>
        /// Применяет атрибуты.
        /// </summary>
        private static void ApplyAttr(ControlSchema2 control, int condResult, string attr1Name, string attr0Name)
        {
            Attr schema;
            // Any result other than 1 or 0 leaves the control untouched; otherwise the text of the
            // chosen attribute is parsed into an Attr schema by ExtractAttributes.
            if (condResult == 1)
            {
                control.Attributes.TryGetValue(attr1Name, out var val);
                schema = DocumentEditSchemaAdapter<DocumentSchemaIdentifier>.ExtractAttributes(val,
                    Loggers.Main);
            }
            else if (condResult == 0)
            {
                control.Attributes.TryGetValue(attr0Name, out var val);
                schema = DocumentEditSchemaAdapter<DocumentSchemaIdentifier>.ExtractAttributes(val,
                    Loggers.Main);
            }
            else
            {
                return;
            }

            // Only the first Ctrl entry is used. Its Props are parsed and copied over the
            // control's attributes, replacing equal keys and keeping all others.
            if (schema?.Ctrl != null && schema.Ctrl.Length != 0)
            {
                var controlAttributes = new SerializableDictionary<string, string>();
                DocumentEditSchemaAdapter<DocumentSchemaIdentifier>.ParseAttributes(controlAttributes, schema.Ctrl[0].Props,
                    Loggers.Main);

                foreach (var kv in controlAttributes)
                    control.Attributes[kv.Key] = kv.Value;
            }

            if (schema?.Lbl != null)
            {
                var labelAttributes = new SerializableDictionary<string, string>();
                DocumentEditSchemaAdapter<DocumentSchemaIdentifier>.ParseAttributes(labelAttributes, schema.Lbl.Props,
                    Loggers.Main);
                // Label properties are merged only when the control already has a label attribute
                // dictionary; otherwise they are parsed and dropped.
                if (control.LabelAttributes != null)
                {
                    foreach (var kv in labelAttributes)
                        control.LabelAttributes[kv.Key] = kv.Value;
                }
            }
        }
    }
}
