using System;
using System.Drawing;
using System.Linq;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.Logging;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.Forms;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;

namespace Allabex.Meta.MonoViews.KSControls
{
	public static class KSControlBuilder
	{
		#region Constants

		public const int CONTROL_LEFT_OFFSET = 4;
		public const int CONTROL_RIGHT_OFFSET = 4;
		public const int CONTROL_TOP_OFFSET = 5;
		public const int CONTROL_BOTTOM_OFFSET = 5;
		public const int CONTROL_GROUP_BOX_TOP_OFFSET = 7;

		private const int TAB_HEADER_HEIGHT = 23;

		#endregion

		#region Public methods

		/// <summary>
		/// Создает коллекцию элементов управления.
		/// </summary>
		/// <returns>The collection.</returns>
		/// <param name="documentForm">Document form.</param>
		/// <param name="outcomeInfo">Outcome info.</param>
		/// <param name="containerSize">Размер контейнера.</param>
		public static KSControlsCollection CreateCollection(this IDocumentForm documentForm, DocumentEditOutcomeInfo outcomeInfo,
			out Size containerSize)
		{
			var collection = new KSControlsCollection();
			// Classic style means the operating system theme is not active.
			var isClassicStyle = !ApplicationContext.Current.IsOSThemeActive;

			// Расшифровка сложного where. Здесь можно не показывать поле ДАТЫ ИСПОЛНЕНИЯ, если документ в редактирования еще не был сохранен,
			// так как дата исполнения ставится в операции, которая доступна только для документов, у которых id > 0
			var schemas = outcomeInfo.ControlSchemas.Values
				.Cast<ControlSchema2>()
				.Where(value => !outcomeInfo.IsDocumentDraft || value.KeyColumnName != "DATE_EXEC" &&
					value.ColumnName != "DATE_EXEC")
				.Select(value => { return CreateControl(value, documentForm, isClassicStyle); })
				.Where(control => control != null);

			foreach (var schema in schemas)
			{
				AddControlToCollection(collection, schema, outcomeInfo);
			}

			collection = ConfigureControlCollection(collection, out containerSize);

			return collection;
		}

		/// <summary>
		/// Добавляет элемент к коллекции.
		/// </summary>
		/// <param name="collection">Коллекция.</param>
		/// <param name="control">Элемент управления.</param>
		/// <param name="outcomeInfo">Объект с данными, необходимыми для создания элемента управления.</param>
		public static void AddControlToCollection(KSControlsCollection collection, IKSControl control, DocumentEditOutcomeInfo outcomeInfo)
		{
			control.OutcomeInfo = outcomeInfo;

			// A failure in the extra setup is only logged, and the control is still added to the
			// collection.
			try
			{
				control.AdditionalTune();
			}
			catch (Exception e)
			{
				Loggers.Main.Error(string.Format("Ошибка при установке дополнительных свойств элементу [{0}::{1}]",
					control.Schema.ObjectCode, control.Schema.Title), e);
			}

			collection.Add(control);
		}

		/// <summary>
		/// Converts visual collection to logical.
		/// </summary>
		/// <returns>The logical collection.</returns>
		/// <param name="collection">Visual collection.</param>
		/// <param name="containerSize">Container size.</param>
		public static KSControlsCollection ConfigureControlCollection(KSControlsCollection collection, out Size containerSize)
		{
			// count containerSize by controls positions
			containerSize = collection.GetContainerSize();

			// adjust rate size (grow up parent to child size)
			collection.AdjustRateSize(containerSize);

			// scale all controls
			var scaleFactor2 = ControlUtils.GetScalingFactor();
			// The container size is measured and rate-adjusted on unscaled coordinates, then
			// scaled once here; each control is scaled separately in the loop below, so the two
			// must use the same factor.
			containerSize.Width = (int)Math.Round(containerSize.Width * scaleFactor2.Width);
			containerSize.Height = (int)Math.Round(containerSize.Height * scaleFactor2.Height);

			var controlsCollection = new KSControlsCollection();

			foreach (var control in collection)
			{
				ScaleControl(control, scaleFactor2);

				// set current tab order
				if (control.Schema.TabOrder > 0)
					((MonoControl)control).TabIndex = control.Schema.TabOrder;
				else
					((MonoControl)control).TabStop = false;
				

				// move all controls to their parents
				if (!string.IsNullOrEmpty(control.Schema.ParentCode))
				{
					// A child whose ParentCode does not resolve to a control in this collection is
					// kept at top level instead of being dropped.
					if (collection[control.Schema.ParentCode] is IKSControl
						parentControl)
					{
						if (parentControl.KSControls == null)
							parentControl.KSControls = new KSControlsCollection();
						// correcting
						((MonoControl)control).Top -= CONTROL_TOP_OFFSET;
						((MonoControl)control).Left -= CONTROL_LEFT_OFFSET;

						if (control.LabelControl != null)
						{
							// Label offsets are subtracted only while the result stays positive,
							// so a label already at the parent's edge is not pushed to a negative
							// coordinate; the control itself is shifted unconditionally.
							if (((MonoControl)control.LabelControl).Top - CONTROL_TOP_OFFSET > 0)
								((MonoControl)control.LabelControl).Top -= CONTROL_TOP_OFFSET;
							if (((MonoControl)control.LabelControl).Left - CONTROL_LEFT_OFFSET > 0)
								((MonoControl)control.LabelControl).Left -= CONTROL_LEFT_OFFSET;
						}


						parentControl.KSControls.Add(control);
						continue;
					}
				}

				controlsCollection.Add(control);
			}

			// Tabs are grouped before splitters, so tab pages nested in a split panel are not
			// merged; only top-level tab pages become one tab strip. ReviewSplitter then recurses
			// into children, including the tab strip's pages.
			collection = ReviewTabs(controlsCollection, containerSize, scaleFactor2);
			collection = ReviewSplitter(collection, containerSize, scaleFactor2);

			foreach (var item in collection)
			{
				item.AdjustChildSize();
			}

			return collection;
		}

		private static void ScaleControl(IKSControl control, SizeF scaleFactor)
		{
			if (!(control is MonoControl monoControl))
				return;

			monoControl.Scale2(scaleFactor);

			// Групповой переключатель дополнительная обработка
			if (monoControl is KSOptionSet optionSet)
			{
				optionSet.ItemSpacingHorizontal = ControlUtils.ScaleX(optionSet.ItemSpacingHorizontal, scaleFactor);
				optionSet.ItemSpacingVertical = ControlUtils.ScaleY(optionSet.ItemSpacingVertical, scaleFactor);
				if (optionSet.ItemSpacingHorizontal == 0)
					optionSet.ItemOrigin = new Point(optionSet.ItemOrigin.X, -(optionSet.ItemSpacingVertical / 2));
			}

			if (control.LabelControl != null)
			{
				var monoLabel = (MonoControl)control.LabelControl;
				monoLabel.Scale2(scaleFactor);
			}
		}

		/// <summary>
		/// Создает линейную коллекцию элементов управления. Внутренние коллекции добавляются в конец всей коллекции.
		/// </summary>
		/// <param name="controlsCollection"></param>
		/// <param name="linearControlsCollection"></param>
		public static void CreateLinearControlCollecton(KSControlsCollection controlsCollection, KSControlsCollection linearControlsCollection)
		{
			// Depth-first: each control is followed by all its descendants before its next
			// sibling.
			foreach (var control in controlsCollection)
			{
				// добавляем текущий элемент в линейный список
				linearControlsCollection.Add(control);

				// если у текущего элемента есть список дочерних элементов, то проходим по нему
				if (control.KSControls != null && control.KSControls.Count > 0)
				{
					CreateLinearControlCollecton(control.KSControls, linearControlsCollection);
				}
			}
		}

		/// <summary>
		/// Allocate controls into Forms instance.
		/// </summary>
		/// <param name="controlsCollection">Controls collection.</param>
		public static void AllocateControls(MonoControl parent, KSControlsCollection controlsCollection)
		{
			// allocate groupboxes
			foreach (var control in controlsCollection)
			{
				// first add groupboxes and panels
				if (control is KSGroupBox2 || control is KSControlPanel2)
				{
					// добавляем элемент только если нет вложенных элементов
					// в противном случае вложенные группы получают сдвиг от родителя по высоте
					// (при добавлении в контрол, позиция определяется относительно родительского контрола)
					// и отображается неверная картина
					if (control.KSControls == null)
						parent.Controls.Add((MonoControl)control);
				}
			}

			// allocate the rest
			foreach (var control in controlsCollection)
			{
				// avoid already allocated
				if ((control is KSGroupBox2 || control is KSControlPanel2) && control.KSControls == null)
					continue;

				// correcting groupbox items positons
				if (parent is KSGroupBox2 && !string.IsNullOrEmpty(parent.Text))
					((MonoControl)control).Top += CONTROL_GROUP_BOX_TOP_OFFSET;

				// matched labels and controls must be added to current container
				if (control.LabelControl != null)
				{
					if (control is KSGroupBox2 || control is KSControlPanel2)
					{
						((MonoControl)control).Controls.Add((MonoControl)control.LabelControl);
						((MonoControl)control.LabelControl).Left -= ((MonoControl)control).Left;
						((MonoControl)control.LabelControl).Top -= ((MonoControl)control).Top;

						if (((MonoControl)control.LabelControl).Left < CONTROL_LEFT_OFFSET)
							((MonoControl)control.LabelControl).Left = CONTROL_LEFT_OFFSET;
						if (((MonoControl)control.LabelControl).Top < CONTROL_TOP_OFFSET)
							((MonoControl)control.LabelControl).Top = CONTROL_TOP_OFFSET;
					}
					else
					{
						// correcting groupbox items positons
						if (parent is KSGroupBox2 && !string.IsNullOrEmpty(parent.Text))
							((MonoControl)control.LabelControl).Top += CONTROL_GROUP_BOX_TOP_OFFSET;

						// allocate label next to control
						var monoControl = (MonoControl)control;
						var monoLabel = (MonoControl)control.LabelControl;

						// The label is stretched to end two pixels before the control; if the
						// control lies left of the label, the width goes negative.
						monoLabel.Width = (monoControl.Location.X - monoLabel.Location.X - 2); //offset control from label
						parent.Controls.Add(monoLabel);
					}
				}

				// для того, чтобы скопировать размеры элемента в панель, размер нужно браать до добавления
				// в контейнер в котором он уже будет расчитан с учетом TabControl и Panel в пользовательском интерфейсе
				// Необходимо также копировать размеры в ControlMixin.AdjustRateSize
				if (control is KSGrid2 || control is KSTabControl2 || control is KSControlPanel2 || control is KSGroupBox2)
				{
					// A transparent placeholder of the same bounds is added before the real
					// control so that the original size is kept once the control is laid out
					// inside a tab page or panel.
					var dummyPanel = new KSPanel()
					{
						Location = ((MonoControl)control).Location,
						Size = ((MonoControl)control).Size,
						BackColor = Color.Transparent
					};
					parent.Controls.Add(dummyPanel);
				}

				//save control size
				var cSize = ((MonoControl)control).Size;
				parent.Controls.Add((MonoControl)control);

				//return control size to last saved
				((MonoControl)control).Size = cSize;

				// if allocated control is container, try to place items inside it
				if (control is KSSplitter3 splitter)
				{
					if (((KSSplitPanel)splitter.Panel1).KSControls != null)
						AllocateControls(splitter.Panel1, ((KSSplitPanel)splitter.Panel1).KSControls);
					if (((KSSplitPanel)splitter.Panel2).KSControls != null)
						AllocateControls(splitter.Panel2, ((KSSplitPanel)splitter.Panel2).KSControls);
				}
				else if (control.KSControls != null)
				{
					AllocateControls((MonoControl)control, control.KSControls);
				}
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Группирует элементы управления TabPageControl в единый TabControl.
		/// </summary>
		/// <parameter>controlsCollection - список в котором разложены элементы управления.</parameter>
		/// <returns>Возвращает спискок в котором элементы управления TabPageControl сгруппированы в единый TabControl</returns>
		private static KSControlsCollection ReviewTabs(KSControlsCollection controlsCollection, Size containerSize, SizeF scaleFactor)
		{
			// All tab pages at this level share a single tab strip, created from the first page
			// met; its schema, attributes and tab order come from that page only.
			KSTabControl2 tabControl = null;
			var result = new KSControlsCollection();
			foreach (var control in controlsCollection)
			{
				if (control is KSTabPageControl2)
				{
					// Если элемент управления KSTabControl2 не был создан до этого,
					// нужно создать и добавить его в список элементов управления.
					if (tabControl == null)
					{
						var schema = new ControlSchema2()
						{
							ObjectCode = "TABCONTROL",
							Attributes = control.Schema.Attributes,
							DocumentSchema = control.Schema.DocumentSchema,
							TabOrder = control.Schema.TabOrder
						};

						tabControl = new KSTabControl2();
						tabControl.Initialize(schema);
						tabControl.ApplyAttributes(tabControl.Schema.Attributes);
						tabControl.AdditionalTune();

						tabControl.TabIndex = ((MonoControl)control).TabIndex;
						// The strip is raised and enlarged by the header height so the page area
						// keeps the first page's original position; for example, a page at Top 100
						// gives a strip at Top 77 with 23 more pixels of height.
						tabControl.Top -= TAB_HEADER_HEIGHT;
						tabControl.Height += TAB_HEADER_HEIGHT;

						// The strip is built after the main scaling loop, so it is rate-adjusted
						// and scaled here on its own.
						tabControl.AdjustRateSize(containerSize);
						// scale control
						ScaleControl(tabControl, scaleFactor);

						result.Add(tabControl);
					}

					// Добавляем страницу в TabControl
					((MonoControl)control).Top = 0;
					tabControl.KSControls.Add(control);
					tabControl.Tabs.Add(((KSTabPageControl2)control).MonoTab);
				}
				else
				{
					result.Add(control);
				}
			}
			return result;
		}

		/// <summary>
		/// Группирует два Panel в единый Splitter.
		/// </summary>
		/// <parameter>controlsCollection - список в котором разложены элементы управления</parameter>
		private static KSControlsCollection ReviewSplitter(KSControlsCollection controlsCollection, Size containerSize,
			SizeF scaleFactor)
		{
			KSSplitPanel panelFirst = null;
			KSSplitPanel panelSecond = null;
			KSSplitter3 splitter;
			var result = new KSControlsCollection();

			// помещаем panel в splitter
			foreach (var control in controlsCollection)
			{
				if (control is KSSplitPanel)
				{
					// Order 1 marks the first panel; any other order is treated as the second. A
					// splitter is built only once both slots are filled, and the slots are
					// cleared afterwards, so a further panel starts a new pair.
					if (((KSSplitPanel)control).Order == 1)
						panelFirst = control as KSSplitPanel;
					else
						panelSecond = control as KSSplitPanel;

					if (panelFirst == null || panelSecond == null)
						continue;

					var attributes = new SerializableDictionary<string, string>();

					// устанавливаем параметры сплиттера. Работаем с первой панелью
					if (panelFirst.Schema.Attributes.ContainsKey("orientation") &&
						panelFirst.Schema.Attributes["orientation"].Equals("Vertical", StringComparison.OrdinalIgnoreCase) ||
						panelSecond.Schema.Attributes.ContainsKey("orientation") &&
						panelSecond.Schema.Attributes["orientation"].Equals("Vertical", StringComparison.OrdinalIgnoreCase))
					{
						// Устанавливаем суммарную ширину сплиттера.
						var firstWidth = panelFirst.Schema.Attributes.ContainsKey("width")
								? panelFirst.Schema.Attributes["width"].Trim()
								: "20";
						var secondWidth = panelSecond.Schema.Attributes.ContainsKey("width")
							? panelSecond.Schema.Attributes["width"].Trim()
							: "20";
						attributes.Add("width", (int.Parse(firstWidth) + int.Parse(secondWidth)).ToString());
						attributes.Add("height", panelFirst.Schema.Attributes["height"].Trim());
						attributes.Add("orientation", "Vertical");
					}
					else
					{
						var firstHeight = panelFirst.Schema.Attributes.ContainsKey("height")
							? panelFirst.Schema.Attributes["height"].Trim()
							: "20";
						var secondHeight = panelSecond.Schema.Attributes.ContainsKey("height")
							? panelSecond.Schema.Attributes["height"].Trim()
							: "20";
						attributes.Add("height", (int.Parse(firstHeight) + int.Parse(secondHeight)).ToString());
						attributes.Add("width", panelFirst.Schema.Attributes["width"].Trim());
					}

					// Position and extend flags are taken from the first panel; extend flags fall
					// back to the second panel when the first has none.
					if (panelFirst.Schema.Attributes.ContainsKey("top"))
						attributes.Add("top", int.Parse(panelFirst.Schema.Attributes["top"].Trim()).ToString());
					if (panelFirst.Schema.Attributes.ContainsKey("left"))
						attributes.Add("left", panelFirst.Schema.Attributes["left"].Trim());
					if (panelFirst.Schema.Attributes.ContainsKey("extendtoright"))
						attributes.Add("extendtoright", panelFirst.Schema.Attributes["extendtoright"].Trim());
					else if (panelSecond.Schema.Attributes.ContainsKey("extendtoright"))
						attributes.Add("extendtoright", panelSecond.Schema.Attributes["extendtoright"].Trim());
					if (panelFirst.Schema.Attributes.ContainsKey("extendtobottom"))
						attributes.Add("extendtobottom", panelFirst.Schema.Attributes["extendtobottom"].Trim());
					else if (panelSecond.Schema.Attributes.ContainsKey("extendtobottom"))
						attributes.Add("extendtobottom", panelSecond.Schema.Attributes["extendtobottom"].Trim());

					var schema = new ControlSchema2
					{
						ObjectCode = "SPLITCONTROL",
						Attributes = attributes,
						DocumentSchema = control.Schema.DocumentSchema
					};
					splitter = new KSSplitter3();
					splitter.Initialize(panelFirst, panelSecond, schema, containerSize);
					splitter.ProfileKey = panelFirst.Schema.ObjectCode;

					// scale control
					ScaleControl(splitter, scaleFactor);

					// Panels are attached after the splitter is scaled, so the splitter's scaling
					// does not apply to them a second time.
					splitter.AddPanels(panelFirst, panelSecond, schema);

					result.Add(splitter);
					splitter.KSControls.Add(panelFirst);
					splitter.KSControls.Add(panelSecond);
					panelFirst = null;
					panelSecond = null;
				}
				else
				{
					// добавляем текущий контрол в в список
					result.Add(control);

					// если у текущего контрола есть внутренние контролы, то пробегаем и по ним
					if (control.KSControls != null)
					{
						control.KSControls = ReviewSplitter(control.KSControls, containerSize, scaleFactor);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Returns null for types that have no control here (tab strip, OLE, cart and EDoc types)
		/// and for unknown types, which are also logged; callers filter nulls out.
		/// </summary>
		public static IKSControl CreateControl(ControlSchema2 schema, IDocumentForm documentForm, bool isClassicStyle)
		{
			IKSControl result = null;

			switch (schema.Type)
			{
				case ControlType.TimeEditor:
					result = new KSTimeEditor();
					break;
				case ControlType.TextBoxEdit:
					result = new KSTextBox2();
					break;
				case ControlType.Label:
					// A label with a dictionary method becomes a link label; trailing colons and
					// spaces are trimmed from the title.
					if (schema.ControlLabelDictionaryMethod != null)
						result = new KSLinkLabel { Text = schema.Title.TrimEnd(':', ' ') };
					else
						result = new KSLabel2 { Text = schema.Title.TrimEnd(':', ' ') };
					break;
				case ControlType.RelationTextBox:
					result = new KSRelationTextBox2();
					break;
				case ControlType.RelationDateTime:
					result = new KSRelationDateTime2();
					break;
				case ControlType.FileChooser:
					result = new KSFileChooser2();
					break;
				case ControlType.DateTimeDate:
					result = new KSDateTimeEditor2 { Format = "d" };
					break;
				case ControlType.DateTimeDateTime:
					result = new KSDateTimeEditor2 { Format = "G" };
					break;
				case ControlType.DateTextBox:
					result = new KSDateTextBox();
					break;
				case ControlType.CheckBox:
					result = new KSCheckEditor2(true);
					break;
				case ControlType.ComboBox:
					result = new KSComboEditor2();
					break;
				case ControlType.OptionSet:
					result = new KSOptionSet();
					break;
				case ControlType.NumericUpDown:
					result = new KSNumericEditor2();
					break;
				case ControlType.MaskedTextBox:
					result = new KSMaskedEditor();
					break;
				case ControlType.GroupBox:
					result = new KSGroupBox2();
					break;
				case ControlType.Grid:
					result = new KSGrid2();
					break;
				case ControlType.TabPage:
					result = new KSTabPageControl2();
					break;
				case ControlType.TabControl:
					break;
				case ControlType.Button:
					result = new KSButton2();
					break;
				case ControlType.Panel:
					result = new KSControlPanel2();
					break;
				case ControlType.LineHorizontal:
					result = new KSLine2 { Orientation = MonoOrientation.Horizontal };
					break;
				case ControlType.LineVertical:
					result = new KSLine2 { Orientation = MonoOrientation.Vertical };
					break;
				case ControlType.PanelFirst:
					result = new KSSplitPanel(1);
					break;
				case ControlType.PanelSecond:
					result = new KSSplitPanel(2);
					break;
				case ControlType.PeriodEditor:
					result = new KSPeriodEdit();
					break;
				case ControlType.OLE:
				case ControlType.CartMTX:
				case ControlType.CartCSD:
				case ControlType.CartREG:
				case ControlType.CartMOS:
				case ControlType.CartGMC:
				case ControlType.CartDCL:
				case ControlType.CartOAG:
					break;
				case ControlType.EDoc:
					break;
				default:
					Loggers.Main.ErrorFormat("Неизвестный тип элемента управления: {0}", schema.Type);
					break;
			}

			if (result != null)
				ConfigureControl(schema, result, isClassicStyle);

			return result;
		}

		public static void ConfigureControl(ControlSchema2 schema, IKSControl control, bool isClassicStyle)
		{
			// initialize control
			control.Initialize(schema);
			// Visibility is recorded right after initialization, before attributes can change it.
			control.AltVisible = ((MonoControl)control).Visible;

			// apply settings to control
			control.ApplyAttributes(control.Schema.Attributes);

			// apply settings from parent control
			control.ApplyParentAttributes(control.Schema.Attributes);

			control.IsClassicStyle = isClassicStyle;
		}

		#endregion
	}
}
