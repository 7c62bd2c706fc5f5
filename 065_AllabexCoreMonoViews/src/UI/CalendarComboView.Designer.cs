namespace Allabex.Core.MonoViews.UI
{
    using Allabex.Core.MonoControls;
    using Allabex.Core.MonoControls.MonoWinSchedule;
    using Allabex.Core.MonoViews.Abstract.HostForm;
    using Allabex.Core.MonoViews.Controls;
    using Allabex.Core.MonoViews.UI.Abstract;
    using Allabex.Core.Views.Events;
    using Allabex.Core.Views.UI;
    using Allabex.Core.Views.ViewStates;
    using System;
    using System.ComponentModel;

    using System.Drawing;
    using System.Linq;

    public class CalendarComboView : NestedFormView, ICalendarComboView, Allabex.Core.Views.UI.Abstract.IBaseView, Allabex.Core.Views.IMessageBoxHost, Allabex.Core.Views.UI.Abstract.IView
    {
        private object m_source;
        private KSCalendarEdit2 ksCalendar;
        private MonoControls.Misc.MonoButton btnToday;

        public event ViewEventHandler<ICalendarComboView, SelectDateCalendarEventArgs> CalendarSelectDate;

        private IContainer components = null;

        public CalendarComboView()
        {
            this.InitializeComponent();
            btnToday.Text = "Сегодня: " + DateTime.Today.ToShortDateString();
        }

        public override void Draw(Allabex.Core.Views.ViewStates.IViewState viewState)
        {
            if (viewState is CalendarComboViewState)
            {
                this.m_source = ((CalendarComboViewState)(object)viewState).Source;
                this.FormBorderStyle = (((CalendarComboViewState)(object)viewState).ShowTitle) ? MonoFormBorderStyle.SizableToolWindow : MonoFormBorderStyle.None;
                this.ksCalendar.Initialize(((CalendarComboViewState)(object)viewState).CalendarOutcome, false);
                this.ksCalendar.CalendarInfo.ActiveDay = this.ksCalendar.CalendarInfo.GetDay(((CalendarComboViewState)(object)viewState).Date, true);
                this.ksCalendar.Select();   
                this.ksCalendar.CalendarSelectDate += new EventHandler<SelectDateCalendarEventArgs>(this.OnCalendarSelectDate);
                base.Draw(viewState);
                btnToday.Location = new System.Drawing.Point(0, ksCalendar.Height);
                btnToday.Size = new System.Drawing.Size(ksCalendar.Width - 1, btnToday.Height);
                this.Size = new System.Drawing.Size(btnToday.Width + 1, ksCalendar.Height + btnToday.Height + 1);

                HostForm hostForm = FindHostForm();
                if (hostForm != null)
                {
                    hostForm.Deactivate += new EventHandler(this.FormDeactivate);
                }
            }
        }

        private void CalendarComboView_Load(object sender, EventArgs e)
        {
        }

        private void FormDeactivate(object sender, EventArgs e)
        {
            this.CloseView();
        }

        private void CalendarComboView_KeyDown(object sender, MonoControls.MonoKeyEventArgs e)
        {
            if (e.KeyCode == MonoControls.MonoKeys.Escape) CloseView();
        }

        private void ksCalendar_KeyDown(object sender, MonoControls.MonoKeyEventArgs e)
        {
            if (e.KeyCode == MonoControls.MonoKeys.Escape) CloseView();
        }

        private void btnToday_Click(object sender, EventArgs e)
        {
            if (CalendarSelectDate != null)
            {
                CalendarSelectDate(this, new SelectDateCalendarEventArgs() { SelectDate = DateTime.Today, Source = this.m_source });
            }
            this.CloseView();
        }

        private void OnCalendarSelectDate(object sender, SelectDateCalendarEventArgs e)
        {
            if (this.CalendarSelectDate != null)
            {
                e.Source = this.m_source;
                this.CalendarSelectDate(this, e);
            }
            this.CloseView();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ksCalendar = new Allabex.Core.MonoViews.Controls.KSCalendarEdit2();
            this.btnToday = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.SuspendLayout();
            // 
            // ksCalendar
            // 
            this.ksCalendar.BackColor = System.Drawing.SystemColors.Control;
            this.ksCalendar.BorderStyle = (Allabex.Core.MonoControls.MonoUIElementBorderStyle)(Allabex.Core.MonoControls.MonoUIElementBorderStyle.Left |
                        Allabex.Core.MonoControls.MonoUIElementBorderStyle.Top |
                        Allabex.Core.MonoControls.MonoUIElementBorderStyle.Right |
                        Allabex.Core.MonoControls.MonoUIElementBorderStyle.Bottom);
            this.ksCalendar.Dock = Allabex.Core.MonoControls.MonoDockStyle.Top;
            this.ksCalendar.Location = new System.Drawing.Point(0, 0);
            this.ksCalendar.Margin = new Allabex.Core.MonoControls.MonoPadding(0, 0, 1, 0);
            this.ksCalendar.Name = "ksCalendar";
            this.ksCalendar.Size = new System.Drawing.Size(137, 128);
            this.ksCalendar.TabIndex = 0;
            this.ksCalendar.KeyDown += new Allabex.Core.MonoControls.MonoKeyEventHandler(this.ksCalendar_KeyDown);
            // 
            // btnToday
            // 
            this.btnToday.ButtonStyle = (Allabex.Core.MonoControls.MonoUIElementButtonStyle)(Allabex.Core.MonoControls.MonoUIElementButtonStyle.Standard |
                        Allabex.Core.MonoControls.MonoUIElementButtonStyle.FlatBorderless |
                        Allabex.Core.MonoControls.MonoUIElementButtonStyle.ComboBox |
                        Allabex.Core.MonoControls.MonoUIElementButtonStyle.ButtonSoft);
            this.btnToday.Dock = Allabex.Core.MonoControls.MonoDockStyle.Bottom;
            this.btnToday.Location = new System.Drawing.Point(0, 127);
            this.btnToday.Margin = new Allabex.Core.MonoControls.MonoPadding(0, 0, 1, 1);
            this.btnToday.Name = "btnToday";
            this.btnToday.Size = new System.Drawing.Size(137, 24);
            this.btnToday.TabIndex = 5;
            this.btnToday.Text = "Сегодня:";
            this.btnToday.Click += new System.EventHandler(this.btnToday_Click);
            // 
            // CalendarComboView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Caption = "Календарь";
            this.Size = new System.Drawing.Size(137, 151);
            this.Controls.Add(this.btnToday);
            this.Controls.Add(this.ksCalendar);
            this.FormBorderStyle = Allabex.Core.MonoControls.MonoFormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CalendarComboView";
            this.ShowInTaskbar = false;
            this.Text = "Календарь";
            this.KeyDown += new Allabex.Core.MonoControls.MonoKeyEventHandler(this.CalendarComboView_KeyDown);
            this.Load += new System.EventHandler(this.CalendarComboView_Load);
            this.ResumeLayout(false);

        }
    }
}
