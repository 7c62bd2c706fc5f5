/*
 * Edits one ServerJobScheduling object in a modal dialog. OnLoad copies the object's fields into
 * the controls and wires the value-changed handlers, and OnFormClosed copies the controls back
 * into the same object on every close, whether through OK or Cancel. The static GetScheduler
 * builds a scheduling object from a DataRow that stores dates as yyyyMMdd and times as HHmmss
 * integers, with defaults for a null row or null columns. PutScheduler writes the object back in
 * that format. Weekly day choices are packed into FreqInterval as a bit mask, bit i-1 for day i.
 * Scheduling must be assigned before the form loads or ConfigureBPMN runs.
 */
namespace Allabex.Meta.MonoViews.Forms
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;

    using Allabex.Meta.MonoViews.UI;
    using Allabex.Core;
    using Allabex.Core.Configuration;
    using Allabex.DbClient;
    using Allabex.Core.MonoControls;
    using Allabex.Core.MonoControls.Misc;
    using Allabex.Core.MonoControls.MonoGtkEditors;
    using Allabex.Core.MonoControls.MonoWinMaskedEdit;
    using Allabex.Core.MonoViews.Controls;
    using Allabex.Core.MonoViews.Utils;
    using Allabex.Core.Views;
    using SystemColors = Allabex.Core.Views.SystemColors;

    public class ServerJobSchedulerForm : MonoForm
    {
        /// <summary>
        /// Placeholder name that GetScheduler gives a new scheduler when there is no row; OnLoad
        /// treats it like an empty name when deciding on read-only, and ConfigureBPMN replaces it
        /// with an empty string.
        /// </summary>
        private const string EmptyName = "<Введите наименование планировщика>";

        /// <summary>
        /// Edited in place rather than copied; OnLoad, OnFormClosed and ConfigureBPMN dereference
        /// it without a null check.
        /// </summary>
        private ServerJobScheduling scheduling;
        private KSPanel ksPanel1;
        private MonoTextEditor uteName;
        private MonoLabel ultraLabel1;
        private MonoCheckEditor uceEnabled;
        private MonoButton btnCancel;
        private MonoButton btnOK;
        private MonoComboEditor cmbFreqType;
        private MonoLabel ultraLabel3;
        private MonoGroupBox gbFreqDay;
        private MonoGroupBox ultraGroupBox3;
        private MonoLabel ultraLabel6;
        private MonoOptionSet optContinuity;
        private MonoGroupBox ultraGroupBox2;
        private MonoDateTimeEditor dteActiveStartTime;
        private MonoLabel labelActiveEndTime2;
        private MonoLabel labelActiveStartTime2;
        private MonoComboEditor cmbFreqSubDayType;
        private MonoOptionSet optFreqSubDayType;
        private MonoDateTimeEditor dteActiveEndTime2;
        private MonoDateTimeEditor dteActiveStartTime2;
        private MonoLabel labelActiveStartTime;
        private KSCalendar2 cdrActiveEndDate;
        private KSCalendar2 cdrActiveStartDate;
        private MonoNumericEditor neFreqSubDayInterval;
        private MonoLabel ultraLabel8;
        private MonoLabel ultraLabel7;
        private MonoNumericEditor neFreqDayInterval;
        private MonoGroupBox gbFreqWeek;
        private MonoNumericEditor neFreqWeekInterval;
        private MonoLabel ultraLabel2;
        private MonoLabel ultraLabel4;
        private MonoGroupBox gbFreqMonth;
        private MonoLabel ultraLabel10;
        private MonoNumericEditor neRecurrenceFactor;
        private MonoNumericEditor neFreqMonthInterval;
        private MonoLabel ultraLabel5;
        private MonoLabel ultraLabel9;
        private MonoLabel labelActiveEndTime2C;
        private MonoLabel labelActiveStartTime2C;
        private MonoCheckEditor ultraCheckEditor7;
        private MonoCheckEditor ultraCheckEditor6;
        private MonoCheckEditor ultraCheckEditor5;
        private MonoCheckEditor ultraCheckEditor4;
        private MonoCheckEditor ultraCheckEditor3;
        private MonoCheckEditor ultraCheckEditor2;
        private MonoCheckEditor ultraCheckEditor1;

        public ServerJobScheduling Scheduling
        {
            get => this.scheduling;
            set => this.scheduling = value;
        }

        /// <summary>
        /// ScaleForm and SetPlatformSpecificFont run after InitializeComponent, so they act on
        /// controls that already exist.
        /// </summary>
        public ServerJobSchedulerForm()
        {
            this.AutoScaleMode = AutoScaleMode.None;
            this.InitializeComponent();
            this.ScaleForm();
            this.SetPlatformSpecificFont();
        }

        public ServerJobSchedulerForm(ServerJobScheduling scheduling) : this()
        {
            this.Scheduling = scheduling;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.ultraLabel1.ForeColor = SystemColors.KSColors.IsRequiredFieldLabelColor;
            this.ultraLabel1.Appearance.FontData.Bold = MonoDefaultableBoolean.True;
            this.uteName.BackColor = SystemColors.KSColors.IsRequiredFieldColor;
            // Subscribing before the name is assigned lets that assignment run the handler, so the
            // OK button's enabled state matches the loaded name.
            this.uteName.TextChanged += this.uteName_TextChanged;
            this.uteName.Text = this.Scheduling.Name;
            var dataSourceType = ApplicationContext.Current.ConnectionSettings.DataSourceType;
            var asProxyUi = dataSourceType == DataSourceTypes.Proxy;
            // When connected through a proxy, an existing name cannot be edited; a new or empty name
            // stays editable.
            if (asProxyUi)
            {
                if (!String.IsNullOrEmpty(this.uteName.Text) && this.uteName.Text != EmptyName)
                {
                    this.uteName.ReadOnly = true;
                }
            }
            this.uceEnabled.Checked = this.Scheduling.Enabled;
            // The handler is attached before Value is set so the assignment shows the group box
            // that matches the loaded frequency type; the same pattern is used for the sub-day and
            // continuity options below.
            this.cmbFreqType.ValueChanged += this.cmbFreqType_ValueChanged;
            this.cmbFreqType.Value = (int)this.Scheduling.FreqType;
            // The three frequency group boxes are stacked at one position, and
            // cmbFreqType_ValueChanged keeps exactly one of them visible for the values 4, 8 and
            // 16.
            this.gbFreqMonth.Location = this.gbFreqWeek.Location = this.gbFreqDay.Location;
            // The day and month editors both show FreqInterval, and both the week editor and
            // neRecurrenceFactor show FreqRecurrenceFactor; OnFormClosed reads back only the
            // editors of the selected type.
            this.neFreqMonthInterval.Value = this.neFreqDayInterval.Value = this.Scheduling.FreqInterval;
            this.neFreqWeekInterval.Value = this.Scheduling.FreqRecurrenceFactor;
            this.neRecurrenceFactor.Value = this.Scheduling.FreqRecurrenceFactor;
            for (Int32 i = 1; i <= 7; i++)
            {
                MonoCheckEditor checkEditor = this.GetCheckEditorByDay(i);
                if (checkEditor != null)
                {
                    // Day i is checked when bit i-1 is set; FreqInterval 65 (bits 0 and 6) checks
                    // days 1 and 7, which GetCheckEditorByDay maps to ultraCheckEditor7 and
                    // ultraCheckEditor6.
                    checkEditor.Checked = (this.Scheduling.FreqInterval & (1 << (i - 1))) != 0;
                }
            }
            this.optFreqSubDayType.ValueChanged += this.optFreqSubDayType_ValueChanged;
            // Option 1 stands for Once; every other sub-day type maps to option 2.
            this.optFreqSubDayType.Value = this.Scheduling.FreqSubDayType == ServerJobScheduling.FreqSubDayTypes.Once ? 1 : 2;
            // For Once the unit combo still gets 8, its first item, so it holds a valid selection
            // if the user switches to repeating; for other types the enum value has to be 8 or 4
            // to match an item.
            this.cmbFreqSubDayType.Value = this.Scheduling.FreqSubDayType == ServerJobScheduling.FreqSubDayTypes.Once ? 8 : (int)this.Scheduling.FreqSubDayType;
            // Both time editors use an hh:mm mask, so only the time of day of StartDate is shown
            // there.
            this.dteActiveStartTime.Value = this.dteActiveStartTime2.Value = this.Scheduling.StartDate;
            this.dteActiveEndTime2.Value = this.Scheduling.EndDate;
            this.neFreqSubDayInterval.Value = this.Scheduling.FreqSubDayInterval;
            this.cdrActiveStartDate.Initialize();
            this.cdrActiveStartDate.Value = this.Scheduling.StartDate;
            this.cdrActiveEndDate.Initialize();
            this.cdrActiveEndDate.Value = this.Scheduling.EndDate;
            this.optContinuity.ValueChanged += this.optContinuity_ValueChanged;
            // Continuity maps to option 1, and the handler then disables the end-date calendar.
            this.optContinuity.Value = this.Scheduling.Continuity ? 1 : 0;
        }

        /// <summary>
        /// Casting the controls' Value to enums and Int32 assumes each combo, option set and
        /// numeric editor holds an int at this point.
        /// </summary>
        protected override void OnFormClosed(MonoFormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            this.Scheduling.Name = this.uteName.Text;
            this.Scheduling.Enabled = this.uceEnabled.Checked;
            this.Scheduling.FreqType = (ServerJobScheduling.FreqTypes)this.cmbFreqType.Value;
            // Only the fields of the selected frequency type are written, so the others keep their
            // earlier values; switching from Week to Day, for example, leaves FreqRecurrenceFactor
            // as it was.
            switch (this.Scheduling.FreqType)
            {
                case ServerJobScheduling.FreqTypes.Day:
                    this.Scheduling.FreqInterval = (Int32)this.neFreqDayInterval.Value;
                    break;
                case ServerJobScheduling.FreqTypes.Week:
                    this.Scheduling.FreqRecurrenceFactor = (Int32)this.neFreqWeekInterval.Value;
                    // Reset before OR-ing so unchecked days clear their bits; with days 2 and 4
                    // checked (ultraCheckEditor1 and ultraCheckEditor3) the mask becomes 2 + 8 =
                    // 10.
                    this.Scheduling.FreqInterval = 0;
                    for (Int32 i = 1; i <= 7; i++)
                    {
                        MonoCheckEditor checkEditor = this.GetCheckEditorByDay(i);
                        if (checkEditor != null && checkEditor.Checked)
                        {
                            this.Scheduling.FreqInterval |= (1 << (i - 1));
                        }
                    }
                    break;
                case ServerJobScheduling.FreqTypes.Month:
                    this.Scheduling.FreqInterval = (Int32)this.neFreqMonthInterval.Value;
                    this.Scheduling.FreqRecurrenceFactor = (Int32)this.neRecurrenceFactor.Value;
                    break;
            }
            // Dates are cut to midnight first so the time of day added below is not stacked onto a
            // time the calendar may carry.
            this.Scheduling.StartDate = ((DateTime)this.cdrActiveStartDate.Value).Date;
            this.Scheduling.EndDate = ((DateTime)this.cdrActiveEndDate.Value).Date;
            this.Scheduling.Continuity = (Int32)this.optContinuity.Value == 1;

            // For Once only StartDate gets a time, EndDate stays at midnight and
            // FreqSubDayInterval keeps its old value; for a repeating type both times come from
            // the second pair of editors.
            if ((Int32)this.optFreqSubDayType.Value == 1)
            {
                this.Scheduling.FreqSubDayType = ServerJobScheduling.FreqSubDayTypes.Once;
                this.Scheduling.StartDate = this.Scheduling.StartDate.Add(((DateTime)this.dteActiveStartTime.Value).TimeOfDay);
            }
            else
            {
                this.Scheduling.FreqSubDayType = (ServerJobScheduling.FreqSubDayTypes)this.cmbFreqSubDayType.Value;
                this.Scheduling.FreqSubDayInterval = (Int32)this.neFreqSubDayInterval.Value;
                this.Scheduling.StartDate = this.Scheduling.StartDate.Add(((DateTime)this.dteActiveStartTime2.Value).TimeOfDay);
                this.Scheduling.EndDate = this.Scheduling.EndDate.Add(((DateTime)this.dteActiveEndTime2.Value).TimeOfDay);
            }
        }

        /// <summary>
        /// Maps day numbers 1 to 7 to checkboxes: day 1 is ultraCheckEditor7 and days 2 to 7 are
        /// ultraCheckEditor1 to ultraCheckEditor6. Any other number returns null, and both callers
        /// skip null.
        /// </summary>
        private MonoCheckEditor GetCheckEditorByDay(Int32 day)
        {
            switch (day)
            {
                case 1:
                    return this.ultraCheckEditor7;
                case 2:
                    return this.ultraCheckEditor1;
                case 3:
                    return this.ultraCheckEditor2;
                case 4:
                    return this.ultraCheckEditor3;
                case 5:
                    return this.ultraCheckEditor4;
                case 6:
                    return this.ultraCheckEditor5;
                case 7:
                    return this.ultraCheckEditor6;
            }
            return null;
        }

        #region Events

        private void uteName_TextChanged(Object sender, EventArgs e)
        {
            // Trimming means a name made only of spaces also disables OK.
            this.btnOK.Enabled = !String.IsNullOrEmpty(this.uteName.Text.Trim());
        }

        private void cmbFreqType_ValueChanged(Object sender, EventArgs e)
        {
            // Values other than 4, 8 and 16 match no case and leave the visibility of the group
            // boxes unchanged.
            switch ((ServerJobScheduling.FreqTypes)this.cmbFreqType.Value)
            {
                case ServerJobScheduling.FreqTypes.Day:
                    this.gbFreqDay.Visible = true;
                    this.gbFreqWeek.Visible = false;
                    this.gbFreqMonth.Visible = false;
                    break;
                case ServerJobScheduling.FreqTypes.Week:
                    this.gbFreqDay.Visible = false;
                    this.gbFreqWeek.Visible = true;
                    this.gbFreqMonth.Visible = false;
                    break;
                case ServerJobScheduling.FreqTypes.Month:
                    this.gbFreqDay.Visible = false;
                    this.gbFreqWeek.Visible = false;
                    this.gbFreqMonth.Visible = true;
                    break;
            }
        }

        private void optContinuity_ValueChanged(Object sender, EventArgs e)
        {
            // The end-date calendar is editable only while option 0 is selected; option 1
            // (continuous) disables it.
            this.cdrActiveEndDate.Enabled = (Int32)this.optContinuity.Value == 0;
        }

        private void optFreqSubDayType_ValueChanged(Object sender, EventArgs e)
        {
            // Option 1 enables only the single start time and its label; any other value enables
            // the interval, the unit combo and the start/end time pair with their labels.
            this.dteActiveStartTime.Enabled = (Int32)this.optFreqSubDayType.Value == 1;
            this.labelActiveStartTime.Enabled = (Int32)this.optFreqSubDayType.Value == 1;
            this.dteActiveStartTime2.Enabled = (Int32)this.optFreqSubDayType.Value != 1;
            this.labelActiveStartTime2.Enabled = (Int32)this.optFreqSubDayType.Value != 1;
            this.labelActiveStartTime2C.Enabled = (Int32)this.optFreqSubDayType.Value != 1;
            this.dteActiveEndTime2.Enabled = (Int32)this.optFreqSubDayType.Value != 1;
            this.labelActiveEndTime2.Enabled = (Int32)this.optFreqSubDayType.Value != 1;
            this.labelActiveEndTime2C.Enabled = (Int32)this.optFreqSubDayType.Value != 1;
            this.neFreqSubDayInterval.Enabled = (Int32)this.optFreqSubDayType.Value != 1;
            this.cmbFreqSubDayType.Enabled = (Int32)this.optFreqSubDayType.Value != 1;
        }

        #endregion

        /// <summary>
        /// A null row gives the placeholder name, FreqType 4, sub-day type 1, every interval 1, and
        /// today's date at midnight as both start and end; Id always comes from the parameter. Each
        /// column that is DBNull falls back to the same default individually.
        /// </summary>
        public static ServerJobScheduling GetScheduler(DataRow row, Int32 id)
        {
            var scheduler = new ServerJobScheduling()
                                {
                                    Id = id,
                                    Name = row == null ? EmptyName : row["sched_name"].ToString(),
                                    FreqType = (ServerJobScheduling.FreqTypes)(row == null || row["freq_type"] is DBNull ? 4 : Convert.ToInt32(row["freq_type"])),
                                    FreqSubDayType = (ServerJobScheduling.FreqSubDayTypes)(row == null || row["freq_subday_type"] is DBNull ? 1 : Convert.ToInt32(row["freq_subday_type"])),
                                    FreqSubDayInterval = (row != null && !(row["freq_subday_interval"] is DBNull) ? Convert.ToInt32(row["freq_subday_interval"]) : 1),
                                    FreqInterval = (row != null && !(row["freq_interval"] is DBNull) ? Convert.ToInt32(row["freq_interval"]) : 1),
                                    FreqRecurrenceFactor = (row != null && !(row["freq_recurrence_factor"] is DBNull) ? Convert.ToInt32(row["freq_recurrence_factor"]) : 1),
                                    FreqRelativeInterval = (row != null && !(row["freq_relative_interval"] is DBNull) ? Convert.ToInt32(row["freq_relative_interval"]) : 1),
                                    StartDate = DateTime.Now.Date,
                                    EndDate = DateTime.Now.Date
                                };
            // Enabled is set only when freq_type is present; a table without an enabled column
            // counts as enabled.
            if (row != null && !(row["freq_type"] is DBNull))
            {
                if (row.Table.Columns.Contains("enabled"))
                {
                    scheduler.Enabled = Convert.ToInt32(row["enabled"]) == 1;
                }
                else
                {
                    scheduler.Enabled = true;
                }
            }
            // The stored integer is read as yyyyMMdd text; if parsing fails or the year is 2100 or
            // later, StartDate stays at today.
            if (row != null && !(row["active_start_date"] is DBNull))
            {
                DateTime temp;
                String activeStartDate = row["active_start_date"].ToString();
                if (DateTime.TryParseExact(activeStartDate, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out temp))
                {
                    if (temp.Year < 2100)
                    {
                        scheduler.StartDate = temp;
                    }
                }
            }
            // The time is added to whatever StartDate holds by now, so a missing or rejected start
            // date puts the time onto today.
            if (row != null && !(row["active_start_time"] is DBNull))
            {
                DateTime temp;
                String activeStartTime = row["active_start_time"].ToString();
                if (activeStartTime.Length < 6)
                {
                    // Integer times lose leading zeros, so they are left-padded to six digits:
                    // 93000 has length 5, "000000".Substring(5) is "0", and "093000" parses as
                    // 09:30:00.
                    activeStartTime = "000000".Substring(activeStartTime.Length) + activeStartTime;
                }
                if (DateTime.TryParseExact(activeStartTime, "HHmmss", null, System.Globalization.DateTimeStyles.None, out temp))
                {
                    scheduler.StartDate = scheduler.StartDate.Add(temp.TimeOfDay);
                }
            }
            if (row != null && !(row["active_end_date"] is DBNull))
            {
                DateTime temp;
                String activeEndDate = row["active_end_date"].ToString();
                // An unparsable end date, or one in year 2100 or later such as the 99991231 that
                // PutScheduler writes, marks the scheduler as continuous and keeps EndDate at
                // today.
                if (DateTime.TryParseExact(activeEndDate, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out temp) && temp.Year < 2100)
                {
                    scheduler.EndDate = temp;
                }
                else
                {
                    scheduler.Continuity = true;
                }
            }
            if (row != null && !(row["active_end_time"] is DBNull))
            {
                DateTime temp;
                String activeEndTime = row["active_end_time"].ToString();
                if (activeEndTime.Length < 6)
                {
                    activeEndTime = "000000".Substring(activeEndTime.Length) + activeEndTime;
                }
                if (DateTime.TryParseExact(activeEndTime, "HHmmss", null, System.Globalization.DateTimeStyles.None, out temp))
                {
                    scheduler.EndDate = scheduler.EndDate.Add(temp.TimeOfDay);
                }
            }
            return scheduler;
        }

        /// <summary>
        /// The del, upd, sched_id and enabled columns are written only when the table has a
        /// sched_id column; every other column is written unconditionally. Dates and times become
        /// integers, for example a start time of 09:05:00 gives "090500" and then 90500, which
        /// GetScheduler pads back to six digits.
        /// </summary>
        public static void PutScheduler(ServerJobScheduling scheduler, DataRow row)
        {
            if (row.Table.Columns.Contains("sched_id"))
            {
                row["del"] = 0;
                row["upd"] = 1;
                row["sched_id"] = scheduler.Id;
                row["enabled"] = scheduler.Enabled ? 1 : 0;
            }
            row["sched_name"] = scheduler.Name;
            row["freq_type"] = (int)scheduler.FreqType;
            row["freq_subday_type"] = (int)scheduler.FreqSubDayType;
            row["freq_subday_interval"] = scheduler.FreqSubDayInterval;
            row["freq_interval"] = scheduler.FreqInterval;
            row["freq_recurrence_factor"] = scheduler.FreqRecurrenceFactor;
            row["freq_relative_interval"] = scheduler.FreqRelativeInterval;
            row["active_start_date"] = Int32.Parse(scheduler.StartDate.ToString("yyyyMMdd"));
            row["active_start_time"] = Int32.Parse(scheduler.StartDate.ToString("HHmmss"));
            // A continuous scheduler gets 99991231, which GetScheduler reads back as continuity
            // because its year is past 2100; the end time is still written from EndDate.
            row["active_end_date"] = scheduler.Continuity ? 99991231 : Int32.Parse(scheduler.EndDate.ToString("yyyyMMdd"));
            row["active_end_time"] = Int32.Parse(scheduler.EndDate.ToString("HHmmss"));
        }

        /// <summary>
        /// Hides the enabled checkbox and turns the name into a disabled multiline box. Clearing
        /// the placeholder in Scheduling as well as in the editor matters because OnLoad reloads
        /// the text from Scheduling.Name, and OnFormClosed writes the editor's text back.
        /// </summary>
        public void ConfigureBPMN()
        {
            this.uceEnabled.Visible = false;

            this.uteName.Multiline = true;
            this.uteName.Enabled = false;
            // Stretches the name box down to the bottom of the hidden checkbox; with the designer
            // positions that is 39 + 17 - 12 = 44.
            this.uteName.Height = this.uceEnabled.Location.Y + this.uceEnabled.Height - this.uteName.Location.Y;

            if (this.Scheduling.Name == EmptyName)
            {
                this.uteName.Text = String.Empty;
                this.Scheduling.Name = String.Empty;
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var ultraValueListItem1 = new MonoValueListItem();
            var ultraValueListItem2 = new MonoValueListItem();
            var ultraValueListItem7 = new MonoValueListItem();
            var ultraValueListItem8 = new MonoValueListItem();
            var ultraValueListItem3 = new MonoValueListItem();
            var ultraValueListItem5 = new MonoValueListItem();
            var ultraValueListItem4 = new MonoValueListItem();
            var ultraValueListItem6 = new MonoValueListItem();
            var ultraValueListItem9 = new MonoValueListItem();
            this.btnOK = new MonoButton();
            this.btnCancel = new MonoButton();
            this.ksPanel1 = new KSPanel();
            this.gbFreqDay = new MonoGroupBox();
            this.neFreqDayInterval = new MonoNumericEditor();
            this.ultraLabel8 = new MonoLabel();
            this.ultraLabel7 = new MonoLabel();
            this.gbFreqWeek = new MonoGroupBox();
            this.ultraCheckEditor7 = new MonoCheckEditor();
            this.ultraCheckEditor6 = new MonoCheckEditor();
            this.ultraCheckEditor5 = new MonoCheckEditor();
            this.ultraCheckEditor4 = new MonoCheckEditor();
            this.ultraCheckEditor3 = new MonoCheckEditor();
            this.ultraCheckEditor2 = new MonoCheckEditor();
            this.ultraCheckEditor1 = new MonoCheckEditor();
            this.neFreqWeekInterval = new MonoNumericEditor();
            this.ultraLabel2 = new MonoLabel();
            this.ultraLabel4 = new MonoLabel();
            this.gbFreqMonth = new MonoGroupBox();
            this.ultraLabel10 = new MonoLabel();
            this.neRecurrenceFactor = new MonoNumericEditor();
            this.neFreqMonthInterval = new MonoNumericEditor();
            this.ultraLabel5 = new MonoLabel();
            this.ultraLabel9 = new MonoLabel();
            this.ultraGroupBox3 = new MonoGroupBox();
            this.cdrActiveEndDate = new KSCalendar2();
            this.cdrActiveStartDate = new KSCalendar2();
            this.ultraLabel6 = new MonoLabel();
            this.optContinuity = new MonoOptionSet();
            this.ultraGroupBox2 = new MonoGroupBox();
            this.labelActiveEndTime2C = new MonoLabel();
            this.labelActiveStartTime2C = new MonoLabel();
            this.neFreqSubDayInterval = new MonoNumericEditor();
            this.labelActiveStartTime = new MonoLabel();
            this.dteActiveEndTime2 = new MonoDateTimeEditor();
            this.dteActiveStartTime2 = new MonoDateTimeEditor();
            this.dteActiveStartTime = new MonoDateTimeEditor();
            this.labelActiveEndTime2 = new MonoLabel();
            this.labelActiveStartTime2 = new MonoLabel();
            this.cmbFreqSubDayType = new MonoComboEditor();
            this.optFreqSubDayType = new MonoOptionSet();
            this.cmbFreqType = new MonoComboEditor();
            this.ultraLabel3 = new MonoLabel();
            this.uceEnabled = new MonoCheckEditor();
            this.uteName = new MonoTextEditor();
            this.ultraLabel1 = new MonoLabel();
            this.btnOK.Anchor = ((MonoAnchorStyles)((MonoAnchorStyles.Bottom | MonoAnchorStyles.Right)));
            this.btnOK.DialogResult = MonoDialogResult.OK;
            this.btnOK.Location = new Point(284, 403);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 29;
            this.btnOK.Text = "ОК";
            this.btnCancel.Anchor = ((MonoAnchorStyles)((MonoAnchorStyles.Bottom | MonoAnchorStyles.Right)));
            this.btnCancel.DialogResult = MonoDialogResult.Cancel;
            this.btnCancel.Location = new Point(365, 403);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 30;
            this.btnCancel.Text = "Отмена";
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.gbFreqDay);
            this.ksPanel1.Controls.Add(this.gbFreqWeek);
            this.ksPanel1.Controls.Add(this.ultraGroupBox3);
            this.ksPanel1.Controls.Add(this.ultraGroupBox2);
            this.ksPanel1.Controls.Add(this.cmbFreqType);
            this.ksPanel1.Controls.Add(this.ultraLabel3);
            this.ksPanel1.Controls.Add(this.btnOK);
            this.ksPanel1.Controls.Add(this.btnCancel);
            this.ksPanel1.Controls.Add(this.uceEnabled);
            this.ksPanel1.Controls.Add(this.uteName);
            this.ksPanel1.Controls.Add(this.ultraLabel1);
            this.ksPanel1.Controls.Add(this.gbFreqMonth);
            this.ksPanel1.Dock = MonoDockStyle.Fill;
            this.ksPanel1.Location = new Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new Size(452, 438);
            this.ksPanel1.TabIndex = 0;
            this.gbFreqDay.Anchor = ((MonoAnchorStyles)((MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right)));
            this.gbFreqDay.Controls.Add(this.neFreqDayInterval);
            this.gbFreqDay.Controls.Add(this.ultraLabel8);
            this.gbFreqDay.Controls.Add(this.ultraLabel7);
            this.gbFreqDay.Location = new Point(115, 92);
            this.gbFreqDay.Name = "gbFreqDay";
            this.gbFreqDay.Size = new Size(325, 97);
            this.gbFreqDay.TabIndex = 14;
            this.gbFreqDay.Text = "Периодичность";
            this.neFreqDayInterval.Location = new Point(68, 24);
            this.neFreqDayInterval.MinValue = 1;
            this.neFreqDayInterval.Name = "neFreqDayInterval";
            this.neFreqDayInterval.PromptChar = ' ';
            this.neFreqDayInterval.Size = new Size(65, 21);
            this.neFreqDayInterval.SpinButtonDisplayStyle = MonoButtonDisplayStyle.OnRight;
            this.neFreqDayInterval.TabIndex = 4;
            this.ultraLabel8.BackColor = Color.Transparent;
            this.ultraLabel8.AutoSize = true;
            this.ultraLabel8.Location = new Point(139, 28);
            this.ultraLabel8.Name = "ultraLabel8";
            this.ultraLabel8.Size = new Size(29, 14);
            this.ultraLabel8.TabIndex = 14;
            this.ultraLabel8.Text = "день";
            this.ultraLabel7.BackColor = Color.Transparent;
            this.ultraLabel7.AutoSize = true;
            this.ultraLabel7.Location = new Point(15, 28);
            this.ultraLabel7.Name = "ultraLabel7";
            this.ultraLabel7.Size = new Size(47, 14);
            this.ultraLabel7.TabIndex = 13;
            this.ultraLabel7.Text = "Каждый";
            this.gbFreqWeek.Anchor = ((MonoAnchorStyles)((MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right)));
            this.gbFreqWeek.Controls.Add(this.ultraCheckEditor7);
            this.gbFreqWeek.Controls.Add(this.ultraCheckEditor6);
            this.gbFreqWeek.Controls.Add(this.ultraCheckEditor5);
            this.gbFreqWeek.Controls.Add(this.ultraCheckEditor4);
            this.gbFreqWeek.Controls.Add(this.ultraCheckEditor3);
            this.gbFreqWeek.Controls.Add(this.ultraCheckEditor2);
            this.gbFreqWeek.Controls.Add(this.ultraCheckEditor1);
            this.gbFreqWeek.Controls.Add(this.neFreqWeekInterval);
            this.gbFreqWeek.Controls.Add(this.ultraLabel2);
            this.gbFreqWeek.Controls.Add(this.ultraLabel4);
            this.gbFreqWeek.Location = new Point(102, 117);
            this.gbFreqWeek.Name = "gbFreqWeek";
            this.gbFreqWeek.Size = new Size(325, 97);
            this.gbFreqWeek.TabIndex = 17;
            this.gbFreqWeek.Text = "Периодичность";
            this.ultraCheckEditor7.ForeColor = Color.Firebrick;
            this.ultraCheckEditor7.AutoSize = true;
            this.ultraCheckEditor7.BackColorInternal = Color.Transparent;
            this.ultraCheckEditor7.BackColor = Color.Transparent;
            this.ultraCheckEditor7.Location = new Point(238, 74);
            this.ultraCheckEditor7.Name = "ultraCheckEditor7";
            this.ultraCheckEditor7.Size = new Size(34, 17);
            this.ultraCheckEditor7.TabIndex = 11;
            this.ultraCheckEditor7.Text = "Вс";
            this.ultraCheckEditor6.ForeColor = Color.Firebrick;
            this.ultraCheckEditor6.AutoSize = true;
            this.ultraCheckEditor6.BackColorInternal = Color.Transparent;
            this.ultraCheckEditor6.BackColor = Color.Transparent;
            this.ultraCheckEditor6.Location = new Point(238, 53);
            this.ultraCheckEditor6.Name = "ultraCheckEditor6";
            this.ultraCheckEditor6.Size = new Size(36, 17);
            this.ultraCheckEditor6.TabIndex = 10;
            this.ultraCheckEditor6.Text = "Сб";
            this.ultraCheckEditor5.AutoSize = true;
            this.ultraCheckEditor5.BackColorInternal = Color.Transparent;
            this.ultraCheckEditor5.BackColor = Color.Transparent;
            this.ultraCheckEditor5.Location = new Point(161, 53);
            this.ultraCheckEditor5.Name = "ultraCheckEditor5";
            this.ultraCheckEditor5.Size = new Size(35, 17);
            this.ultraCheckEditor5.TabIndex = 9;
            this.ultraCheckEditor5.Text = "Пт";
            this.ultraCheckEditor4.AutoSize = true;
            this.ultraCheckEditor4.BackColorInternal = Color.Transparent;
            this.ultraCheckEditor4.BackColor = Color.Transparent;
            this.ultraCheckEditor4.Location = new Point(87, 76);
            this.ultraCheckEditor4.Name = "ultraCheckEditor4";
            this.ultraCheckEditor4.Size = new Size(34, 17);
            this.ultraCheckEditor4.TabIndex = 8;
            this.ultraCheckEditor4.Text = "Чт";
            this.ultraCheckEditor3.AutoSize = true;
            this.ultraCheckEditor3.BackColorInternal = Color.Transparent;
            this.ultraCheckEditor3.BackColor = Color.Transparent;
            this.ultraCheckEditor3.Location = new Point(87, 53);
            this.ultraCheckEditor3.Name = "ultraCheckEditor3";
            this.ultraCheckEditor3.Size = new Size(36, 17);
            this.ultraCheckEditor3.TabIndex = 7;
            this.ultraCheckEditor3.Text = "Ср";
            this.ultraCheckEditor2.AutoSize = true;
            this.ultraCheckEditor2.BackColorInternal = Color.Transparent;
            this.ultraCheckEditor2.BackColor = Color.Transparent;
            this.ultraCheckEditor2.Location = new Point(16, 74);
            this.ultraCheckEditor2.Name = "ultraCheckEditor2";
            this.ultraCheckEditor2.Size = new Size(34, 17);
            this.ultraCheckEditor2.TabIndex = 6;
            this.ultraCheckEditor2.Text = "Вт";
            this.ultraCheckEditor1.AutoSize = true;
            this.ultraCheckEditor1.BackColorInternal = Color.Transparent;
            this.ultraCheckEditor1.BackColor = Color.Transparent;
            this.ultraCheckEditor1.Location = new Point(16, 53);
            this.ultraCheckEditor1.Name = "ultraCheckEditor1";
            this.ultraCheckEditor1.Size = new Size(36, 17);
            this.ultraCheckEditor1.TabIndex = 5;
            this.ultraCheckEditor1.Text = "Пн";
            this.neFreqWeekInterval.Location = new Point(68, 24);
            this.neFreqWeekInterval.MinValue = 1;
            this.neFreqWeekInterval.Name = "neFreqWeekInterval";
            this.neFreqWeekInterval.PromptChar = ' ';
            this.neFreqWeekInterval.Size = new Size(65, 21);
            this.neFreqWeekInterval.SpinButtonDisplayStyle = MonoButtonDisplayStyle.OnRight;
            this.neFreqWeekInterval.TabIndex = 4;
            this.ultraLabel2.BackColor = Color.Transparent;
            this.ultraLabel2.AutoSize = true;
            this.ultraLabel2.Location = new Point(139, 28);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new Size(45, 14);
            this.ultraLabel2.TabIndex = 14;
            this.ultraLabel2.Text = "неделю";
            this.ultraLabel4.BackColor = Color.Transparent;
            this.ultraLabel4.AutoSize = true;
            this.ultraLabel4.Location = new Point(15, 28);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new Size(47, 14);
            this.ultraLabel4.TabIndex = 13;
            this.ultraLabel4.Text = "Каждую";
            this.gbFreqMonth.Anchor = ((MonoAnchorStyles)((MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right)));
            this.gbFreqMonth.Controls.Add(this.ultraLabel10);
            this.gbFreqMonth.Controls.Add(this.neRecurrenceFactor);
            this.gbFreqMonth.Controls.Add(this.neFreqMonthInterval);
            this.gbFreqMonth.Controls.Add(this.ultraLabel5);
            this.gbFreqMonth.Controls.Add(this.ultraLabel9);
            this.gbFreqMonth.Location = new Point(87, 132);
            this.gbFreqMonth.Name = "gbFreqMonth";
            this.gbFreqMonth.Size = new Size(325, 97);
            this.gbFreqMonth.TabIndex = 18;
            this.gbFreqMonth.Text = "Периодичность";
            this.ultraLabel10.BackColor = Color.Transparent;
            this.ultraLabel10.AutoSize = true;
            this.ultraLabel10.Location = new Point(269, 28);
            this.ultraLabel10.Name = "ultraLabel10";
            this.ultraLabel10.Size = new Size(43, 14);
            this.ultraLabel10.TabIndex = 30;
            this.ultraLabel10.Text = "месяца";
            this.neRecurrenceFactor.Location = new Point(198, 24);
            this.neRecurrenceFactor.MinValue = 1;
            this.neRecurrenceFactor.Name = "neRecurrenceFactor";
            this.neRecurrenceFactor.PromptChar = ' ';
            this.neRecurrenceFactor.Size = new Size(65, 21);
            this.neRecurrenceFactor.SpinButtonDisplayStyle = MonoButtonDisplayStyle.OnRight;
            this.neRecurrenceFactor.TabIndex = 5;
            this.neFreqMonthInterval.Location = new Point(68, 24);
            this.neFreqMonthInterval.MinValue = 1;
            this.neFreqMonthInterval.Name = "neFreqMonthInterval";
            this.neFreqMonthInterval.PromptChar = ' ';
            this.neFreqMonthInterval.Size = new Size(65, 21);
            this.neFreqMonthInterval.SpinButtonDisplayStyle = MonoButtonDisplayStyle.OnRight;
            this.neFreqMonthInterval.TabIndex = 4;
            this.ultraLabel5.BackColor = Color.Transparent;
            this.ultraLabel5.AutoSize = true;
            this.ultraLabel5.Location = new Point(139, 28);
            this.ultraLabel5.Name = "ultraLabel5";
            this.ultraLabel5.Size = new Size(29, 14);
            this.ultraLabel5.TabIndex = 14;
            this.ultraLabel5.Text = "день";
            this.ultraLabel9.BackColor = Color.Transparent;
            this.ultraLabel9.AutoSize = true;
            this.ultraLabel9.Location = new Point(15, 28);
            this.ultraLabel9.Name = "ultraLabel9";
            this.ultraLabel9.Size = new Size(47, 14);
            this.ultraLabel9.TabIndex = 13;
            this.ultraLabel9.Text = "Каждый";
            this.ultraGroupBox3.Anchor = ((MonoAnchorStyles)((MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right)));
            this.ultraGroupBox3.Controls.Add(this.cdrActiveEndDate);
            this.ultraGroupBox3.Controls.Add(this.cdrActiveStartDate);
            this.ultraGroupBox3.Controls.Add(this.ultraLabel6);
            this.ultraGroupBox3.Controls.Add(this.optContinuity);
            this.ultraGroupBox3.Location = new Point(8, 314);
            this.ultraGroupBox3.Name = "ultraGroupBox3";
            this.ultraGroupBox3.Size = new Size(432, 80);
            this.ultraGroupBox3.TabIndex = 16;
            this.ultraGroupBox3.Text = "Длительность";
            this.cdrActiveEndDate.ForeColor = Color.DarkBlue;
            this.cdrActiveEndDate.Location = new Point(290, 23);
            this.cdrActiveEndDate.Name = "cdrActiveEndDate";
            this.cdrActiveEndDate.Height = 21;
            this.cdrActiveEndDate.Size = new Size(87, 21);
            this.cdrActiveEndDate.TabIndex = 28;
            this.cdrActiveEndDate.Value = new DateTime(2012, 6, 7, 0, 0, 0, 0);
            this.cdrActiveStartDate.ForeColor = Color.DarkBlue;
            this.cdrActiveStartDate.Location = new Point(67, 23);
            this.cdrActiveStartDate.Name = "cdrActiveStartDate";
            this.cdrActiveStartDate.Height = 21;
            this.cdrActiveStartDate.Size = new Size(87, 21);
            this.cdrActiveStartDate.TabIndex = 26;
            this.cdrActiveStartDate.Value = new DateTime(2012, 6, 7, 0, 0, 0, 0);
            this.ultraLabel6.BackColor = Color.Transparent;
            this.ultraLabel6.AutoSize = true;
            this.ultraLabel6.Location = new Point(16, 26);
            this.ultraLabel6.Name = "ultraLabel6";
            this.ultraLabel6.Size = new Size(47, 14);
            this.ultraLabel6.TabIndex = 17;
            this.ultraLabel6.Text = "Начало:";
            this.optContinuity.BackColorInternal = Color.Transparent;
            this.optContinuity.BackColor = Color.Transparent;
            this.optContinuity.BorderStyle = MonoUIElementBorderStyle.Solid;
            ultraValueListItem1.DataValue = 0;
            ultraValueListItem1.DisplayText = "завершение:";
            ultraValueListItem2.DataValue = 1;
            ultraValueListItem2.DisplayText = "непрерывно";
            this.optContinuity.Items.AddRange(new[] { ultraValueListItem1, ultraValueListItem2 });
            this.optContinuity.ItemSpacingVertical = 12;
            this.optContinuity.Location = new Point(173, 20);
            this.optContinuity.Name = "optContinuity";
            this.optContinuity.Size = new Size(114, 51);
            this.optContinuity.TabIndex = 27;
            this.ultraGroupBox2.Anchor = ((MonoAnchorStyles)((MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right)));
            this.ultraGroupBox2.Controls.Add(this.labelActiveEndTime2C);
            this.ultraGroupBox2.Controls.Add(this.labelActiveStartTime2C);
            this.ultraGroupBox2.Controls.Add(this.neFreqSubDayInterval);
            this.ultraGroupBox2.Controls.Add(this.labelActiveStartTime);
            this.ultraGroupBox2.Controls.Add(this.dteActiveEndTime2);
            this.ultraGroupBox2.Controls.Add(this.dteActiveStartTime2);
            this.ultraGroupBox2.Controls.Add(this.dteActiveStartTime);
            this.ultraGroupBox2.Controls.Add(this.labelActiveEndTime2);
            this.ultraGroupBox2.Controls.Add(this.labelActiveStartTime2);
            this.ultraGroupBox2.Controls.Add(this.cmbFreqSubDayType);
            this.ultraGroupBox2.Controls.Add(this.optFreqSubDayType);
            this.ultraGroupBox2.Location = new Point(8, 195);
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.Size = new Size(432, 113);
            this.ultraGroupBox2.TabIndex = 15;
            this.ultraGroupBox2.Text = "Повторять задачу в течение суток";
            this.labelActiveEndTime2C.BackColor = Color.Transparent;
            this.labelActiveEndTime2C.AutoSize = true;
            this.labelActiveEndTime2C.Location = new Point(362, 77);
            this.labelActiveEndTime2C.Name = "labelActiveEndTime2C";
            this.labelActiveEndTime2C.Size = new Size(54, 14);
            this.labelActiveEndTime2C.TabIndex = 29;
            this.labelActiveEndTime2C.Text = "(час:мин)";
            this.labelActiveStartTime2C.BackColor = Color.Transparent;
            this.labelActiveStartTime2C.AutoSize = true;
            this.labelActiveStartTime2C.Location = new Point(361, 50);
            this.labelActiveStartTime2C.Name = "labelActiveStartTime2C";
            this.labelActiveStartTime2C.Size = new Size(54, 14);
            this.labelActiveStartTime2C.TabIndex = 28;
            this.labelActiveStartTime2C.Text = "(час:мин)";
            this.neFreqSubDayInterval.Location = new Point(125, 46);
            this.neFreqSubDayInterval.MinValue = 1;
            this.neFreqSubDayInterval.Name = "neFreqSubDayInterval";
            this.neFreqSubDayInterval.PromptChar = ' ';
            this.neFreqSubDayInterval.Size = new Size(65, 21);
            this.neFreqSubDayInterval.SpinButtonDisplayStyle = MonoButtonDisplayStyle.OnRight;
            this.neFreqSubDayInterval.TabIndex = 22;
            this.labelActiveStartTime.BackColor = Color.Transparent;
            this.labelActiveStartTime.AutoSize = true;
            this.labelActiveStartTime.Location = new Point(197, 25);
            this.labelActiveStartTime.Name = "labelActiveStartTime";
            this.labelActiveStartTime.Size = new Size(54, 14);
            this.labelActiveStartTime.TabIndex = 26;
            this.labelActiveStartTime.Text = "(час:мин)";
            this.dteActiveEndTime2.AutoFillTime = MonoAutoFillTime.Now;
            this.dteActiveEndTime2.DropDownButtonDisplayStyle = MonoButtonDisplayStyle.Never;
            this.dteActiveEndTime2.FormatString = "";
            this.dteActiveEndTime2.Location = new Point(290, 73);
            this.dteActiveEndTime2.MaskInput = "{LOC}hh:mm";
            this.dteActiveEndTime2.Name = "dteActiveEndTime2";
            this.dteActiveEndTime2.Size = new Size(65, 21);
            this.dteActiveEndTime2.SpinButtonDisplayStyle = MonoButtonDisplayStyle.OnRight;
            this.dteActiveEndTime2.TabIndex = 25;
            this.dteActiveStartTime2.AutoFillTime = MonoAutoFillTime.Start;
            this.dteActiveStartTime2.DropDownButtonDisplayStyle = MonoButtonDisplayStyle.Never;
            this.dteActiveStartTime2.FormatString = "";
            this.dteActiveStartTime2.Location = new Point(290, 46);
            this.dteActiveStartTime2.MaskInput = "{LOC}hh:mm";
            this.dteActiveStartTime2.Name = "dteActiveStartTime2";
            this.dteActiveStartTime2.Size = new Size(65, 21);
            this.dteActiveStartTime2.SpinButtonDisplayStyle = MonoButtonDisplayStyle.OnRight;
            this.dteActiveStartTime2.TabIndex = 24;
            this.dteActiveStartTime.AutoFillTime = MonoAutoFillTime.Now;
            this.dteActiveStartTime.DropDownButtonDisplayStyle = MonoButtonDisplayStyle.Never;
            this.dteActiveStartTime.FormatString = "";
            this.dteActiveStartTime.Location = new Point(125, 21);
            this.dteActiveStartTime.MaskInput = "{LOC}hh:mm";
            this.dteActiveStartTime.Name = "dteActiveStartTime";
            this.dteActiveStartTime.Size = new Size(65, 21);
            this.dteActiveStartTime.SpinButtonDisplayStyle = MonoButtonDisplayStyle.OnRight;
            this.dteActiveStartTime.TabIndex = 21;
            this.labelActiveEndTime2.BackColor = Color.Transparent;
            this.labelActiveEndTime2.AutoSize = true;
            this.labelActiveEndTime2.Location = new Point(270, 77);
            this.labelActiveEndTime2.Name = "labelActiveEndTime2";
            this.labelActiveEndTime2.Size = new Size(17, 14);
            this.labelActiveEndTime2.TabIndex = 18;
            this.labelActiveEndTime2.Text = "по";
            this.labelActiveStartTime2.BackColor = Color.Transparent;
            this.labelActiveStartTime2.AutoSize = true;
            this.labelActiveStartTime2.Location = new Point(277, 50);
            this.labelActiveStartTime2.Name = "labelActiveStartTime2";
            this.labelActiveStartTime2.Size = new Size(10, 14);
            this.labelActiveStartTime2.TabIndex = 17;
            this.labelActiveStartTime2.Text = "с";
            this.cmbFreqSubDayType.DropDownStyle = MonoDropDownStyle.DropDownList;
            ultraValueListItem7.DataValue = 8;
            ultraValueListItem7.DisplayText = "час";
            ultraValueListItem8.DataValue = 4;
            ultraValueListItem8.DisplayText = "мин";
            this.cmbFreqSubDayType.Items.AddRange(new[] { ultraValueListItem7, ultraValueListItem8 });
            this.cmbFreqSubDayType.Location = new Point(197, 46);
            this.cmbFreqSubDayType.Name = "cmbFreqSubDayType";
            this.cmbFreqSubDayType.Size = new Size(68, 21);
            this.cmbFreqSubDayType.TabIndex = 23;
            this.optFreqSubDayType.BackColorInternal = Color.Transparent;
            this.optFreqSubDayType.BackColor = Color.Transparent;
            this.optFreqSubDayType.BorderStyle = MonoUIElementBorderStyle.Solid;
            ultraValueListItem3.DataValue = 1;
            ultraValueListItem3.DisplayText = "однократно в:";
            ultraValueListItem5.DataValue = 2;
            ultraValueListItem5.DisplayText = "каждые:";
            this.optFreqSubDayType.Items.AddRange(new[] { ultraValueListItem3, ultraValueListItem5 });
            this.optFreqSubDayType.ItemSpacingVertical = 12;
            this.optFreqSubDayType.Location = new Point(16, 19);
            this.optFreqSubDayType.Name = "optFreqSubDayType";
            this.optFreqSubDayType.Size = new Size(95, 51);
            this.optFreqSubDayType.TabIndex = 20;
            this.cmbFreqType.DropDownStyle = MonoDropDownStyle.DropDownList;
            ultraValueListItem4.DataValue = 4;
            ultraValueListItem4.DisplayText = "День";
            ultraValueListItem6.DataValue = 8;
            ultraValueListItem6.DisplayText = "Неделя";
            ultraValueListItem9.DataValue = 16;
            ultraValueListItem9.DisplayText = "Месяц";
            this.cmbFreqType.Items.AddRange(new[] { ultraValueListItem4, ultraValueListItem6, ultraValueListItem9 });
            this.cmbFreqType.Location = new Point(115, 65);
            this.cmbFreqType.Name = "cmbFreqType";
            this.cmbFreqType.Size = new Size(157, 21);
            this.cmbFreqType.TabIndex = 3;
            this.ultraLabel3.BackColor = Color.Transparent;
            this.ultraLabel3.AutoSize = true;
            this.ultraLabel3.Location = new Point(8, 69);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new Size(47, 14);
            this.ultraLabel3.TabIndex = 12;
            this.ultraLabel3.Text = "Период:";
            this.uceEnabled.Anchor = ((MonoAnchorStyles)((MonoAnchorStyles.Bottom | MonoAnchorStyles.Left)));
            this.uceEnabled.AutoSize = true;
            this.uceEnabled.Checked = true;
            this.uceEnabled.CheckState = CheckState.Checked;
            this.uceEnabled.Location = new Point(115, 39);
            this.uceEnabled.Name = "uceEnabled";
            this.uceEnabled.Size = new Size(81, 17);
            this.uceEnabled.TabIndex = 2;
            this.uceEnabled.Text = "Разрешено";
            this.uteName.Anchor = ((MonoAnchorStyles)((MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right)));
            this.uteName.Location = new Point(115, 12);
            this.uteName.Name = "uteName";
            this.uteName.Size = new Size(325, 21);
            this.uteName.TabIndex = 1;
            this.ultraLabel1.BackColor = Color.Transparent;
            this.ultraLabel1.AutoSize = true;
            this.ultraLabel1.Location = new Point(8, 16);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new Size(86, 14);
            this.ultraLabel1.TabIndex = 2;
            this.ultraLabel1.Text = "Наименование:";
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Size = new Size(452, 438);
            this.Controls.Add(this.ksPanel1);
            this.FormBorderStyle = MonoFormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ServerJobSchedulerForm";
            this.ShowInTaskbar = false;
            this.StartPosition = MonoFormStartPosition.CenterParent;
            this.Text = "Планировщик задачи сервера";
        }

        #endregion Windows Form Designer generated code

        #endregion Component Designer generated code
    }
}
