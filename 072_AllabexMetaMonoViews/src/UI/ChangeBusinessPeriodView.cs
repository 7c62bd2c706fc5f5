/*
 * Shows a dialog for editing a business period: a current date, begin and end dates, a
 * daily-change flag and a period picked from a list of key/text pairs. Draw copies these values
 * from OutcomeInfo.Outcome into the controls and fills the combo. The Save button writes the
 * control values back into the same object, then raises BusinessPeriodSave. The Close button acts
 * as the cancel button.
 */
using System;
using System.Collections.Generic;

using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoWinSchedule;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoViews.UI.Abstract;

namespace Allabex.Meta.MonoViews.UI
{
	public class ChangeBusinessPeriodView : NestedFormView, IChangeBusinessPeriodView
	{
		private MonoCheckEditor cbChange;
		private KSPanel ksPanel1;
		private MonoLabel lbSelectedPeriod;
		private MonoLabel lbCurrentDate;
		private MonoButton ubClose;
		private MonoLabel lbEnd;
		private MonoButton ubSave;
		private MonoLabel lbBegin;
		private MonoComboEditor uceSelect;
		private KSCalendar2 ksCalendarCurrent;
		private KSCalendar2 ksCalendarBegin;
		private KSCalendar2 ksCalendarEnd;

		public ChangeBusinessPeriodView()
		{
			InitializeComponent();
			Icon = ResourceProvider.LoadIconFromImage("calendar.png");
            FormUtils.SetPlatformSpecificFont(this);
		}

		/// <summary>
		/// Raised only after OutcomeInfo.Outcome has been updated, so handlers read the saved
		/// values from it.
		/// </summary>
		public event ViewEventHandler<IChangeBusinessPeriodView, EventArgs> BusinessPeriodSave;

		public override void Draw(IViewState viewState)
		{
			ksCalendarCurrent.Initialize(OutcomeInfo.Outcome.CurrentDate);
			ksCalendarBegin.Initialize(OutcomeInfo.Outcome.BeginDate);
			ksCalendarEnd.Initialize(OutcomeInfo.Outcome.EndDate);
			cbChange.Checked = OutcomeInfo.Outcome.IsChangeDate;

			foreach(KeyValuePair <int, string> pair in OutcomeInfo.Outcome.SelectList)
			{
				uceSelect.Items.Add(pair.Key, pair.Value);
			}

			// The stored key is turned into its display text, and the combo is searched by that
			// text; on -1 no item is selected.
			int index = uceSelect.FindString(OutcomeInfo.Outcome.SelectList[OutcomeInfo.Outcome.SelectedPeriod]);
			if(index != -1)
			{
				MonoValueListItem item = uceSelect.Items[index];
				uceSelect.SelectedItem = item;
			}

			ksCalendarCurrent.ValueChanged += CalendarCurrentValueChanged;
			uceSelect.ValueChanged += SelectValueChanged;
			base.Draw(viewState);
		}

		private void CalendarCurrentValueChanged(object sender, EventArgs e)
		{
			ChangeDates();
		}

		private void SelectValueChanged(object sender, EventArgs e)
		{
			ChangeDates();
		}

		private void ubSave_Click(object sender, EventArgs e)
		{
			SaveBusinessPeriod();
		}

		private void ChangeDates()
		{
			MonoValueListItem item = uceSelect.SelectedItem;
			item.ToString();
		}
		private void SaveBusinessPeriod()
		{
			// The casts need each calendar to hold a date; a null Value cannot be unboxed to
			// DateTime.
			OutcomeInfo.Outcome.CurrentDate = (DateTime)ksCalendarCurrent.Value;
			OutcomeInfo.Outcome.BeginDate = (DateTime)ksCalendarBegin.Value;
			OutcomeInfo.Outcome.EndDate = (DateTime)ksCalendarEnd.Value;
			OutcomeInfo.Outcome.IsChangeDate = cbChange.Checked;
			// The key is recovered by matching the combo text, and the first equal text wins. The
			// combo allows typing, so if no text matches, SelectedPeriod keeps its earlier value.
			foreach(KeyValuePair <int, string> pair in OutcomeInfo.Outcome.SelectList)
			{
				if(pair.Value == uceSelect.Text)
				{
					OutcomeInfo.Outcome.SelectedPeriod = pair.Key;
					break;
				}
			}

			// The event is raised only when a handler is attached.
			if(BusinessPeriodSave != null)
			{
				BusinessPeriodSave(this, new EventArgs());
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Holds the components that Dispose releases.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cbChange = new Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor();
			this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
			this.ksCalendarEnd = new Allabex.Core.MonoViews.Controls.KSCalendar2();
			this.ksCalendarBegin = new Allabex.Core.MonoViews.Controls.KSCalendar2();
			this.ksCalendarCurrent = new Allabex.Core.MonoViews.Controls.KSCalendar2();
			this.lbSelectedPeriod = new Allabex.Core.MonoControls.MonoLabel();
			this.lbCurrentDate = new Allabex.Core.MonoControls.MonoLabel();
			this.ubClose = new Allabex.Core.MonoControls.Misc.MonoButton();
			this.lbEnd = new Allabex.Core.MonoControls.MonoLabel();
			this.ubSave = new Allabex.Core.MonoControls.Misc.MonoButton();
			this.lbBegin = new Allabex.Core.MonoControls.MonoLabel();
			this.uceSelect = new Allabex.Core.MonoControls.MonoGtkEditors.MonoComboEditor();
			this.cbChange.BackColor = System.Drawing.Color.Transparent;
			this.cbChange.BackColorInternal = System.Drawing.Color.Transparent;
			this.cbChange.Location = new System.Drawing.Point(11, 125);
			this.cbChange.Name = "cbChange";
			this.cbChange.Size = new System.Drawing.Size(236, 20);
			this.cbChange.TabIndex = 8;
			this.cbChange.Text = "Менять расчетную дату каждый день";
			this.ksPanel1.AutoScroll = false;
			this.ksPanel1.Controls.Add(this.ksCalendarEnd);
			this.ksPanel1.Controls.Add(this.ksCalendarBegin);
			this.ksPanel1.Controls.Add(this.ksCalendarCurrent);
			this.ksPanel1.Controls.Add(this.cbChange);
			this.ksPanel1.Controls.Add(this.lbSelectedPeriod);
			this.ksPanel1.Controls.Add(this.lbCurrentDate);
			this.ksPanel1.Controls.Add(this.ubClose);
			this.ksPanel1.Controls.Add(this.lbEnd);
			this.ksPanel1.Controls.Add(this.ubSave);
			this.ksPanel1.Controls.Add(this.lbBegin);
			this.ksPanel1.Controls.Add(this.uceSelect);
			this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
			this.ksPanel1.Location = new System.Drawing.Point(0, 0);
			this.ksPanel1.Name = "ksPanel1";
			this.ksPanel1.Size = new System.Drawing.Size(340, 194);
			this.ksPanel1.TabIndex = 1;
			this.ksCalendarEnd.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ksCalendarEnd.Location = new System.Drawing.Point(115, 66);
			this.ksCalendarEnd.Name = "ksCalendarEnd";
			this.ksCalendarEnd.Size = new System.Drawing.Size(144, 21);
			this.ksCalendarEnd.TabIndex = 39;
			this.ksCalendarBegin.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ksCalendarBegin.Location = new System.Drawing.Point(115, 39);
			this.ksCalendarBegin.Name = "ksCalendarBegin";
			this.ksCalendarBegin.Size = new System.Drawing.Size(144, 21);
			this.ksCalendarBegin.TabIndex = 38;
			this.ksCalendarCurrent.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ksCalendarCurrent.Location = new System.Drawing.Point(115, 12);
			this.ksCalendarCurrent.Name = "ksCalendarCurrent";
			this.ksCalendarCurrent.Size = new System.Drawing.Size(144, 21);
			this.ksCalendarCurrent.TabIndex = 37;
			this.lbSelectedPeriod.AutoSize = true;
			this.lbSelectedPeriod.BackColor = System.Drawing.Color.Transparent;
			this.lbSelectedPeriod.Location = new System.Drawing.Point(8, 102);
			this.lbSelectedPeriod.Name = "lbSelectedPeriod";
			this.lbSelectedPeriod.Size = new System.Drawing.Size(70, 13);
			this.lbSelectedPeriod.TabIndex = 36;
			this.lbSelectedPeriod.Text = "Показывать";
			this.lbCurrentDate.AutoSize = true;
			this.lbCurrentDate.BackColor = System.Drawing.Color.Transparent;
			this.lbCurrentDate.Location = new System.Drawing.Point(8, 15);
			this.lbCurrentDate.Name = "lbCurrentDate";
			this.lbCurrentDate.Size = new System.Drawing.Size(86, 13);
			this.lbCurrentDate.TabIndex = 28;
			this.lbCurrentDate.Text = "Расчетная дата";
			this.ubClose.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
			this.ubClose.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.Cancel;
			this.ubClose.Location = new System.Drawing.Point(253, 159);
			this.ubClose.Name = "ubClose";
			this.ubClose.Size = new System.Drawing.Size(77, 23);
			this.ubClose.TabIndex = 3;
			this.ubClose.Text = "Закрыть";
			this.lbEnd.AutoSize = true;
			this.lbEnd.BackColor = System.Drawing.Color.Transparent;
			this.lbEnd.Location = new System.Drawing.Point(8, 69);
			this.lbEnd.Name = "lbEnd";
			this.lbEnd.Size = new System.Drawing.Size(83, 13);
			this.lbEnd.TabIndex = 29;
			this.lbEnd.Text = "Конец периода";
			this.ubSave.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
			this.ubSave.Location = new System.Drawing.Point(170, 159);
			this.ubSave.Name = "ubSave";
			this.ubSave.Size = new System.Drawing.Size(77, 23);
			this.ubSave.TabIndex = 2;
			this.ubSave.Text = "Сохранить";
			this.ubSave.Click += new System.EventHandler(this.ubSave_Click);
			this.lbBegin.AutoSize = true;
			this.lbBegin.BackColor = System.Drawing.Color.Transparent;
			this.lbBegin.Location = new System.Drawing.Point(8, 42);
			this.lbBegin.Name = "lbBegin";
			this.lbBegin.Size = new System.Drawing.Size(89, 13);
			this.lbBegin.TabIndex = 30;
			this.lbBegin.Text = "Начало периода";
			this.uceSelect.DropDownStyle = Allabex.Core.MonoControls.MonoDropDownStyle.DropDown;
			this.uceSelect.Location = new System.Drawing.Point(115, 98);
			this.uceSelect.Name = "uceSelect";
			this.uceSelect.Size = new System.Drawing.Size(144, 21);
			this.uceSelect.TabIndex = 7;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
			this.CancelButton = this.ubClose;
			this.Caption = "Расчетный период";
			this.Size = new System.Drawing.Size(340, 194);
			this.Controls.Add(this.ksPanel1);
			this.FormBorderStyle = Allabex.Core.MonoControls.MonoFormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChangeBusinessPeriodView";
			this.Text = "Расчетный период";
		}
	}
}
