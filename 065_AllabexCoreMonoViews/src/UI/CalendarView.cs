/*
 * A settings dialog that lets the user save or reset a calendar by raising events for subscribers;
 * the view itself holds no calendar data. Draw reads the general-admin flag from the application
 * context. Only admins get the Reset and Save buttons enabled and see the hint label. Reset first
 * asks for confirmation and raises CalendarReset only on Yes, while Save raises CalendarSave
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Core.MonoViews.UI
{
	public class CalendarView : NestedFormView, ICalendarView
	{
		private bool m_accessAdmin;

		/// <summary>
		/// Backing delegate for CalendarSave. It stays null until a subscriber attaches, so each
		/// raise site checks for null first.
		/// </summary>
		private ViewEventHandler<ICalendarView, SaveCalendarEventArgs> saveEvent;

		private ViewEventHandler<ICalendarView, SaveCalendarEventArgs> resetEvent;

		private Allabex.Core.MonoControls.MonoLabel labelDesc;

		private Allabex.Core.MonoControls.Misc.MonoButton btnReset;

		private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;

		private Allabex.Core.MonoControls.Misc.MonoButton btnSave;

		private Allabex.Core.MonoControls.Misc.MonoButton btnClose;

		private System.ComponentModel.IContainer components = null;

		public CalendarView() : base()
		{
			InitializeComponent();
			this.Icon = ResourceProvider.ResourceProvider.LoadIconFromImage("calendar.png");
            FormUtils.SetPlatformSpecificFont(this);
		}

		#region ICalendarView Members

		public event ViewEventHandler<ICalendarView, SaveCalendarEventArgs> CalendarSave
		{
			add { saveEvent += value; }
			remove { saveEvent -= value; }
		}

		public event ViewEventHandler<ICalendarView, SaveCalendarEventArgs> CalendarReset
		{
			add { resetEvent += value; }
			remove { resetEvent -= value; }
		}

		#endregion

		#region IView Members

		public void UpdateAfterSave()
		{
		}

		public void UpdateAfterReset()
		{
		}

		public override void Draw(IViewState viewState)
		{
			// Any other state type leaves the controls unchanged and skips base drawing.
			if (!(viewState is CalendarViewState))
				return;

			// The admin flag is read again on every Draw, so a change in rights shows up at the
			// next redraw.
			this.m_accessAdmin = ApplicationContext.Current.ConnectionSettings.UserIsGeneralAdmin;
			this.btnReset.Enabled = m_accessAdmin;
			this.btnSave.Enabled = m_accessAdmin;
			this.labelDesc.Visible = m_accessAdmin;

			base.Draw(viewState);
		}

		#endregion

		private void btnReset_Click(object sender, EventArgs e)
		{
			// The current year is formatted into the prompt, and the second button (No) is the
			// default, so the user must pick Yes explicitly.
			ChooseBoxDialogResult dlgResult = ChooseBox.Show(
				string.Format(ResourceProvider.ResourceProvider.LoadString("StrCalendarReset"), DateTime.Now.Year), ResourceProvider.ResourceProvider.LoadString("StrCalendarResetCaption"),
				ChooseBoxButtons.YesNo, ChooseIcons.Question, ChooseBoxDefaultButton.Second);

			if (dlgResult == ChooseBoxDialogResult.Yes && resetEvent != null)
			{
                // Years is set to an empty list, so this view passes no years to subscribers.
                resetEvent(this, new SaveCalendarEventArgs { Years = new List<int>() });
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			if (saveEvent != null)
			{
				saveEvent(this, new SaveCalendarEventArgs());
			}
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			// The designer container is released only on explicit disposal, not from finalization.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.labelDesc = new Allabex.Core.MonoControls.MonoLabel();
            this.btnReset = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.btnSave = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.btnClose = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.ksPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelDesc
            // 
            this.labelDesc.BackColor = System.Drawing.Color.Transparent;
            this.labelDesc.ForeColor = System.Drawing.Color.Gray;
            this.labelDesc.Location = new System.Drawing.Point(153, 12);
            this.labelDesc.Name = "labelDesc";
            this.labelDesc.Size = new System.Drawing.Size(208, 59);
            this.labelDesc.TabIndex = 19;
            this.labelDesc.Text = "* Двойной клик мыши на дне календаря позволит изменить тип";
            // 
            // btnReset
            // 
            this.btnReset.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)));
            this.btnReset.Location = new System.Drawing.Point(8, 169);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(77, 23);
            this.btnReset.TabIndex = 18;
            this.btnReset.Text = "Сбросить";
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.labelDesc);
            this.ksPanel1.Controls.Add(this.btnReset);
            this.ksPanel1.Controls.Add(this.btnSave);
            this.ksPanel1.Controls.Add(this.btnClose);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(378, 204);
            this.ksPanel1.TabIndex = 2;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(206, 169);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(77, 23);
            this.btnSave.TabIndex = 16;
            this.btnSave.Text = "Сохранить";
            this.btnSave.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.btnClose.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(289, 169);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(77, 23);
            this.btnClose.TabIndex = 15;
            this.btnClose.Text = "Закрыть";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // CalendarView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Caption = "Настройка календаря";
            this.Size = new System.Drawing.Size(378, 204);
            this.Controls.Add(this.ksPanel1);
            this.FormBorderStyle = Allabex.Core.MonoControls.MonoFormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CalendarView";
            this.Text = "Настройка календаря";
            this.ksPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
	}
}
