/*
 * A grouping toolbar. It has a header row with an autosize box and a show/hide toggle box. Below
 * that is a row holding an add-group button next to either a placeholder message or a
 * MonoLineContainer of MonoGroupButton chips. Presses on the autosize box and the add button are
 * only forwarded as ButtonAutosizeClicked and ButtonGroupClicked. AddButton makes a closable copy
 * of a given chip, keyed by column key so each column is added once, and disables the source chip
 * until the copy is deleted. The container's Changed event swaps the placeholder and the chip row
 * as the container empties or gains its first chip.
 */
using System;
using System.Collections.Generic;
using Gtk;
using System.Drawing.Drawing2D;
using Gdk;
using GLib;
using Image = Gtk.Image;

namespace Allabex.Core.MonoControls.Grid
{
	public class MonoGroupsPanel : VBox
	{
		private readonly HBox m_headerHBox;
		private readonly MonoBorderBox m_resizeBox;
		private readonly Image m_resizeImage;
		private readonly MonoBorderBox m_grouBox;
		private readonly Image m_groupOpenImage;
		private readonly Image m_groupCloseImage;

		private readonly MonoLineContainer m_groupPanel;
		
		private readonly Button m_buttonAddNewGroup;
		private readonly MonoBorderBox m_emptyMessage;

		private readonly Dictionary<string, MonoGroupButton> m_groupButtons;
		
		public MonoLineContainer Container { get { return m_groupPanel; } }
		
		public event EventHandler ButtonGroupClicked;
		public event EventHandler ButtonAutosizeClicked;

		public MonoGroupsPanel()
		{
			m_headerHBox = new HBox(false, 1);
			m_headerHBox.HeightRequest = 11;

			m_emptyMessage = new MonoBorderBox(1, new Gdk.Color(240, 240, 240), new Gdk.Color(255, 255, 255));
			m_emptyMessage.HeightRequest = 45;
			// Pango sizes are in 1/1024 of a point, so 10*1024 gives a 10-point font.
			m_emptyMessage.AddWidget(new Label()
			{
				UseMarkup = true,
				Markup = "<span color='" + "#ADADAD" + "' font-family='Arial' size='" + (Convert.ToInt32(10) * 1024) + "'><b><i> ← Нажмите на кнопку для группировки</i></b></span>",
				Visible = true,
				Xpad = 20,
				Xalign = 0,
				Yalign = 0.5f
			});
			// The message and the add button both use NoShowAll, so ShowAll on the panel leaves
			// them hidden until the toggle box is pressed.
			m_emptyMessage.NoShowAll = true;
			m_emptyMessage.Visible = false;

			m_buttonAddNewGroup = new Button();
			m_buttonAddNewGroup.Add(new Image(Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.group.png")) { Visible = true });
			m_buttonAddNewGroup.CanFocus = false;
			m_buttonAddNewGroup.Clicked += NewGroupClicked;
			m_buttonAddNewGroup.NoShowAll = true;
			m_buttonAddNewGroup.TooltipText = "Выполнить группировку данных";

			m_groupButtons = new Dictionary<string, MonoGroupButton>();

			m_resizeImage = new Image(Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.autosize.png")) { Xalign = 0.5f, Yalign = 0.5f,
																							  WidthRequest = 140 };
			m_groupOpenImage = new Image(Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.group_open.png")) { Xalign = 0.5f, Yalign = 0.5f, Name = "open" };
			m_groupCloseImage = new Image(Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.group_close.png")) { Xalign = 0.5f, Yalign = 0.5f, Name = "close" };
			m_resizeBox = new MonoBorderBox(1, new Gdk.Color(255, 255, 255), new Gdk.Color(216, 232, 245));
			m_resizeBox.AddWidget(m_resizeImage);
			m_resizeBox.ButtonPressEvent += ResizeButtonPressEvent;
			
			//Собственно кнопка
			m_grouBox = new MonoBorderBox(1, new Gdk.Color(255, 255, 255), new Gdk.Color(216, 232, 245));
			m_grouBox.AddWidget(m_groupOpenImage);
			m_grouBox.ButtonPressEvent += GroupButtonPressEvent;
			
			//добавляем кнопки группировки в хедер
			m_headerHBox.PackStart(m_resizeBox, false, true, 0);
			m_headerHBox.PackStart(m_grouBox, true, true, 0);

			//контейнер для кнопок группы
			m_groupPanel = new MonoLineContainer() { NoShowAll = true };
			// The chip container is not packed here; GroupPanelChanged puts it into the lower row
			// in place of the message when the first chip arrives.
			m_groupPanel.Changed += GroupPanelChanged;
			
			HBox hbox = new HBox();

			hbox.PackStart(m_buttonAddNewGroup, false, false, 0);
			hbox.PackStart(m_emptyMessage, true, true, 0);
						
			//добавляем элементы в контейнер
			this.PackStart(m_headerHBox, true, false, 0);
			this.PackStart(hbox, true, false, 0);
		}

		private void GroupPanelChanged(object sender, EventArgs e)
		{
			try
			{
				// At zero elements the container leaves its row and the message returns. At
				// exactly one element, meaning the first chip, the reverse happens. Larger counts
				// change nothing. The casts expect the parent to be the HBox built in the
				// constructor.
				if (m_groupPanel.Elements.Length == 0)
				{
					if (m_groupPanel.Parent != null)
					{
						var parent = (HBox)m_groupPanel.Parent;
						parent.Remove(m_groupPanel);
						parent.PackStart(m_emptyMessage, true, true, 0);
					}
				}
				else if (m_groupPanel.Elements.Length == 1)
				{
					if (m_emptyMessage.Parent != null)
					{
						var parent = (HBox)m_emptyMessage.Parent;
						parent.Remove(m_emptyMessage);
						parent.PackStart(m_groupPanel, true, true, 0);
					}
				}
			}
			catch (Exception) { }
		}
		
		/// <summary>
		/// Обрабатывает событие нажатия на кнопку авторесайза
		/// </summary>
		private void ResizeButtonPressEvent(object o, ButtonPressEventArgs args)
		{
			if (ButtonAutosizeClicked != null)
				ButtonAutosizeClicked(m_resizeBox, args);
		}

		/// <summary>
		/// Обрабатывает событие нажатия на кнопку для добавления 
		/// новой группы из меню панели.
		/// </summary>
		private void NewGroupClicked(object sender, EventArgs e)
		{
			if (ButtonGroupClicked != null)
				ButtonGroupClicked(m_buttonAddNewGroup, e);
		}

		/// <summary>
		/// Обрабатывает событие нажатия на кнопку для вывода 
		/// или скрытия дочерних элементов панели
		/// </summary>
		[ConnectBefore]
		private void GroupButtonPressEvent(object o, ButtonPressEventArgs args)
		{
			// Each press flips both the message and the container, and the add button follows the
			// container. Only whichever of the message or container is currently packed in the row
			// is actually displayed.
			m_emptyMessage.Visible = !m_emptyMessage.Visible;
			m_groupPanel.Visible = !m_groupPanel.Visible;
			m_buttonAddNewGroup.Visible = m_groupPanel.Visible;
			
			if (m_groupPanel.Visible)
				m_groupPanel.Child.ShowAll();

			// The image Name ("open" or "close") tells which icon is in the box. It must be
			// removed before the other is added, because the inner box holds one child.
			if (m_grouBox.Child.Name == "close")
			{
				m_grouBox.RemoveWidget(m_groupCloseImage);
				m_grouBox.AddWidget(m_groupOpenImage);
				m_grouBox.ShowAll();
			}
			else
			{
				m_grouBox.RemoveWidget(m_groupOpenImage);
				m_grouBox.AddWidget(m_groupCloseImage);
				m_grouBox.ShowAll();
			}
		}

		/// <summary>
		/// Метод для добавления новой группы в грид
		/// </summary>
		public MonoGroupButton AddButton(MonoGroupButton button)
		{
			// Returns null if the column key is already present; otherwise it returns the new
			// copy, not the chip that was passed in.
			if (!m_groupButtons.ContainsKey(button.Column.Key))
			{
				var groupButton = new MonoGroupButton(button.Column) { CanClose = true };

				// The source chip is stored under "Tag" so GroupButtonDeleted can re-enable it.
				groupButton.Data.Add("Tag", button);
				button.Sensitive = false;

				groupButton.Selected += GroupButtonSelected;
				groupButton.Deleted += GroupButtonDeleted;
				// The copy is selected before the scan, which only walks chips already in the
				// container, so it ends as the selected one.
				groupButton.Select = true;

				// The new chip goes after the selected one, whose selection is cleared. With chips
				// A, B, C and B selected (i=1), index becomes 2, Index is set to 2 and
				// Container.Add receives 1. With nothing selected, index stays 0 and Add receives
				// -1.
				int index = 0;

				for (int i = 0; i < this.Container.Elements.Length; i++)
				{
					var b = (MonoGroupButton)this.Container.Elements[i];

					if (b.Select)
					{
						index = i + 1;
						b.Select = false;
					}
				}
			
				m_groupButtons.Add(button.Column.Key, groupButton);
				groupButton.Index = index;
				this.Container.Add(groupButton, index - 1);
				groupButton.ShowAll();

				return groupButton;
			}
			else
				return null;
		}

		/// <summary>
		/// Обработка события выбора кнопки
		/// </summary>
		private void GroupButtonSelected(object sender, EventArgs e)
		{
			// Keeps a single selection by clearing every other chip; the sender has already set
			// its own flag.
			MonoGroupButton button = sender as MonoGroupButton;

			if (button != null)
				foreach (var b in this.Container.Elements)
				{
					var btn = (MonoGroupButton)b;
					if (button != btn)
						btn.Select = false;
				}
		}

		/// <summary>
		/// Обработка события удаления группы
		/// </summary>
		private void GroupButtonDeleted(object sender, EventArgs e)
		{
			MonoGroupButton groupButton = (MonoGroupButton)sender;

			((MonoGroupButton)groupButton.Data["Tag"]).Sensitive = true;
			m_groupButtons.Remove(groupButton.Key);
			
			// A selected chip's selection passes to a neighbour: the previous chip if it was last,
			// otherwise the next chip. A first chip passes it to the second. Deleting selected
			// index 2 of 3 selects index 1, and deleting index 0 of 3 selects index 1.
			if (groupButton.Select)
			{
				int index = this.Container.IndexOf(groupButton);

				if (index != 0)
				{
					if (this.Container.Elements.Length == index + 1)
					{
						var b = (MonoGroupButton)this.Container.Elements[index - 1];
						b.Select = true;
					}
					else if (this.Container.Elements.Length > index + 1)
					{
						var b = (MonoGroupButton)this.Container.Elements[index + 1];
						b.Select = true;
					}
				}
				else
				{
					if (this.Container.Elements.Length >= 2)
					{
						var b = (MonoGroupButton)this.Container.Elements[1];
						b.Select = true;
					}
				}
			}

			// upd is computed before removal, comparing the stored Index with the old count. When
			// it is set, the remaining chips are renumbered 0 to n-1 afterwards.
			bool upd = false;
			if (groupButton.Index < this.Container.Elements.Length)
				upd = true;

			this.Container.Remove(groupButton);

			if (upd)
			{
				for (int i = 0; i < this.Container.Elements.Length; i++)
				{
					var b = this.Container.Elements[i] as MonoGroupButton;
					if (b != null)
					{
						b.Index = i;
					}
				}
			}
		}
	}
}
