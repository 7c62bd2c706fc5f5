/*
 * Enables, disables, hides or clears controls depending on whether a source value matches a list
 * of trigger values. X_DISABLEVALUES is split on commas into a DisableValuesEx. The value tested
 * is the row-0 cell named by X_CTRLNAME, which defaults to the source control's table.column. The
 * source control's text is used only when no name can be built. Each id in X_CTRLIDS is handled by
 * its form: a bare code means a grid or table editor, and a table.column pair means a bound field.
 * X_MODE chooses toggle (0, the default) or disable-only (1), and X_CLEARMODE adds clearing (1),
 * hiding (1000) or both (1001).
 */
using System;
using System.Collections.Generic;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.Utils;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Objects;
namespace Allabex.Meta.MonoViews.Tasks.Macros.MacrosWrapperClasses {
	/// <summary>
	/// Блокировка контролов по значению контрола
	/// </summary>
	public static class DisableControlsByValues {
		/// <summary>
		/// Выполнение DisableControlsByValues
		/// </summary>
		/// <param name="macro">Макрос</param>
		/// X_CLEARMODE - очистка контролов
		/// X_CTRLNAME - имя контрола
		/// X_CTRLIDS - список контролов
		/// X_DISABLEVALUES - undocumented
		/// X_EMPTYVALUE - значение пустого контрола
		/// X_MODE - выбор метода блокировки
		public static void Execute(MacroSequence macro)
		{
			// This cast throws if the SourceView argument is not DictionaryArguments; it supplies
			// ControlSchema and ControlText below.
			DictionaryArguments macroArgs = (DictionaryArguments)macro.Arguments[MacroSequenceArguments.SourceView];
            
			string xDisableValues = macro.TryGetStringArgument("X_DISABLEVALUES");

			DisableValuesEx disableValues = new DisableValuesEx();
			//добавляем каждое значение в список
			foreach (string value in xDisableValues.Split(','))
			{
				// Values are trimmed and lowercased, so the list "Yes, NO" matches the inputs
				// "yes" or "No", because CheckValue also lowercases its input.
				disableValues.AddValue(value.Trim().ToLower());
			}

			string xControlIds = macro.TryGetStringArgument("X_CTRLIDS");
			string xClearMode = macro.TryGetStringArgument("X_CLEARMODE");

			//Название контрола с условием или таблица.колонка (table.1)
			string xBindControlName = macro.TryGetStringArgument("X_CTRLNAME");
            
			//Режим на выполнение:
			//0 - блокировать/Разблокировать контролы
			//1 - только блокировать контролы
			string xMode = macro.TryGetStringArgument("X_MODE");
			// An empty or missing mode becomes toggle mode, which enables as well as disables.
			if (string.IsNullOrEmpty(xMode))
			{
				xMode = "0";
			}
			//Значение для пустых контролов (для X_CLEARMODE = 1 и 1001)
			string xEmptyValue = macro.TryGetStringArgument("X_EMPTYVALUE");
            
			// All six arguments have already been read into locals, so the rest of the method does
			// not need them from the macro.
			macro.ClearMacroArguments(new string[] { "X_CLEARMODE", "X_CTRLNAME", "X_CTRLIDS", "X_DISABLEVALUES", "X_EMPTYVALUE", "X_MODE" });

			if (string.IsNullOrEmpty(xBindControlName) && macroArgs.ControlSchema != null)
			{
				// For example, TableOrder 1 and ColumnName "STATUS" give "1.STATUS", which names
				// the cell read next.
				xBindControlName = string.Format("{0}.{1}", macroArgs.ControlSchema.TableOrder, macroArgs.ControlSchema.ColumnName);
			}

			//Если задан X_CTRLNAME - получаем значение из соответствующей ячейки, если нет, то берем текст из аргументов
			string controlValue = MacroUtils.GetStringValue(((Allabex.Core.Data.RelationalOutcome)macro.DocumentOutcomeInfo.Outcome).Data, 0, xBindControlName);
			// ControlText replaces the cell value only when no binding name exists, that is, with
			// no X_CTRLNAME and no ControlSchema.
			if (string.IsNullOrEmpty(xBindControlName) &&
                !string.IsNullOrEmpty(macroArgs.ControlText))
				controlValue = macroArgs.ControlText;

			string[] controlIds = xControlIds.Split(',');
			foreach (string controlId in controlIds)
			{
				//Если ID в формате contrid
				if (controlId.Split('.').Length == 1)
				{
					// A code with no dot is acted on only when its control is a grid or a table
					// editor; controls of any other type are ignored.
					ControlType controlType = ((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).GetControlType(controlId);

					#region Контрол - Сетка
					if (controlType == ControlType.Grid || controlType == ControlType.TableEditor)
					{
						// Clear mode 1 empties all child controls of the grid, but only when the
						// value matches.
						if (string.Compare(xClearMode, "1", true) == 0)
						{
                            if (disableValues.CheckValue(controlValue))
								((IDocumentEditView)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View).ClearAllChildControls(controlId);
						}
						// Mode 0 sets enabled to "false" on a match and to "true" otherwise. Mode
						// 1 only ever disables, so it never re-enables a grid. For example, with
						// the list "closed", the value "Closed" disables the grid.
						if (string.Compare(xMode, "0", true) == 0)
						{
							SerializableDictionary<string, string> serializableDictionary = new SerializableDictionary<string, string>();
							serializableDictionary.Add("enabled", disableValues.CheckValue(controlValue) ? "false" : "true");
							((IDocumentEditView)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View).ApplyControlAttributes(controlId, serializableDictionary);
						}
						else
						{
							if (string.Compare(xMode, "1", true) == 0)
							{
								if (disableValues.CheckValue(controlValue))
								{
									SerializableDictionary<string, string> serializableDictionary = new SerializableDictionary<string, string>();
									serializableDictionary.Add("enabled", "false");
									((IDocumentEditView)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View).ApplyControlAttributes(controlId, serializableDictionary);
								}
							}
						}

						#region Сетки: Скрытие
						// Clear mode 1000 shows or hides the grid on top of the enable handling
						// above.
						if (string.Compare(xClearMode, "1000", true) == 0)
						{
							SerializableDictionary<string, string> serializableDictionary = new SerializableDictionary<string, string>();
							serializableDictionary.Add("visible", disableValues.CheckValue(controlValue) ? "false" : "true");

							((IDocumentEditView)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View).ApplyControlAttributes(controlId, serializableDictionary);
						}
						#endregion 
						//END контрол - cетка
					}
					#endregion
					//END если ID contrid
				} 
				else if (controlId.Split('.').Length == 2)
				{
					#region Очистка текстбокса
					// A table.column id refers to a data cell. Clear mode 1 writes X_EMPTYVALUE,
					// or DBNull if that is empty, into row 0 on a match.
					if (string.Compare(xClearMode, "1", true) == 0)
					{
						if (disableValues.CheckValue(controlValue))
							MacroUtils.SetCellValue(((Allabex.Core.Data.RelationalOutcome)macro.DocumentOutcomeInfo.Outcome).Data, controlId, 0, string.IsNullOrEmpty(xEmptyValue) ? DBNull.Value : (object)xEmptyValue);
					}
					#endregion
                    
					#region Скрытие/Очистка + скрытие дочерних контролов
					if (string.Compare(xClearMode, "1001", true) == 0)
					{
						if (disableValues.CheckValue(controlValue))
							MacroUtils.SetCellValue(((Allabex.Core.Data.RelationalOutcome)macro.DocumentOutcomeInfo.Outcome).Data, controlId, 0, string.IsNullOrEmpty(xEmptyValue) ? DBNull.Value : (object)xEmptyValue);
                        
						// The control bound to the field is found by its binding, because
						// attributes are applied by control code.
						string xControlCodeTmp = ((IDocumentEditView)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View).GetControlCodeByBindData(controlId);
						SerializableDictionary<string, string> serializableDictionary = new SerializableDictionary<string, string>();
						serializableDictionary.Add("visible", disableValues.CheckValue(controlValue) ? "false" : "true");

						((IDocumentEditView)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View).ApplyControlAttributes(xControlCodeTmp, serializableDictionary);
                        
					}
					#endregion
 
					#region Скрытие
					// Only mode 1000 skips the editable handling. Clear modes 1 and 1001 and an
					// empty mode all fall into the else branch, so 1001 both hides the control and
					// sets its editable state.
					if (string.Compare(xClearMode, "1000", true) == 0)
					{
						IDocumentEditView docEditView = (IDocumentEditView)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View;
						string xControlCodeTmp = docEditView.GetControlCodeByBindData(controlId);

						SerializableDictionary<string, string> serializableDictionary = new SerializableDictionary<string, string>();
						serializableDictionary.Add("visible", disableValues.CheckValue(controlValue) ? "false" : "true");

						((IDocumentEditView)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View).ApplyControlAttributes(xControlCodeTmp, serializableDictionary);
					}
					else
					{
						string xControlCodeTmp = ((IDocumentEditView)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View).GetControlCodeByBindData(controlId);

						if (string.Compare(xMode, "0", true) == 0)
						{
							SerializableDictionary<string, string> serializableDictionary = new SerializableDictionary<string, string>();
							// Bound fields use the editable attribute with "0"/"1", while grids
							// use enabled with "false"/"true".
							serializableDictionary.Add("editable", disableValues.CheckValue(controlValue) ? "0" : "1");

							((IDocumentEditView)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View).ApplyControlAttributes(xControlCodeTmp, serializableDictionary);

						}
						else if (string.Compare(xMode, "1", true) == 0 && disableValues.CheckValue(controlValue))
						{
							SerializableDictionary<string, string> serializableDictionary = new SerializableDictionary<string, string>();
							serializableDictionary.Add("editable", "0");

							((IDocumentEditView)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View).ApplyControlAttributes(xControlCodeTmp, serializableDictionary);
						}
					}
                    
					#endregion
				}
			}
			macro.InvokeStepComplete();
		}
	}
	/// <summary>
	/// Holds the trigger values. Once any entry containing "like" is added, CheckValue also matches
	/// by substring.
	/// </summary>
	public class DisableValuesEx : List<string>
	{
		/// <summary>
		/// Правило проверки содержит оператор like?
		/// </summary>
		private bool m_smartSearchEnabled;

		public DisableValuesEx()
		{
		}

		public void AddValue(string value)
		{
			// The check looks for "like" anywhere in the value, so an entry such as "unlike" also
			// turns on substring matching.
			if (value.Contains("like"))
			{
				m_smartSearchEnabled = true;
			}
			Add(value);
		}

		/// <summary>
		/// Returns true if the lowercased input matches an entry. Substring rules are tried first,
		/// and an exact match is tried after them.
		/// </summary>
		public bool CheckValue(string value) {
            if (m_smartSearchEnabled) {
				foreach (string item in this) {
					if (item.Contains("like") && item.Split(' ').Length > 1) {
						// The word after the first space is the substring; "like abc" matches
						// "xabcx". An entry with no space is matched only exactly.
						if (value.ToLower().Contains(item.Split(' ')[1])) {
							return true;
						}
					}
				}
			}
			// Entries are compared as stored. Execute lowercases them, so this case-insensitive
			// match depends on the caller lowercasing the values it adds.
			return Contains(value.ToLower());
		}
	}
}
