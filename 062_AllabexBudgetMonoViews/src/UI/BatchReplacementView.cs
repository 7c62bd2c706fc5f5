/*
 * A batch-replace editing form that reconfigures its value inputs whenever the user picks a
 * different field to replace. Loading subscribes to the field combo's selection change, and
 * closing unsubscribes. On each change the handler resolves the chosen object, finds its
 * description row in table 2, sets two check boxes from that row's bit mask, and shows either date
 * editors or text editors for tables 3 and 4. Text editors for "int" fields can also get a
 * dictionary button and lost-focus functions deserialized from XML in that row.
 */
using System;

using Allabex.Budget.Views;
using Allabex.Core.Collections;
using Allabex.Core.Utils;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views;
using Allabex.Meta.DomainObjects;
using Allabex.Core.DomainObjects;
using Allabex.Core.Data;
using Allabex.Core.MonoControls;
using Allabex.Core.Serialization;
using Allabex.Meta.Views.Objects;

namespace Allabex.Budget.MonoViews.UI
{
	public class BatchReplacementView : DocumentEditView, IBatchReplacementView
	{
		private const string REPLACE_FIELD_CONTROL = "DOC_BATCH_REPLACE_FIELD";
		private const string NEW_VALUE_CONTROL = "DOC_BATCH_REPLACE_NEW_VALUE";
		private const string OLD_VALUE_CONTROL = "DOC_BATCH_REPLACE_OLD_VALUE";
		private const string IGNORE_OLD_CONTROL = "DOC_BATCH_REPLACE_IGNORE_OLD";
		private const string DROP_VALUE_CONTROL = "DOC_BATCH_REPLACE_DROP_VALUE";

		private KSComboEditor2 m_comboEditor;

		public BatchReplacementView()
		{
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// The as cast leaves the field null when the control is missing or of another type;
			// then no handler is attached and closing skips the unsubscribe.
			m_comboEditor = GetControlByCode(REPLACE_FIELD_CONTROL) as KSComboEditor2;
			if (m_comboEditor != null)
				m_comboEditor.SelectionChanged += OnReplaceFieldSelectionChanged;
		}

		protected override void OnFormClosed(MonoFormClosedEventArgs e)
		{
			if (m_comboEditor != null)
				m_comboEditor.SelectionChanged -= OnReplaceFieldSelectionChanged;
			base.OnFormClosed(e);
		}

		private void OnReplaceFieldSelectionChanged(object sender, EventArgs e)
		{
			var objectName =
				MacroUtils.GetStringValue(((RelationalOutcome) OutcomeInfo.Outcome).Data, 0, "1.object");
			// An empty value or "0" in 1.object counts as no selection: row 0 of 2.object is used
			// instead and written back, so table 1 holds the object that was used.
			if(String.IsNullOrEmpty(objectName) || objectName.Trim() == "0")
			{
				objectName =
					MacroUtils.GetStringValue(((RelationalOutcome) OutcomeInfo.Outcome).Data, 0, "2.object");

				MacroUtils.SetCellValue(((RelationalOutcome)OutcomeInfo.Outcome).Data, "1.object",0,(object)objectName);
			}

			var dictionaryRows =
				((RelationalOutcome) OutcomeInfo.Outcome).GetRows("2", String.Format("OBJECT='{0}'", (objectName ?? String.Empty).Replace("'", "''")));

			// Only exactly one matching row drives the setup. Zero matches falls back to plain
			// text boxes without a dictionary; more than one does the same but logs an error
			// first.
			if(dictionaryRows.Length != 1)
			{
				if(dictionaryRows.Length > 0)
					ErrorHelper.LogError(
						"BatchReplaceView: Не удалось найти уникальную строку в таблице 2");
				SetTextBoxVisible();
				CorrectTextBoxSchema(String.Empty, String.Empty);
				return;
			}


			string controlType = dictionaryRows[0]["type"].ToString().ToLower();

			string visibleMasksString  = dictionaryRows[0]["visible"].ToString();
			int visibleMask;
			// A failed parse leaves 0, and a mask of 0 checks and disables both check boxes.
			int.TryParse(visibleMasksString,out visibleMask);

			var globalBatchReplaceString =
				MacroUtils.GetStringValue(((RelationalOutcome) OutcomeInfo.Outcome).Data, 0, "1.visiblemask");
			int globalBatchReplaceMask;
			int.TryParse(globalBatchReplaceString,out globalBatchReplaceMask);

			// Bit 32768 of table 1's visiblemask marks a global replace, which keeps IGNORE_OLD
			// disabled even when the field's mask allows it.
			bool isGlobalBatchReplace = (globalBatchReplaceMask & 32768) != 0;
			SetCheckBoxes(visibleMask,isGlobalBatchReplace);

			// The type is lowercased first. "varchar" and unknown types end the same way, and only
			// "int" receives dictionary and lost-focus schemas.
			switch(controlType)
			{
				case "datetime":
					{
						SetDateTimeVisible();
						break;
					}
				case "int":
					{
						SetTextBoxVisible();
						string dictMethodSchema = dictionaryRows[0]["dict_method"].ToString();
						string lostFocusMethodSchema = dictionaryRows[0]["lost_focus"].ToString();
						CorrectTextBoxSchema(dictMethodSchema, lostFocusMethodSchema);
						break;
					}
				case "varchar":
					{
						SetTextBoxVisible();
						CorrectTextBoxSchema(string.Empty, string.Empty);
						break;
					}
				default:
					{
						SetTextBoxVisible();
						CorrectTextBoxSchema(string.Empty, string.Empty);
						break;
					}
			}
		}

		private void SetCheckBoxes(int mask, bool isGlobalBatchReplace)
		{
			// Bit 1 enables IGNORE_OLD and leaves it unchecked. DROP_VALUE is enabled only when
			// bit 2 is set and bit 4 is clear: for example, mask 3 enables it, while mask 6 checks
			// and disables it. A disabled box is always forced to checked.
			bool visible = (mask & 1) != 0;

			KSCheckEditor2 checkEditor = (KSCheckEditor2)GetControlByCode(IGNORE_OLD_CONTROL);
			checkEditor.Focus();
			checkEditor.Checked = !visible;
			ApplyAttributes("1", "IGNORE_OLD", "enabled", visible && !isGlobalBatchReplace);

			visible = ((mask & 2) != 0 && (mask & 4) == 0);
			checkEditor = (KSCheckEditor2)GetControlByCode(DROP_VALUE_CONTROL);
			checkEditor.Focus();
			checkEditor.Checked = !visible;
			ApplyAttributes("1", "DROP_VALUE", "enabled", visible);
		}

		private void CorrectTextBoxSchema(string controlDictMethod, string controlLostFocus)
		{
			KSTextBox2 oldControl = (KSTextBox2)GetControlByCode(OLD_VALUE_CONTROL);
			KSTextBox2 newControl = (KSTextBox2)GetControlByCode(NEW_VALUE_CONTROL);

			if(oldControl == null)
			{
				var error =
					string.Format("BatchReplaceSetVisibleFields: не найден контрол с кодом {0}",
						OLD_VALUE_CONTROL);
				ErrorHelper.ShowAndLogError(error, new Exception(error));
				return;
			}

			if(newControl == null)
			{
				var error =
					string.Format("BatchReplaceSetVisibleFields: не найден контрол с кодом {0}",
						NEW_VALUE_CONTROL);
				ErrorHelper.ShowAndLogError(error, new Exception(error));
				return;
			}

			// The buttons are removed on every call and added back only when a dictionary method
			// is given, so a text-only field ends without them.
			oldControl.RemoveButtonDict();
			newControl.RemoveButtonDict();

			if(!String.IsNullOrEmpty(controlDictMethod))
			{
				Functions dictMethodFunctions =
					Serializer.XmlDeserialize<Functions>(controlDictMethod);
				// Both controls are assigned the same deserialized Functions instance.
				oldControl.Schema.ControlDictionaryMethod =
					newControl.Schema.ControlDictionaryMethod = dictMethodFunctions;

				if(!String.IsNullOrEmpty(controlLostFocus))
				{
					Functions lostFocusFunctions =
						Serializer.XmlDeserialize<Functions>(controlLostFocus);
					oldControl.Schema.ControlLostFocusMethod =
						newControl.Schema.ControlLostFocusMethod = lostFocusFunctions;
				}
				else
				{
					oldControl.Schema.ControlLostFocusMethod =
						newControl.Schema.ControlLostFocusMethod = null;
				}

				oldControl.AddButtonDict();
				newControl.AddButtonDict();
			}
		}


		/// <summary>
		/// Shows the value column and hides the datevalue column in tables 3 and 4, so only one
		/// kind of editor is visible per table; SetDateTimeVisible does the reverse.
		/// </summary>
		private void SetTextBoxVisible()
		{
			ApplyAttributes("3", "value", "visible", true);
			ApplyAttributes("4", "value", "visible", true);


			ApplyAttributes("3", "datevalue", "visible", false);
			ApplyAttributes("4", "datevalue", "visible", false);
		}

		private void SetDateTimeVisible()
		{
			ApplyAttributes("3", "value", "visible", false);
			ApplyAttributes("4", "value", "visible", false);

			ApplyAttributes("3", "datevalue", "visible", true);
			ApplyAttributes("4", "datevalue", "visible", true);
		}

		private void ApplyAttributes(string tableAlias, string columnName, string attributeName, bool value)
		{
			// The control is looked up by its binding "alias.column", for example "3.value"; when
			// no control is bound, the call does nothing.
			var code = GetControlCodeByBindData(String.Format("{0}.{1}", tableAlias, columnName));
			if(String.IsNullOrEmpty(code))
				return;

			var controlCode = code;
			SerializableDictionary<string, string> attributes = new SerializableDictionary<string, string>();
			attributes.Add(attributeName, (!value) ? "false" : "true");
			
			ApplyControlAttributes(controlCode, attributes);
		}
	}
}
