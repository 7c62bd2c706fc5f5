/*
 * Shows a button that opens a menu of preset date ranges and writes the chosen range into two date
 * columns of the first row of a data table. The ranges are day, week, month, quarter, half-year,
 * nine months and year, plus single months, quarters and halves of one year. Each range is
 * computed from the business period's current date, read once when Initialize calls CreateMenu, so
 * later clicks keep using that date. The two column names come from the "fields" schema attribute
 * parsed in AdditionalTune, and until that has run, menu clicks change nothing. After writing, the
 * control commits the row and raises DictionaryCallEvent without a selection form.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using Allabex.Core.Collections;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Menu;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Views.Controls;
using Allabex.Meta.DomainModels;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;
using RelationalOutcome = Allabex.Core.Data.RelationalOutcome;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;

namespace Allabex.Meta.MonoViews.KSControls
{
	/// <summary>
	/// Most interface members are plain stored properties; the period logic uses only Schema,
	/// OutcomeInfo and the dictionary event.
	/// </summary>
	public class KSPeriodEdit : MonoUserControl, IDictionaryControl, IKSControl, IProfileControl
	{
		/// <summary>
		/// Column names for the start and end of the range; both must be non-empty for
		/// SetCalendarValue to write anything.
		/// </summary>
		private string BeginDateField { get; set; }
		private string EndDateField { get; set; }

		#region IKSControl Members

		private IContainer components = null;		

		public KSPeriodEdit()
		{
			InitializeComponent();

			// The control writes its values straight into the table in SetCalendarValue rather
			// than through a bound property, so it starts as non-bindable.
			IsBindable = false;
        }

        #region IProfileControl Members

        private bool _ProfileEnabled;
        public bool ProfileEnabled
        {
            get { return _ProfileEnabled; }
            set { _ProfileEnabled = value; }
        }

        [Browsable(false)]
        public bool IsEmpty
        {
            // Always reports non-empty, since the control holds no value of its own.
            get { return false; }
        }

        private string _ProfileKey;
        public string ProfileKey
        {
            get { return _ProfileKey; }
            set { _ProfileKey = value; }
        }

        /// <summary>
        /// The three profile methods are empty; ProfileKey and ProfileEnabled are stored but not
        /// read by this class.
        /// </summary>
        public void LoadProfile()
        {
        }

        public void SaveProfile()
        {
        }
        
        public void ClearProfile()
        {
        }

        #endregion

        #region IKSControl Members

        private ControlSchema2 _Schema;
        public ControlSchema2 Schema
        {
            get { return _Schema; }
            set { _Schema = value; }
        }

        private DocumentEditOutcomeInfo _OutcomeInfo;
        public DocumentEditOutcomeInfo OutcomeInfo
        {
            get { return _OutcomeInfo; }
            set { _OutcomeInfo = value; }
        }

        private KSControlsCollection _KSControls;
        public KSControlsCollection KSControls
        {
            get { return _KSControls; }
            set { _KSControls = value; }
        }

        private IKSControl _LabelControl;
        public IKSControl LabelControl
        {
            get { return _LabelControl; }
            set { _LabelControl = value; }
        }

        /// <summary>
        /// Explicit implementation that forwards to the control's own Name, so both names always
        /// hold the same value.
        /// </summary>
        string IKSControl.Name
        {
            get { return this.Name; }
            set
            {
                this.Name = value;
            }
        }

        private bool _IsBindable;
        public bool IsBindable
        {
            get { return _IsBindable; }
            set { _IsBindable = value; }
        }

        private string _BindingPropertyName;
        public string BindingPropertyName
        {
            get { return _BindingPropertyName; }
            set { _BindingPropertyName = value; }
        }

        private bool _AllowEmpty;
        public bool AllowEmpty
        {
            get { return _AllowEmpty; }
            set { _AllowEmpty = value; }
        }

        private bool _ReadOnly;
        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; }
        }

        public string ObjectCode
        {
            // Null until a schema is assigned.
            get { return Schema != null ? Schema.ObjectCode : null; }
        }

        private bool _IsClassicStyle;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsClassicStyle
        {
            get { return _IsClassicStyle; }
            set { _IsClassicStyle = value; }
        }

        private bool _AltVisible;
        public bool AltVisible
        {
            get { return _AltVisible; }
            set { _AltVisible = value; }
        }

        private MonoButton button;

        #endregion

        MonoContextMenuStrip contextMenuStrip;

        /// <summary>
        /// Must run after the constructor, because it uses the button created in
        /// InitializeComponent, and it replaces the designer-created menu with a newly built one.
        /// Calling it again rebuilds the menu with the date at that moment and attaches a second
        /// click handler.
        /// </summary>
        public void Initialize()
        {
            button.BackgroundImage = ResourceProvider.LoadImage("arrow_down");
            // The date is captured here once; every menu item computes its range from this value,
            // not from the date at the moment of the click.
            CreateMenu(DomainModels.BusinessPeriodModel.BusinessPeriod.CurrentDate);

            button.Click += OnButtonClick;
        }

        void OnButtonClick(object sender, EventArgs e)
        {
            contextMenuStrip.Show();
        }

        public void AdditionalTune()
        {
            AdditionalTune(Schema != null ? Schema.Attributes : null);
        }

        /// <summary>
        /// Sizing and font are applied on every call; with null attributes the method returns
        /// before reading fields and before scaling the button.
        /// </summary>
        public void AdditionalTune(SerializableDictionary<string, string> attributes)
        {
            AutoSize = true;
            button.Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;
            button.AutoSize = true;

            if (attributes == null)
            {
                return;
            }

            foreach (string key in attributes.Keys)
            {
                // The key is matched case-insensitively, so "Fields" or "FIELDS" work as well.
                if (String.Compare(key, "fields", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    string[] fields = attributes[key].Split(new char[] { ',' });

                    // Only an exact two-part value is accepted, e.g. "BeginDate, EndDate" gives
                    // BeginDateField "BeginDate" and EndDateField "EndDate"; one or three parts
                    // leave the earlier names unchanged.
                    if (fields.Length == 2)
                    {
                        BeginDateField = fields[0].Trim();
                        EndDateField = fields[1].Trim();
                    }
                }
            }

            ControlUtils.ScaleControls(button);
        }

        public void BindData()
        {
        }
        #endregion

        /// <summary>
        /// Every handler closes over date, so all ranges stay tied to the year, month and day
        /// passed in here.
        /// </summary>
        private void CreateMenu(DateTime date)
        {
            contextMenuStrip = new MonoContextMenuStrip();

            MonoToolStripMenuItem day = new MonoToolStripMenuItem("День",
                null, (sender, e) =>
                {
                    // Both ends get the captured value as is, including any time of day.
                    SetCalendarValue(date, date);
                });

            MonoToolStripMenuItem week = new MonoToolStripMenuItem("Неделя",
                null, (sender, e) =>
                {
                    // (DayOfWeek + 6) % 7 counts days since Monday. For Wednesday (3) it gives 2,
                    // so the range starts two days earlier. For Sunday (0) it gives 6, so the
                    // range starts on the preceding Monday, and each week runs Monday to Sunday.
                    DateTime start = date.Date.AddDays(-(((int)date.DayOfWeek + 6) % 7));
                    DateTime end   = start.AddDays(6);

                    SetCalendarValue(start, end);
                });

            MonoToolStripMenuItem month = new MonoToolStripMenuItem("Месяц",
                null, (sender, e) =>
                {
                    // DaysInMonth accounts for leap years, e.g. February 2024 ends on the 29th.
                    int daysInMonth = DateTime.DaysInMonth(date.Year, date.Month);

                    SetCalendarValue(new DateTime(date.Year, date.Month, 1),
                        new DateTime(date.Year, date.Month, daysInMonth));
                });

            MonoToolStripMenuItem kvartal = new MonoToolStripMenuItem("Квартал",
                null, (sender, e) =>
                {
                    // Months 1-3, 4-6, 7-9 and 10-12 map to quarters one to four of the captured
                    // year.
                    if (date.Month < 4)
                    {
                        SetCalendarValue(new DateTime(date.Year, 1, 1), new DateTime(date.Year, 3, 31));
                    }
                    else if (date.Month > 3 && date.Month < 7)
                    {
                        SetCalendarValue(new DateTime(date.Year, 4, 1), new DateTime(date.Year, 6, 30));
                    }
                    else if (date.Month > 6 && date.Month < 10)
                    {
                        SetCalendarValue(new DateTime(date.Year, 7, 1), new DateTime(date.Year, 9, 30));
                    }
                    else
                    {
                        SetCalendarValue(new DateTime(date.Year, 10, 1), new DateTime(date.Year, 12, 31));
                    }
                });

            MonoToolStripMenuItem half = new MonoToolStripMenuItem("Полугодие",
                null, (sender, e) =>
                {
                    // Months 1-6 select the first half of the year, and months 7-12 select the
                    // second.
                    if (date.Month < 7)
                    {
                        SetCalendarValue(new DateTime(date.Year, 1, 1), new DateTime(date.Year, 6, 30));
                    }
                    else
                    {
                        SetCalendarValue(new DateTime(date.Year, 7, 1), new DateTime(date.Year, 12, 31));
                    }
                });

            MonoToolStripMenuItem year = new MonoToolStripMenuItem("Год",
                null, (sender, e) =>
                {
                    SetCalendarValue(new DateTime(date.Year, 1, 1), new DateTime(date.Year, 12, 31));
                });

            MonoToolStripSeparator separator = new MonoToolStripSeparator();

            MonoToolStripMenuItem months = new MonoToolStripMenuItem(String.Format("Месяцы {0}г.", date.Year));

            for (int i = 1; i <= 12; ++i)
            {
                // MonthNames is zero-based, so i - 1 picks January for i = 1; the labels follow
                // the current culture.
                months.DropDownItems.Add(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.MonthNames[i - 1],
                    null, (sender, e) =>
                    {
                        // The month number comes from the clicked item's position among the
                        // drop-down items, so position 0 gives January; any item inserted ahead of
                        // them would shift every month by one.
                        int monthIndex = months.DropDownItems.IndexOf((MonoToolStripMenuItem)sender) + 1;
                        int daysInMonth = DateTime.DaysInMonth(date.Year, monthIndex);

                        SetCalendarValue(new DateTime(date.Year, monthIndex, 1), new DateTime(date.Year, monthIndex, daysInMonth));
                    });
            }

            MonoToolStripMenuItem kvartals = new MonoToolStripMenuItem(String.Format("Кварталы {0}г.", date.Year));

            kvartals.DropDownItems.Add("Первый", null, (sender, e) =>
                {
                    SetCalendarValue(new DateTime(date.Year, 1, 1), new DateTime(date.Year, 3, 31));
                });
            kvartals.DropDownItems.Add("Второй", null, (sender, e) =>
                {
                    SetCalendarValue(new DateTime(date.Year, 4, 1), new DateTime(date.Year, 6, 30));
                });
            kvartals.DropDownItems.Add("Третий", null, (sender, e) =>
                {
                    SetCalendarValue(new DateTime(date.Year, 7, 1), new DateTime(date.Year, 9, 30));
                });
            kvartals.DropDownItems.Add("Четвертый", null, (sender, e) =>
                {
                    SetCalendarValue(new DateTime(date.Year, 10, 1), new DateTime(date.Year, 12, 31));
                });

            MonoToolStripMenuItem halfs = new MonoToolStripMenuItem(String.Format("Полугодия {0}г.", date.Year));
            
            halfs.DropDownItems.Add("Первое", null, (sender, e) =>
                {
                    SetCalendarValue(new DateTime(date.Year, 1, 1), new DateTime(date.Year, 6, 30));
                });
            halfs.DropDownItems.Add("Второе", null, (sender, e) =>
                {
                    SetCalendarValue(new DateTime(date.Year, 7, 1), new DateTime(date.Year, 12, 31));
                });

            // Covers January through September of the captured year.
            MonoToolStripMenuItem ninemonth = new MonoToolStripMenuItem("9 месяцев",
                null, (sender, e) =>
                {
                    SetCalendarValue(new DateTime(date.Year, 1, 1), new DateTime(date.Year, 9, 30));
                });

            // The order of these Add calls sets the menu order; the nine-month item sits between
            // half-year and year.
            contextMenuStrip.Items.Add(day);
            contextMenuStrip.Items.Add(week);
            contextMenuStrip.Items.Add(month);
            contextMenuStrip.Items.Add(kvartal);
            contextMenuStrip.Items.Add(half);
            contextMenuStrip.Items.Add(ninemonth);
            contextMenuStrip.Items.Add(year);
            contextMenuStrip.Items.Add(separator);
            contextMenuStrip.Items.Add(months);
            contextMenuStrip.Items.Add(kvartals);
            contextMenuStrip.Items.Add(halfs);
        }
        
        /// <summary>
        /// Установка полей периода
        /// </summary>
        private void SetCalendarValue(DateTime beginDate, DateTime endDate)
        {
            // Does nothing until AdditionalTune has set both column names.
            if (String.IsNullOrEmpty(BeginDateField) || String.IsNullOrEmpty(EndDateField))
            {
                return;
            }

            // The cast throws if the outcome is not a RelationalOutcome, and the table is looked
            // up by the name GetTableName returns.
            DataTable table = ((RelationalOutcome)OutcomeInfo.Outcome).Data.Tables[this.GetTableName()];

            // A missing table, or one with no rows, is left alone; only the first row is ever
            // written.
            if (table == null || table.Rows.Count == 0)
            {
                return;
            }

            bool valueChanged = false;

            // Each column is written only if the table has it, so a table with just one of the two
            // columns still gets that column set.
            if (table.Columns.Contains(BeginDateField))
            {
                valueChanged = true;
                table.Rows[0][BeginDateField] = beginDate;
            }
            if (table.Columns.Contains(EndDateField))
            {
                valueChanged = true;
                table.Rows[0][EndDateField] = endDate;
            }

            if (valueChanged)
            {
                // AcceptChanges marks the row unchanged, so the written dates do not show as
                // pending edits in the table's change tracking.
                table.AcceptChanges();
                DictionarySelect();
            }
        }

        #region IDictionaryControl Members

      public event EventHandler<DictionaryArguments> DictionaryCallEvent;

      public bool DictionaryEnabled { get; set; }

        /// <summary>
        /// RowIndex 0 matches the first row written by SetCalendarValue, and ShowSelectForm
        /// defaults to true here.
        /// </summary>
        public DictionaryArguments GetControlInfo()
        {
            DictionaryArguments args = new DictionaryArguments()
            {
                ControlSchema = Schema,
                ControlStateInfo = { RowIndex = 0, State = ControlState.None }, 
                ControlText = this.Text,
                ShowSelectForm = true
            };
        
            return args;
        }

        private void DictionarySelect()
        {
            // The event is raised only when the schema names a dictionary method or a lost-focus
            // method.
            if (Schema == null ||
                (Schema.ControlDictionaryMethod == null && Schema.ControlLostFocusMethod == null))
            {
                return;
            }

            var args = this.GetControlInfo();
            // Unlike the default from GetControlInfo, this call asks for no selection form.
            args.ShowSelectForm = false;

            if (DictionaryCallEvent != null)
            {
                DictionaryCallEvent(this, args);
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Designer setup builds the captioned button and a context menu owned by components;
		/// Initialize later replaces that menu.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.button = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.contextMenuStrip = new Allabex.Core.MonoControls.Menu.MonoContextMenuStrip(this.components);
            // 
            // button
            // 
            this.button.Location = new System.Drawing.Point(0, 0);
            this.button.Name = "button";
            this.button.Size = new System.Drawing.Size(66, 21);
            this.button.TabIndex = 0;
            this.button.Text = "Период";
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(61, 10);
            // 
            // KSPeriodEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.button);
            this.Name = "KSPeriodEdit";
            this.Size = new System.Drawing.Size(99, 40);

		}
        #endregion
	}
}
