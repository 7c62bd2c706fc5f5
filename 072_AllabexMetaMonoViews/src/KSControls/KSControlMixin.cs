/*
 * Extension methods that set up KS controls from a schema and from string attribute dictionaries,
 * covering naming, the label, anchors and sizes, reflection-driven property setting, side buttons,
 * data binding, percentage layout, the empty check and tooltips. Initialize stores the schema and
 * builds the name before the control's own Initialize runs. ApplyAttributes creates the label
 * first and then applies fixed pixel values, leaving values that end in "%" untouched. Those are
 * resolved later by AdjustRateSize against a size such as the one from GetContainerSize, or
 * against the parent named through ApplyParentAttributes. AddControlButton, ReorderButtons and
 * RemoveButton share a caller-owned ordered dictionary that maps each button to its slot index.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;

using Allabex.Core.Collections;
using Allabex.Core.DomainObjects;
using Allabex.Core.Utils;
using Allabex.Core.MonoControls;
using Allabex.Core.Reflection;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.ResourceProvider;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoViews.Utils;
using Allabex.Meta.DomainObjects;

using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;
using SystemColors = Allabex.Core.Views.SystemColors;
using RelationalOutcome = Allabex.Core.Data.RelationalOutcome;
using ControlSchemasDictionary = Allabex.Meta.DomainObjects.ControlSchemasDictionary;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;

namespace Allabex.Meta.MonoViews.KSControls
{
    /// <summary>
    /// Holds no state of its own; everything read or written lives on the control, its Schema, its
    /// label, or the button dictionary supplied by the caller.
    /// </summary>
    public static class KSControlMixin
    {

		/// <summary>
		/// Инициализация элемента управления на основе схемы
		/// </summary>
		public static void Initialize(
			this IKSControl control,
			ControlSchema2 schema)
		{
			// Schema is assigned even when null, which clears any earlier schema; in that case
			// ProfileKey and Name are left as they were.
			control.Schema = schema;

			if (schema != null) {

                // Name gets at most one suffix, taken from the first non-empty of Title,
                // ColumnName and TableName. Example: ObjectCode "C1" with an empty Title and
                // ColumnName "Amount" gives "C1#Amount".
                control.ProfileKey = schema.ObjectCode;
				control.Name = schema.ObjectCode;

                if (!String.IsNullOrEmpty(schema.Title)) {
					control.Name += "#" + schema.Title;
				} else if (!String.IsNullOrEmpty(schema.ColumnName)) {
					control.Name += "#" + schema.ColumnName;
				} else if (!String.IsNullOrEmpty(schema.TableName)) {
					control.Name += "#" + schema.TableName;
				}
			}

			// The control's own Initialize runs last, so it already sees the Schema, ProfileKey
			// and Name set above.
			control.Initialize();
		}

		/// <summary>
		/// The control must also be a MonoControl, or the cast below throws. Keys are matched after
		/// lower-casing, and they are handled in dictionary order, so interacting keys such as
		/// movetoright and extendtoright depend on that order.
		/// </summary>
		public static void ApplyAttributes(
			this IKSControl ksControl,
			SerializableDictionary<string, string> attributes)
		{

            var control = (MonoControl)ksControl;

			// The label is created before the loop so that the visible and allowempty cases can
			// update it; CreateLabelControl returns early if a label already exists.
			ksControl.CreateLabelControl();
			// Docking and auto-size are turned off so the explicit Left, Top, Width and Height set
			// below are not overridden by layout.
			control.Dock = MonoDockStyle.None;
			control.AutoSize = false;

			// show_disable is only recorded inside the loop and applied after it, so it wins over
			// any Enabled value set by the editable key, whatever the key order.
			bool showDisable = false;
			foreach (var name in attributes.Keys)
			{
				var type = control.GetType();
				switch (name.ToLower())
				{
					case "visible":
						string visible = attributes[name].Trim();
						// Anything that is not a false string counts as visible; AltVisible keeps
						// the requested value, and GetEmptyStatus checks it alongside Visible.
						ksControl.AltVisible = !visible.IsFalseString();
						control.Visible = ksControl.AltVisible;
                        if (ksControl.LabelControl != null) {
							((MonoControl)ksControl.LabelControl).Visible = ksControl.AltVisible;
						}
						break;
					case "allowempty":
						var allowIsEmptyText = attributes[name].Trim();
						// A required field (AllowEmpty false) on a KSTextBox2 gets the
						// required-field colour; an optional one gets the style colour when
						// read-only and Color.Empty otherwise. The label is told about the flag as
						// well.
						ksControl.AllowEmpty = !allowIsEmptyText.IsFalseString();
						if (ksControl is KSTextBox2)
						    ((KSTextBox2)ksControl).BackColor = ksControl.AllowEmpty ? (ksControl.ReadOnly
						        ? StyleManager.BackColor : Color.Empty)
						        : SystemColors.KSColors.IsRequiredFieldColor;

					    if (ksControl.LabelControl is KSLinkLabel) {
					        ((KSLinkLabel)ksControl.LabelControl).CorrectLabelAttributes(ksControl.AllowEmpty);
					    } else if (ksControl.LabelControl is KSLabel2) {
					        ((KSLabel2)ksControl.LabelControl).CorrectLabelAttributes(ksControl.AllowEmpty);
					    }

						break;
					case "readonly"://Обрабатывается в наследниках
						break;
					case "show_disable":
						var show = attributes[name].Trim();
						// Only the exact trimmed value "1" counts here, unlike the anchor keys
						// below, which accept any true string.
						if (show == "1") {
							showDisable = true;
						}
						break;
					case "extendtoright":
						var toRight = attributes[name].Trim();
						if (StringHelper.IsTrueString(toRight)) {
							// Extending keeps the Left anchor and adds Right, so the control
							// stretches as its container widens.
							control.Anchor |= MonoAnchorStyles.Right;
						}
						break;
					case "extendtobottom":
						var toBottom = attributes[name].Trim();
						if (StringHelper.IsTrueString(toBottom)) {
							control.Anchor |= MonoAnchorStyles.Bottom;
						}
						break;
					case "movetoright":
						var moveToRight = attributes[name].Trim();
						if (StringHelper.IsTrueString(moveToRight)) {
							// Moving drops Left and adds Right, so the control keeps its distance
							// from the right edge without stretching.
							control.Anchor &= ~MonoAnchorStyles.Left;
							control.Anchor |= MonoAnchorStyles.Right;
						}
						break;
					case "movetobottom":
						var moveToBottom = attributes[name].Trim();
						if (StringHelper.IsTrueString(moveToBottom)) {
							control.Anchor &= ~MonoAnchorStyles.Top;
							control.Anchor |= MonoAnchorStyles.Bottom;
						}
						break;
					case "editable":
						var editable = attributes[name].Trim();
						// The lookup ignores case, so it finds a property named ReadOnly; it
						// yields null when the type has none, and the branches below then skip the
						// readonly setting.
						PropertyInfo readOnlyInfo = type.GetProperty(
							"readonly", BindingFlags.SetField | BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

						// Invisible only disables the control; visibility itself is not touched
						// here.
						if (ControlAttributes.EqualsEditableAttr(ControlAttributes.Editable.Invisible, editable)) {
							control.Enabled = false;
						}
						else if (ControlAttributes.EqualsEditableAttr(ControlAttributes.Editable.Disabled, editable)) {
							// Disabled keeps the control enabled and clears readonly when that
							// property exists.
							control.Enabled = true;
							if (readOnlyInfo != null) {
								readOnlyInfo.SetValue(control, false, null);
							}
						}
						else if (ControlAttributes.EqualsEditableAttr(ControlAttributes.Editable.ReadWrite, editable) ||
						         ControlAttributes.EqualsEditableAttr(ControlAttributes.Editable.ReadOnly, editable)) {
						    control.Enabled = true;
						    // Both stay tab stops. The readonly property below is set only for ReadOnly.
						    control.TabStop = true;
						    if (readOnlyInfo != null)
						    {
						        try
						        {
						            // A KSComboEditor2 gets readonly false even for ReadOnly;
						            // other controls get true for ReadOnly and false for
						            // ReadWrite. Setter exceptions are swallowed.
						            if (ksControl is KSComboEditor2 && ControlAttributes.EqualsEditableAttr(ControlAttributes.Editable.ReadOnly, editable))
						                readOnlyInfo.SetValue(control, false, null);
						            else
						                readOnlyInfo.SetValue(control, ControlAttributes.EqualsEditableAttr(ControlAttributes.Editable.ReadOnly, editable), null);
						        }
						        catch (Exception)
						        {
						        }
						    }
                        }
						break;
					case "width":
						// Percentage values are left for AdjustRateSize; any other non-numeric
						// value makes int.Parse throw out of this method.
						if (!attributes[name].Trim().EndsWith("%")) {
							control.Width = int.Parse(attributes[name].Trim());
						}
						break;
					case "height":
						if (!attributes[name].Trim().EndsWith("%")) {
							control.Height = int.Parse(attributes[name].Trim());
						}
						break;
					case "left":
						if (!attributes[name].Trim().EndsWith("%")) {
							control.Left = int.Parse(attributes[name].Trim());
							// Left is offset by 4 and Top by 5, the same margins AdjustRateSize
							// and AdjustSize keep. Example: left "100" gives Left 104.
							control.Left += 4;
						}
						break;
					case "top":
						if (!attributes[name].Trim().EndsWith("%")) {
							control.Top = int.Parse(attributes[name].Trim());
							control.Top += 5;
						}
						break;
				    case "color":
				        // The value is read as a colour name such as "Red".
				        control.ForeColor = Color.FromName(attributes[name].Trim());
				        break;
				    default:

						// Any other key is treated as a public instance property name, matched
						// ignoring case. Unknown names move straight to the next key; matches are
						// converted and set by SetPropertyValue.
						PropertyInfo propertyInfo = type.GetProperty(
							name, BindingFlags.SetField | BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
						if (propertyInfo == null) {
							continue;
						}
						SetPropertyValue(control, propertyInfo, attributes[name].Trim());
                        break;

				}
			}
			if (showDisable) {
				// управлять доступностью элемента управления с помощью флага show_disable
				control.Enabled = false;
			}
		}

		/// <summary>
		/// A label is built only when none exists yet and the schema has non-empty LabelAttributes.
		/// A link label is chosen when the schema has a ControlLabelDictionaryMethod, and a plain
		/// label otherwise. The text is the Title with trailing colons and spaces removed plus one
		/// colon: "Name: " becomes "Name:", and a null Title gives ":".
		/// </summary>
		private static void CreateLabelControl(this IKSControl control) {
			if (control.LabelControl != null) {
				return;
			}
		    if (control.Schema != null && control.Schema.LabelAttributes != null && control.Schema.LabelAttributes.Count > 0)
		    {

		        // По умолчанию label должна быть текстовой
		        if (control.Schema.ControlLabelDictionaryMethod != null)
		        {
		            control.LabelControl = new KSLinkLabel()
		                                       {
		                                           Text = (control.Schema.Title ?? String.Empty).TrimEnd(": ".ToCharArray()) + ":",
		                                           Schema = new ControlSchema2 { ControlLabelDictionaryMethod = control.Schema.ControlLabelDictionaryMethod }
		                                       };

		            //Задаем tolltips
		            foreach (var attributeName in control.Schema.LabelAttributes.Keys.Where(attributeName => "TOOLTIP".Equals(attributeName, StringComparison.OrdinalIgnoreCase)))
		            {
		                // Only the first TOOLTIP key, in any case, is used; the loop stops after
		                // it.
		                control.LabelControl.Schema.Tooltip = control.Schema.LabelAttributes[attributeName].Trim();
		                break;
		            }
		        }
		        else
		        {
		            control.LabelControl = new KSLabel2()
		                                       {
		                                           Text = (control.Schema.Title ?? String.Empty).TrimEnd(": ".ToCharArray()) + ":",
		                                           Appearance = { BackColor = Color.Transparent}
		                                       };
		        }

		        // The label is configured through the same ApplyAttributes as the control, and
		        // then AdditionalTune receives both the label attributes and the control
		        // attributes.
		        control.LabelControl.ApplyAttributes(control.Schema.LabelAttributes);
		        if (control.LabelControl is KSLabel2)
		            ((KSLabel2)control.LabelControl).AdditionalTune(control.Schema.LabelAttributes, control.Schema.Attributes);
		        else
		            ((KSLinkLabel)control.LabelControl).AdditionalTune(control.Schema.LabelAttributes, control.Schema.Attributes);
		        return;
		    }
		}

		/// <summary>
		/// The parentcontrol key sets ParentCode, which AdjustRateSize uses to size this control
		/// against its parent, so Schema must be non-null when that key is present. Keys of the
		/// form "container.X" set property X on the control, and all other keys are ignored.
		/// </summary>
		public static void ApplyParentAttributes(
			this IKSControl control,
			SerializableDictionary<string, string> attributes)
		{

			foreach (var key in attributes.Keys) {
				if (String.Compare(key, "parentcontrol", true) == 0) {
					control.Schema.ParentCode = attributes[key].ToString().Trim();
				} else if (key.ToLower().StartsWith("container.")) {
					// Example: "container.Width" yields the property name "Width".
					string fieldName = key.Substring("container.".Length);
					var type = control.GetType();
					PropertyInfo propertyInfo = type.GetProperty(
						fieldName, BindingFlags.SetField | BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
					if (propertyInfo == null) {
						continue;
					}
					SetPropertyValue(control, propertyInfo, attributes[key].ToString().Trim());
				}
			}
		}

		/// <summary>
		/// Color properties are converted from a colour name and all others through
		/// Convert.ChangeType. If conversion fails, the error is logged and the raw string is
		/// passed to ReflectionHelper.SetPropertyValue instead. Failures from the setter are logged
		/// and swallowed.
		/// </summary>
		private static void SetPropertyValue(object instance, PropertyInfo propertyInfo, string value)
		{
			object converted;

			try {
				// Convert.ChangeType cannot produce enum or nullable targets, so those throw here
				// and go through the fallback path.
				converted = (propertyInfo.PropertyType == typeof (Color)) ? Color.FromName(value) : Convert.ChangeType(value, propertyInfo.PropertyType);
			} catch (Exception ex) {
				ErrorHelper.LogError(
					string.Format("Не удалось преобразовать строку [{0}] к типу [{1}]", value,
					              propertyInfo.PropertyType), ex);
				ReflectionHelper.SetPropertyValue(instance, propertyInfo.Name, value);
				return;
			}

			try {
				propertyInfo.SetValue(instance, converted, null);
			} catch (Exception ex) {
				ErrorHelper.LogError(
					string.Format("Не удалось проставить значение [{0}] в свойство [{1}]", value, propertyInfo.Name), ex);
			}
		}
		
		/// <summary>
		/// Возвращает название таблицы связанной с моделью
		/// </summary>
		public static string GetTableName(this IKSControl control) {

			// Grid controls take the table from GridSchema and other controls from Schema; either
			// gives null when that schema is missing.
			return (control is IGridControl)
			       	? ((IGridControl)control).GridSchema != null ? ((IGridControl)control).GridSchema.TableName : null
			       	: control.Schema != null ? control.Schema.TableName : null;
		}

		/// <summary>
		/// Возвращает название колонки связанной с моделью
		/// </summary>
		public static string GetColumnName(this IKSControl control) {

			return control.Schema != null ? control.Schema.ColumnName : null;
		}

        public static bool IsColumnNameEmpty(this IKSControl control) {

            // A missing schema counts as an empty column name.
            return control.Schema == null || control.Schema.ColumnNameEmpty;
        }

        public static string GetKeyColumnName(this IKSControl control)
        {

            return control.Schema != null ? control.Schema.KeyColumnName : null;
        }

        public static bool IsKeyColumnNameEmpty(this IKSControl control) 
        {

            // A missing schema likewise counts as an empty key column name.
            return control.Schema == null ? true : control.Schema.KeyColumnNameEmpty;
        }

        public static string GetDictionaryCode(this IKSControl control)
        {

            return control.Schema == null ? null : control.Schema.DictionaryCode;
		}

        public static ControlSchemasDictionary GetControlSchemas(this IKSControl control)
        {

			// OutcomeInfo is preferred. Without it, the schema's DocumentSchema is cast to
			// DocumentSchemaOutcome2, and the result is null when both are null.
			return control.OutcomeInfo != null || control.Schema != null
                   ? control.OutcomeInfo != null
                         ? control.OutcomeInfo.ControlSchemas
                         : ((DocumentSchemaOutcome2) control.Schema.DocumentSchema).ControlSchemas
					: null;
		}

		public static bool HasDictionary(this IKSControl control)
		{
            // Any non-empty dictionary code counts; a null schema gives a null code and so false.
            return !String.IsNullOrEmpty(control.GetDictionaryCode());
		}

		public static void AddControlButton(
			this MonoControl control,
			string iconName,
			string namePrefix,
			EventHandler onButtonClick,
			bool multiLine,
			OrderedDictionary<MonoButton, int> buttonCollection,
		    bool isClassicStyle)
		{
		    // The button is named prefix plus control name, which is the name RemoveButton
		    // searches for. The click handler is attached after layout and registration.
		    var dicButton = new MonoButton()
		    {
		        BackgroundImage = ResourceProvider.LoadImage(iconName),
		        Name = namePrefix + control.Name,
		    };

			control.AddControlButton(multiLine, buttonCollection, dicButton, isClassicStyle);
			dicButton.Click += onButtonClick;
        }

        public static void AddControlButton(
            this MonoControl control,
            bool multiLine,
            OrderedDictionary<MonoButton, int> buttonCollection,
            MonoButton dicButton,
            bool isClassicStyle) {
            // Soft style is used unless the classic style is requested while the application is
            // unstyled.
            if (!isClassicStyle || StyleManager.ApplicationStyled)
                dicButton.ButtonStyle = MonoUIElementButtonStyle.ButtonSoft;

            dicButton.TabStop = false;
            // Buttons are 20 wide. A single-line control taller than 20 passes its height on;
            // otherwise the height is 20. Example: single-line height 24 gives 20x24, multi-line
            // height 60 gives 20x20.
            dicButton.Size = new Size(20, !multiLine && control.Height > 20 ? control.Height : 20);
            dicButton.UseOsThemes = MonoDefaultableBoolean.False;
            dicButton.Visible = control.Visible;
            if ((control.Anchor & MonoAnchorStyles.Bottom) == MonoAnchorStyles.Bottom)
                dicButton.Anchor |= MonoAnchorStyles.Bottom;

            // A right-anchored field pins its button to the right instead of the left.
            if ((control.Anchor & MonoAnchorStyles.Right) == MonoAnchorStyles.Right)
            {
                dicButton.Anchor |= MonoAnchorStyles.Right;
                dicButton.Anchor &= ~MonoAnchorStyles.Left;
            }
            // Without a parent the button is neither added nor registered. A new button's slot is
            // the count before adding, giving slots 0, 1, 2 and so on.
            if (control.Parent != null) {
                control.Parent.Controls.Add(dicButton);
                dicButton.BringToFront();
                //Добавляем кнопку в коллекцию
                if (!buttonCollection.ContainsKey(dicButton))
                    buttonCollection.Add(dicButton, buttonCollection.Count);
            }
		}

		/// <summary>
		/// Buttons sit in a row that ends at the control's right edge, 19 apart, so neighbours
		/// overlap by 1 pixel. Example: Right 300 with two buttons gives startX 300-40+1 = 261 and
		/// buttons at 261 and 280. Unless delete is set, the control then narrows by 19 per button.
		/// </summary>
		public static void ReorderButtons(this MonoControl control, bool delete, OrderedDictionary<MonoButton, int> buttonCollection)
		{
			var startX = control.Right - buttonCollection.Count * 20 + buttonCollection.Count - 1;
			foreach (var button in buttonCollection.Keys)
			{
				var order = buttonCollection[button];
				button.Location = new Point(startX + order * 19, control.Location.Y);
			}
			if (!delete)
				control.Width -= buttonCollection.Count * 19;
		}

		/// <summary>
		/// The button is found by name anywhere under the parent, and nothing happens unless
		/// exactly one match exists. The remaining slots are renumbered 0..n-1 in key order so
		/// ReorderButtons leaves no gap, and the control regains 19 pixels.
		/// </summary>
		public static void RemoveButton(this MonoControl control, string buttonName, OrderedDictionary<MonoButton, int> buttonCollection)
		{
			if (control.Parent == null)
			    return;

		    var controls = control.Parent.Controls.Find(buttonName, true);
			if (controls.Length != 1)
			    return;

		    control.Parent.Controls.Remove(controls[0]);
			// The cast throws if the matched control is not a MonoButton.
			if (buttonCollection.ContainsKey((MonoButton)controls[0]))
				buttonCollection.Remove((MonoButton) controls[0]);

			var i = 0;
			// The keys are copied with ToList so that values can be reassigned while looping.
			foreach (var key in buttonCollection.Keys.ToList()) {
					buttonCollection[key] = i++;
			}
			control.Width += 19;
		}

		/// <summary>
		/// Заполнение контрола данными
		/// </summary>
		public static void BindData(this IKSControl control) {
			// получить источник
			var tableName = control.GetTableName();
			var columnName = control.GetColumnName();

            // OutcomeInfo is read only after the name checks.
			if (String.IsNullOrEmpty(tableName) || String.IsNullOrEmpty(columnName)) {
				return;
			}
            // The outcome must be a RelationalOutcome; its Data is read as a DataSet holding the
            // named table.
            var contentData = ((RelationalOutcome)control.OutcomeInfo.Outcome).Data;

			// получить текстовое значение для элемента управления
			try {
                // A missing column returns silently. A missing table makes the Tables indexer
                // return null, which throws inside the try and is shown and logged.
                if (contentData.Tables[tableName].Columns.IndexOf(columnName) < 0) {
                    return;
                }

				// Example: table "Orders" and column "Amount" give the data member
				// "Orders.Amount", bound through the control's BindingPropertyName at the schema's
				// default position.
				var dataMember = string.Format("{0}.{1}", tableName, columnName);
                ControlUtils.BindData((MonoControl)control, control.BindingPropertyName, contentData, dataMember, control.Schema.DefaultBindingPosition);
            } catch (Exception ex) {
				ErrorHelper.ShowAndLogError(
					string.Format("Ошибка построения документа. Не удалось привязать данные к элементу управления [{0}.{1}]",
					              tableName, columnName), ex);
			}
		}

		/// <summary>
		/// The size is the largest right edge plus 8 by the largest bottom edge plus 10. Example:
		/// controls reaching 300 and 120 give 308x130, and an empty collection gives 8x10.
		/// </summary>
		public static Size GetContainerSize(this KSControlsCollection collection)
		{
			int width = 0;
			int height = 0;
			foreach (IKSControl control in collection) {
				var ctrlToCalc = (MonoControl)control;
				if (ctrlToCalc.Left + ctrlToCalc.Width > width) {
					width = ctrlToCalc.Left + ctrlToCalc.Width;
				}
				if (ctrlToCalc.Top + ctrlToCalc.Height > height) {
					height = ctrlToCalc.Top + ctrlToCalc.Height;
				}
			}
			return new Size(width + 8, height + 10);
		}

		public static void AdjustRateSize(this KSControlsCollection collection, Size containerSize)
		{
			foreach (IKSControl control in collection) {
				AdjustRateSize(collection, containerSize, control);
			}
		}

		private static void AdjustRateSize(KSControlsCollection collection, Size containerSize, IKSControl control)
		{
			// When ParentCode names a control in the collection, the parent is sized first,
			// recursively, and the child is then sized against the parent's new size. Otherwise
			// the child is sized against the container.
			if (!String.IsNullOrEmpty(control.Schema.ParentCode) && collection.Contains(control.Schema.ParentCode)) {
				IKSControl parentControl = collection[control.Schema.ParentCode];
				AdjustRateSize(collection, containerSize, parentControl);
				AdjustRateSize(control, ((MonoControl)parentControl).Size);
			} else {
				AdjustRateSize(control, containerSize);
			}
		}

		/// <summary>
		/// Only values ending in "%" are handled here; fixed pixel values were already applied by
		/// ApplyAttributes. The Schema and its Attributes must be non-null.
		/// </summary>
		public static void AdjustRateSize(
			this IKSControl ksControl,
			Size containerSize)
		{

            var control = (MonoControl)ksControl;

			foreach (var name in ksControl.Schema.Attributes.Keys) {
				var value = ksControl.Schema.Attributes[name].ToString().Trim();
				if (String.Compare(name, "width", true) == 0) {
					if (!value.EndsWith("%")) continue;
					control.Anchor |= MonoAnchorStyles.Left | MonoAnchorStyles.Right;
					// The percentage is taken from the container width with integer division.
					// Example: 50% of 400 gives 200. If Left plus width plus the margin overflows,
					// the control is clipped to the container.
					int width = int.Parse(value.Trim(new[] { '%' })) * containerSize.Width / 100;
					// Example: 50% of 400 with Left 250 overflows, so the width becomes 400-250-4
					// = 146. Negative results are not guarded here.
					control.Width = control.Left + width + 4 > containerSize.Width ? containerSize.Width - control.Left - 4 : width;
				} else if (String.Compare(name, "height", true) == 0) {
					if (!value.EndsWith("%")) continue;
					control.Anchor |= MonoAnchorStyles.Top | MonoAnchorStyles.Bottom;
					// Example: 25% of height 200 gives 50, and with Top 170 that overflows 200, so
					// the height becomes 200-170-5 = 25.
					int height = int.Parse(value.Trim(new[] { '%' })) * containerSize.Height / 100;
					control.Height = control.Top + height + 5 > containerSize.Height ? containerSize.Height - control.Top - 5 : height;
				} else if (String.Compare(name, "left", true) == 0) {
					if (!value.EndsWith("%")) continue;
					// A percentage left switches anchoring to Right. Example: 50% of 400 gives
					// 200, plus the 4 margin gives Left 204, and Width is clipped if the right
					// edge then overflows.
					control.Anchor &= ~MonoAnchorStyles.Left;
					control.Anchor |= MonoAnchorStyles.Right;
					control.Left = int.Parse(value.Trim(new[] { '%' })) * containerSize.Width / 100;
					control.Left += 4;
					if (control.Left + control.Width + 4 > containerSize.Width) {
						control.Width = containerSize.Width - control.Left - 4;
					}
				} else if (String.Compare(name, "top", true) == 0) {
					if (!value.EndsWith("%")) continue;
					// Top is replaced by Bottom in the anchor.
					control.Anchor = control.Anchor & ~MonoAnchorStyles.Top | MonoAnchorStyles.Bottom;
					// Example: 10% of height 300 gives 30, plus the 5 margin gives Top 35, with
					// the height clipped on overflow.
					control.Top = int.Parse(value.Trim(new[] { '%' })) * containerSize.Height / 100;
					control.Top += 5;
					if (control.Top + control.Height + 5 > containerSize.Height) {
						control.Height = containerSize.Height - control.Top - 5;
					}
				} else {
					continue;
				}
			}
		}

		/// <summary>
		/// Recurses only into children that hold their own KSControls; a null collection ends the
		/// descent.
		/// </summary>
		public static void AdjustChildSize(this IKSControl control)
		{
			if (control.KSControls == null) {
				return;
			}
			foreach (IKSControl child in control.KSControls) {
				if (child.KSControls != null) {
					child.AdjustChildSize();
				}
			}
		}

        /// <summary>
        /// Horizontal correction happens only for a positive container width that the right edge
        /// plus the 4 margin exceeds. A right-only anchored control is shifted left with its label,
        /// and any other control is narrowed. Example: container 400, Left 350, Width 100 gives
        /// delta 100-50+4+8 = 62 and Left 288; otherwise Width becomes 400-350-4 = 46.
        /// </summary>
        public static void AdjustSize(this IKSControl ksControl, Size containerSize) {
            var control = (MonoControl)ksControl;

            // коррекция положения элементов управления
            if (containerSize.Width > 0 && containerSize.Width < control.Left + control.Width + 4) {
                if ((control.Anchor & (MonoAnchorStyles.Left | MonoAnchorStyles.Right)) ==
                    (MonoAnchorStyles.Right)) {
                    int delta = control.Width - (containerSize.Width - control.Left) + 4;
                    delta += 8;
                    control.Left -= delta;
                    if (ksControl.LabelControl != null) {
                        var label = (MonoControl)ksControl.LabelControl;
                        label.Left -= delta;
                    }
                } else {
                    control.Width = containerSize.Width - control.Left - 4;
                }
            }

            // The height is clipped the same way with a 5 margin, but only when the container
            // height is positive.
            if (containerSize.Height > 0 && containerSize.Height < control.Top + control.Height + 5) {
                control.Height = containerSize.Height - control.Top - 5;
            }
		}

		/// <summary>
		/// The title is taken from the label text without trailing colons and spaces, then from the
		/// schema Title, then from Name, and wrapped in a fixed quoted phrase. The label must be a
		/// MonoControl.
		/// </summary>
		public static string GetControlName(this IKSControl control) {
			var labelControl = (MonoControl)control.LabelControl;
			string title = labelControl != null && labelControl.Text != null ? labelControl.Text.TrimEnd(": ".ToCharArray()) : null;
			return String.Format("Поле \"{0}\"", !String.IsNullOrEmpty(title) ? title : ((control.Schema != null && !String.IsNullOrEmpty(control.Schema.Title)) ? control.Schema.Title : control.Name));
		}

		/// <summary>
		/// True means the field passes the empty check: empties are allowed, a value is present,
		/// the control is read-only without an enabled dictionary, disabled, or hidden in both
		/// Visible and AltVisible. False means a required, empty, editable, visible control.
		/// </summary>
		public static bool GetEmptyStatus(this IKSControl control) {
			var monoControl = (MonoControl)control;
			if (control.AllowEmpty ||
                !control.IsEmpty ||
				((control.ReadOnly && !control.DictionaryEnabled) || !monoControl.Enabled) ||
				!(monoControl.Visible || control.AltVisible)) {
				return true;
			}
			return false;
		}

        public static void SetTooltipText(
			this IKSControl control,
			ControlStatus status,
			string controlStatusDescription,
			MonoToolTipManager ultraToolTipManager,
			string validTooltip)
		{
			// A Valid status with a non-empty validTooltip uses that text; any other case asks
			// GetTooltipText.
			string toolTipText = (status == ControlStatus.Valid && !String.IsNullOrEmpty(validTooltip)) ? validTooltip : GetTooltipText(status, controlStatusDescription);

			var ti = new MonoToolTipInfo() {ToolTipText = toolTipText};
			// Empty text disables the whole tooltip manager and leaves the control's tooltip
			// unchanged.
			if (String.IsNullOrEmpty(ti.ToolTipText)) {
				ultraToolTipManager.Enabled = false;
				return;
			}
            var c = (MonoControl)control;
            ultraToolTipManager.Enabled = true;
			ultraToolTipManager.InitialDelay = 100;
			ultraToolTipManager.SetUltraToolTip(c, ti);
			if (control is KSTextBox2) {
				var textBox = (KSTextBox2)control;
				// When the text box has a left button named "error", the tooltip is attached but
				// not shown right away.
				if (textBox.ButtonsLeft.Count > 0 && textBox.ButtonsLeft.Exists("error")) {
					return;
				}
			}
            ultraToolTipManager.ShowToolTip(c);
        }

		/// <summary>
		/// Only Invalid yields text: the given description, or a fixed message when that is empty.
		/// Every other status yields an empty string, which makes SetTooltipText disable the
		/// manager.
		/// </summary>
		public static string GetTooltipText(
			ControlStatus status,
			string controlStatusDescription
			)
		{
			switch (status) {
				case ControlStatus.Invalid:
					return string.IsNullOrEmpty(controlStatusDescription)
					       	? "Значение не определено в справочнике!"
					       	: controlStatusDescription;
				default:
					return String.Empty;
			}
		}

    }
}
