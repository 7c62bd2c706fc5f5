/*
 * Lets the user open and close the days of a month for budget accounts on a form with two tabs. On
 * the first tab, a calendar of 31 label, check and combo triples shows the days of one account.
 * SetLockedDays loads their stored states and keeps them in m_defaultFirstTab as a baseline, and
 * each check or level change compares the triples with that baseline again to enable Save. Saving
 * raises SaveChanges with only the changed days. On the second tab, the accounts marked in a
 * checkbox column are opened or closed as a whole through SaveChanges with a mode and a level.
 * Draw builds the day controls, binds both grids from Outcome and sets up their columns, so it has
 * to run before the other members that use them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using Allabex.Budget.DomainObjects;
using Allabex.Budget.DomainObjects.Settings;
using Allabex.Budget.Views;
using Allabex.Budget.Views.Events;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoWinTabControl;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Personalization;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.MonoViews.KSControls;
using KSCalendar2 = Allabex.Meta.MonoViews.KSControls.KSCalendar2;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;

namespace Allabex.Budget.MonoViews.UI
{
    public class LockedDayView : NestedFormView, ILockedDayView
	{
		/// <summary>
		/// Horizontal pixel step between weekday columns: a day in column c is placed at c * 84
		/// plus an offset.
		/// </summary>
		private const int CHECKS_INTERVAL_X = 84;
		/// <summary>
		/// Vertical pixel step between calendar rows, and between the legend entries.
		/// </summary>
		private const int CHECKS_INTERVAL_Y = 30;
		private const int BTW_CONTROL_INT = 2;
		/// <summary>
		/// Profile key for the LockedDaySettings that hold the ACCOUNT values of the rows marked on
		/// the second tab.
		/// </summary>
		private const string PROFILE_KEY = "LOCKED_DAY_SETTINGS";

		/// <summary>
		/// Stays false until the accounts grid is first painted; until then OnAccountChanged raises
		/// nothing.
		/// </summary>
		private bool m_initialized;

		/// <summary>
		/// The day controls are kept in parallel lists: index i of m_labels, m_checks and m_combos
		/// belongs to day i + 1, and every method walks them with the same index.
		/// </summary>
		private readonly List<MonoLabel> m_labels = new List<MonoLabel>(31);
		private readonly List<MonoLabel> m_colorBox = new List<MonoLabel>();
		private readonly List<MonoLabel> m_colorLabels = new List<MonoLabel>();
		private readonly List<MonoCheckEditor> m_checks = new List<MonoCheckEditor>(31);
		private readonly List<MonoComboEditor> m_combos = new List<MonoComboEditor>(31);
		/// <summary>
		/// Baseline for the first tab, keyed by day index 0..30, holding the CHECKED and LEVELS
		/// strings that SetLockedDays read. A day with no stored row has no key, which
		/// GetChangesFirstTab treats differently from a stored "0".
		/// </summary>
		private readonly Dictionary<int, string[]> m_defaultFirstTab = new Dictionary<int, string[]>();
		/// <summary>
		/// Day number colours by state: index 0 for unchecked, 1 for checked and 2 for
		/// indeterminate. The legend captions in InitControls use the same order.
		/// </summary>
		private readonly Color[] m_colors = new Color[] { Color.FromArgb(0, 128, 128), Color.FromArgb(255, 0, 0), Color.FromArgb(0, 0, 255) };
		/// <summary>
		/// ACCOUNT cell text of the active first-tab row. GetChangesFirstTab parses it with
		/// TryParse, so text that is not a number is sent as account 0.
		/// </summary>
		private string m_account = "";
		private string m_accountText = "";

		private IContainer components = null;
		private MonoTabPageControl ultraTabPageControl1;
		private MonoTabSharedControlsPage ultraTabSharedControlsPage;
		private KSPanel ksPanel1;
		private MonoTabControl tabControl;
		private MonoTabSharedControlsPage ultraTabSharedControlsPage1;
		private MonoTabPageControl ultraTabPageControl2;
		private KSGrid2 accountsGrid;
		private KSGrid2 accountsDateGrid;
		private ToolbarsManager utmLockedDay;
		private ToolbarsDockArea _LockedDayView_Toolbars_Dock_Area_Left;
		private ToolbarsDockArea _LockedDayView_Toolbars_Dock_Area_Right;
		private ToolbarsDockArea _LockedDayView_Toolbars_Dock_Area_Bottom;
		private ToolbarsDockArea _LockedDayView_Toolbars_Dock_Area_Top;
		private MonoPanel ultraTabPageControl1_Fill_Panel;
		private ToolbarsDockArea _ultraTabPageControl1_Toolbars_Dock_Area_Left;
		private ToolbarsManager utmBudgetAccount;
		private ToolbarsDockArea _ultraTabPageControl1_Toolbars_Dock_Area_Right;
		private ToolbarsDockArea _ultraTabPageControl1_Toolbars_Dock_Area_Bottom;
		private ToolbarsDockArea _ultraTabPageControl1_Toolbars_Dock_Area_Top;
		private ToolbarsManager utmBudgetAccountAll;
		private MonoPanel ultraTabPageControl2_Fill_Panel;
		private ToolbarsDockArea _ultraTabPageControl2_Toolbars_Dock_Area_Left;
		private ToolbarsDockArea _ultraTabPageControl2_Toolbars_Dock_Area_Right;
		private ToolbarsDockArea _ultraTabPageControl2_Toolbars_Dock_Area_Bottom;
		private ToolbarsDockArea _ultraTabPageControl2_Toolbars_Dock_Area_Top;
		private MonoLabel ultraLabel3;
		private KSCalendar2 accountsDateEnd;
		private KSCalendar2 accountsDateBegin;
		private MonoLabel ultraLabel2;
		private MonoComboEditor levelsComboEditor;
		private MonoLabel ultraLabel1;

		#region Events

		/// <summary>
		/// Событие "Счет изменен"
		/// </summary>
		public event ViewEventHandler<ILockedDayView, LockedDayAccountChangedEventArgs> AccountChanged;

		/// <summary>
		/// Событие "Сохранить закрытие/открытие дней"
		/// </summary>
		public event ViewEventHandler<ILockedDayView, LockedDaySaveChangesEventArgs> SaveChanges;

		/// <summary>
		/// Событие "Вызов словаря"
		/// </summary>
		public event ViewEventHandler<ILockedDayView, LockedDayDictionaryCallEventArgs> DictionaryCall;

		/// <summary>
		/// Событие "Щелчок на элементе панели инструментов"
		/// </summary>
		public event ViewEventHandler<ILockedDayView, ToolbarEventArgs> ToolClick;

		#endregion

        #region Constructors

        /// <summary>
		/// Конструктор
		/// </summary>
		public LockedDayView()
		{
            AutoScaleMode = AutoScaleMode.None;
			InitializeComponent();

			// Scaling and the font are applied after InitializeComponent, so that they reach the
			// controls it has just created.
			FormUtils.ScaleForm(this);
			FormUtils.SetPlatformSpecificFont(this);

			Icon = ResourceProvider.LoadIconFromImage("accounts");
		}

		#endregion

		/// <summary>
		/// Casts OutcomeInfo.Outcome, so every member that reads Outcome needs a LockedDayOutcome
		/// to be set already, or the cast throws InvalidCastException.
		/// </summary>
		private LockedDayOutcome Outcome
		{
			get
			{
				return (LockedDayOutcome)OutcomeInfo.Outcome;
			}
		}

		#region Init controls

		/// <summary>
		/// Инициализация контролов формы
		/// </summary>
		private void InitControls()
		{
			// Header row that starts on Monday. Header i is placed at i * 84 + 48, and i > 4
			// (Saturday and Sunday) is shown in bold.
			string[] weekDays = new string[] {"Пн", "Вт", "Ср", "Чт", "Пт", "Сб", "Вс"};

			MonoPanel panel = new MonoPanel
			                  	{
                                    Location = new Point(10, 7), 
                                    Size = new System.Drawing.Size(593, 18)
                                };
			for (int i = 0; i < weekDays.Length; i++)
			{
				MonoLabel label = new MonoLabel
				                  	{
				                  		AutoSize = true,
				                  		Text = weekDays[i],
				                  		Appearance = {FontData = { Bold = (i <= 4) ? MonoDefaultableBoolean.False : MonoDefaultableBoolean.True}, BackColor = Color.Transparent},
                                        Top = 2,
                                        Left = i * CHECKS_INTERVAL_X + 48																		
									};
				panel.Controls.Add(label);
			}

			// Always 31 triples, whatever the length of the month. check.Tag points to the day's
			// combo so CheckOnCheckedChanged can enable it, and the combos start disabled.
			for (int i = 0; i < 31; i++)
			{
				MonoLabel label = new MonoLabel
				                  	{
				                  		Width = (int) Math.Round(20*ControlUtils.GetScalingFactor().Width),
				                  		Text = (i + 1).ToString(),
				                  		Appearance = {
				                  			BackColor = Color.Transparent,
				                  			ForeColor = Color.Blue,
				                  			TextHAlign = MonoHAlign.Center,
				                  			TextVAlign = MonoVAlign.Middle}
				                  	};
				MonoCheckEditor check = new MonoCheckEditor{AutoSize = true, Text = ""};
				check.CheckedChanged += CheckOnCheckedChanged;
				MonoComboEditor combo = new MonoComboEditor {Width = 44, Enabled = false, DropDownStyle = MonoDropDownStyle.DropDownList};
				combo.KeyDown += ComboEditorKeyDown;
				check.Tag = combo;
				m_labels.Add(label);
				m_checks.Add(check);
				m_combos.Add(combo);
			}

			// Legend entries, one per colour in m_colors, in the same order.
			string[] captions = new string[] { "Открыт для всех", "Закрыт для всех", "Открыт для пользователей" };
			for (int i = 0; i < m_colors.Length; i++)
			{
				MonoLabel box = new MonoLabel
				                	{
				                		UseOsThemes = MonoDefaultableBoolean.False,
				                		Width = 16,
				                		Height = 16,
				                		Appearance = {BackColor = m_colors[i], BorderColor = Color.Black}
				                	};
				MonoLabel label = new MonoLabel
				                  	{
				                  		AutoSize = true,
				                  		Text = captions[i],
				                  		Appearance = {BackColor = Color.Transparent}
				                  	};
				m_colorBox.Add(box);
				m_colorLabels.Add(label);
			}

			// Placement depends on the weekday of the month's first day, so it can only run once
			// the lists above are filled.
			InitChecksPositions(GetMonthFirstDayOfWeek(Outcome.Year, CurrentMonth()));
            GridUtils.Configure(this.accountsGrid.MonoGrid);
            GridUtils.Configure(this.accountsDateGrid.MonoGrid);
		}

		/// <summary>
		/// Lays the days out in a grid that starts on Monday, with delta as the first day's column.
		/// Example: delta 2 puts day 1 (i = 0) at j 2, column 2, row 0, so left is 2 * 84 + 10 =
		/// 178 and top is 33. Day 6 (i = 5) gives j 7, column 0, row 1, so left is 10 and top is
		/// 63. Columns 5 and 6 are weekends and shown in bold.
		/// </summary>
		private void InitChecksPositions(int delta)
		{
			for (int i = 0; i < 31; i++)
			{
				int j = i + delta;
				int col = j%7;
				int row = j/7;
				m_labels[i].Appearance.FontData.Bold = ((col <= 4)
					? MonoDefaultableBoolean.False
					: MonoDefaultableBoolean.True);
				m_labels[i].Left = col * CHECKS_INTERVAL_X + 10;
				m_labels[i].Top = row * CHECKS_INTERVAL_Y + 33;
				// The check follows its label, and the combo follows the check, with a 2 pixel gap
				// each.
				m_checks[i].Left = m_labels[i].Left + m_labels[i].Width + 2;
				m_checks[i].Top = m_labels[i].Top;
				m_combos[i].Left = m_checks[i].Left + m_checks[i].Width + 2;
				m_combos[i].Top = m_labels[i].Top;
				// Centres the label and the check on the combo's height so all three line up in
				// the row.
				m_labels[i].Top += (m_combos[i].Height - m_labels[i].Height)/2;
				m_checks[i].Top += (m_combos[i].Height - m_checks[i].Height)/2;
			}
			for (int i = 0; i < m_colorBox.Count; i++)
			{
				// The legend sits in one column at x 613, with entry i at (i + 1) * 30 + 10, so
				// the first entry is at 40.
				m_colorBox[i].Left = 613;
				m_colorBox[i].Top = (i + 1) * CHECKS_INTERVAL_Y + 10;
				m_colorLabels[i].Left = m_colorBox[i].Left + m_colorBox[i].Width + 6;
				m_colorLabels[i].Top = m_colorBox[i].Top;
			}
		}

		/// <summary>
		/// Compares each visible day with m_defaultFirstTab and returns one row per day whose state
		/// or level differs from it. HasChangesFirstTab also uses the result, so it runs on every
		/// check or level change.
		/// </summary>
		private object[][] GetChangesFirstTab()
		{
			List<object[]> result = new List<object[]>();
			for (int i = 0; i < m_checks.Count; i++)
			{
				if (!m_checks[i].Visible)
				{
					continue;
				}
				string level = m_combos[i].Value.ToString();
				string check = null;
				switch (m_checks[i].CheckState)
				{
					// An unchecked day is reported as "open" when a stored row exists for it that
					// does not already say "0". A day with no stored row is left out.
					case CheckState.Unchecked:
						if (!m_defaultFirstTab.ContainsKey(i) || m_defaultFirstTab[i][0].Equals("0"))
						{
							continue;
						}
						check = "open";
						break;
					// A checked day is left out only if its stored state was "1" with the same
					// level. Otherwise it is sent as "close", so a changed level alone also yields
					// a row.
					case CheckState.Checked:
						if (m_defaultFirstTab.ContainsKey(i) &&
						    m_defaultFirstTab[i][0].Equals("1") &&
						    m_defaultFirstTab[i][1].Equals(level))
						{
							continue;
						}
						check = "close";
						break;
					// An indeterminate day is left out only if its stored state was neither "0"
					// nor "1" with the same level; otherwise it is sent as "close".
					case CheckState.Indeterminate:
						if (m_defaultFirstTab.ContainsKey(i) &&
						    !m_defaultFirstTab[i][0].Equals("0") &&
						    !m_defaultFirstTab[i][0].Equals("1") && m_defaultFirstTab[i][1].Equals(level))
						{
							continue;
						}
						check = "close";
						break;
				}
				int ID_Account;
				int.TryParse(m_account, out ID_Account);
				// Row shape: account ID, account text, the day's date, "open" or "close", and the
				// level as an int.
				result.Add(new object[] { ID_Account, m_accountText, GetNormalizedDate(i + 1), check, int.Parse(level)});
			}
			return result.ToArray();
		}


		/// <summary>
		/// Builds a yyyyMMdd string and converts it with DateUtils. Example: day 5 pads to "05",
		/// month 1 pads to "0105", and the year is put in front to give a string such as year +
		/// "0105".
		/// </summary>
		private DateTime GetNormalizedDate(int day)
		{
			string dayStr = day.ToString();
			if (dayStr.Length == 1)
			{
				dayStr = "0" + dayStr;
			}
			dayStr = CurrentMonth() >= 10
			         	? string.Format("{0}{1}", CurrentMonth(), dayStr)
			         	: string.Format("0{0}{1}", CurrentMonth(), dayStr);

			dayStr = string.Format("{0}{1}", Outcome.Year, dayStr);
			return DateUtils.ToDateTime(dayStr);
		}

		private int CurrentMonth()
		{
		    return 1;
		}

		#endregion

		#region IView members

		/// <summary>
		/// The order matters: InitControls creates the day combos that InitLevel fills, InitData
		/// binds the grids before InitView looks up their columns by name, and base.Draw runs last.
		/// </summary>
		public override void Draw(IViewState viewState)
		{
            accountsDateBegin.Initialize(Outcome.Date);
            accountsDateEnd.Initialize(Outcome.Date);
            Text = string.Format("Закрытие периода [ год закрытия - {0} ]", Outcome.Year);
            utmLockedDay.Toolbars[0].Tools["btnSettings"].Image = ResourceProvider.LoadImage("settings");
            utmLockedDay.Toolbars[0].Tools["btnExit"].Image = ResourceProvider.LoadImage("exit");
            utmBudgetAccount.Toolbars[0].Tools["btnSave"].Image = ResourceProvider.LoadImage("save");
            utmBudgetAccount.Toolbars[0].Tools["btnOpenMonth"].Image = ResourceProvider.LoadImage("unlock_y");
            utmBudgetAccount.Toolbars[0].Tools["btnCloseMonth"].Image = ResourceProvider.LoadImage("lock");
            utmBudgetAccountAll.Toolbars[0].Tools["btnOpen"].Image = ResourceProvider.LoadImage("unlock_y");
            utmBudgetAccountAll.Toolbars[0].Tools["btnClose"].Image = ResourceProvider.LoadImage("lock");

			InitControls();
		    InitLevel();
			InitData();
			InitView();
			base.Draw(viewState);
		}

        /// <summary>
        /// Each day combo gets its own item list from the LEVELS column of Outcome.Levels and
        /// starts on the first level.
        /// </summary>
        private void InitLevel()
        {
            List<string> levels = new List<string>();
		    foreach (DataRow row in Outcome.Levels.Rows)
		    {
                levels.Add(row["LEVELS"].ToString());
		    }

		    foreach (MonoComboEditor com in m_combos)
		    {
                List<MonoValueListItem> items = levels.Select(level => new MonoValueListItem(level, level)).ToList();

                com.Items.AddRange(items.ToArray());
                com.SelectedIndex = 0;
                com.SelectionChanged += ComboOnSelectionChanged; // once it has its levels: the handler reads every day's level
            }
        }

		private void InitData()
		{
			// Both grids are bound to the same LockedDayAccounts table.
			accountsGrid.DataBind(Outcome.LockedDayAccounts);
            accountsDateGrid.DataBind(Outcome.LockedDayAccounts);
            // Levels 1 to 100 for the second tab. CloseAccount parses the selected item's display
            // text back into an int.
            for (int i = 1; i <= 100; i++)
            {
                levelsComboEditor.Items.Add(new MonoValueListItem(i, i.ToString()));
            }
            levelsComboEditor.SelectedIndex = 0;
		}

		private void InitView()
		{
            InitAccountsDateGrid();
            InitAccountsGrid(accountsGrid);
			// AfterRowActivate is attached only on the first paint, so row activations during
			// binding and setup do not raise AccountChanged.
			accountsGrid.MonoGrid.Paint += AccountsGridPaint;

            // Save starts disabled; only CheckOnCheckedChanged and ComboOnSelectionChanged turn it
            // on, when there are changes.
            utmBudgetAccount.Tools["btnSave"].SharedProps.Enabled = false;
		}

        /// <summary>
        /// Hides every column and makes cells read-only (ActivateOnly), then shows four account
        /// columns with captions.
        /// </summary>
        private void InitAccountsGrid(MonoGridControl grid)
        {
            foreach (MonoGridColumn col in grid.Columns)
            {
                col.Hidden = true;
                col.CellActivation = MonoActivation.ActivateOnly;
            }

            grid.Columns["CACCOUNT"].Hidden = false;
            grid.Columns["CACCOUNT"].Header.Caption = "Счет бюджета";

            grid.Columns["BCORR_N"].Hidden = false;
            grid.Columns["BCORR_N"].Header.Caption = "Бюджет";

            grid.Columns["ACC_SORT"].Hidden = false;
            grid.Columns["ACC_SORT"].Header.Caption = "Вид счета";

            grid.Columns["ACC_TYPE"].Hidden = false;
            grid.Columns["ACC_TYPE"].Header.Caption = "Тип счета";
        }

	    private void InitAccountsDateGrid()
	    {
            // заполнение грида дат
	        InitAccountsGrid(accountsDateGrid);

            // CHECKED is an unbound column added in front of the data columns. Its cells hold 1 or
            // 0, which GetChangesSecondTab and GetLockedDaySettings read as numbers.
            accountsDateGrid.MonoGrid.Columns.Insert(0, "CHECKED");
            accountsDateGrid.MonoGrid.Columns["CHECKED"].Style = MonoGridColumnStyle.CheckBox;
            accountsDateGrid.MonoGrid.Columns["CHECKED"].CellActivation = MonoActivation.AllowEdit;
            accountsDateGrid.MonoGrid.Columns["CHECKED"].Header.Caption = "M";
	        // All accounts start marked. LoadProfile can later replace this with the marks saved
	        // in the profile.
	        CheckAccountsDateGrid(true);
            accountsDateGrid.ShowToolbar();
            ToolbarUtils.Configure(accountsDateGrid.ToolbarsManager);
	        accountsDateGrid.ToolbarsManager.ToolClick += AccountsDateToolClick;
            // Adds the mark buttons built by BuildToolbarOutcome to the date grid's toolbar; their
            // clicks reach AccountsDateToolClick.
            MonoToolbarsBuilder.AddToolbar(this.accountsDateGrid.ToolbarsManager, BuildToolbarOutcome().Tree, "ACCOUNTS_DATE");
	    }

	    private void CheckAccountsDateGrid(bool check)
	    {
	        foreach (MonoGridRow row in accountsDateGrid.MonoGrid.Rows)
	        {
                row.Cells["CHECKED"].Value = check ? 1 : 0;
	        }
	    }

        private ToolbarOutcome BuildToolbarOutcome()
        {
            ToolbarOutcome outcome = new ToolbarOutcome
                       {
                           Tree = NodeTree<INavigationItem>.Provider.NewTree()
                       };
            ToolbarExtender.AddMarkButtons(outcome.Tree);
            return outcome;
        }

	    private static bool ConfirmSave()
		{
			return ChooseBox.Show("Сохранить изменения закрытия периода?", "Внимание", 
						ChooseBoxButtons.YesNo, ChooseIcons.Warning) == ChooseBoxDialogResult.Yes;
		}

		/// <summary>
		/// Maps DayOfWeek, where Sunday comes first, to a column index where Monday is 0 and Sunday
		/// is 6.
		/// </summary>
		private static int GetMonthFirstDayOfWeek(int year,
												  int month)
		{
			DateTime date = new DateTime(year, month, 1);
			switch (date.DayOfWeek)
			{
				case DayOfWeek.Monday:
					return 0;
				case DayOfWeek.Tuesday:
					return 1;
				case DayOfWeek.Wednesday:
					return 2;
				case DayOfWeek.Thursday:
					return 3;
				case DayOfWeek.Friday:
					return 4;
				case DayOfWeek.Saturday:
					return 5;
				case DayOfWeek.Sunday:
					return 6;
				default:
					return 0;
			}
		}

	    /// <summary>
	    /// Returns one single-element row holding the account ID for each marked row. TryParse
	    /// gives 0 when the ACCOUNT text is not a number.
	    /// </summary>
	    private object[][] GetChangesSecondTab()
		{
			List<object[]> result = new List<object[]>();
            foreach(MonoGridRow row in this.accountsDateGrid.MonoGrid.Rows)
            {
                // A mark is 1 as CheckAccountsDateGrid writes it, "1" from the profile or true from
                // the mark buttons.
                if (Convert.ToInt32(row.Cells["CHECKED"].Value) != 1)
                {
                    continue;
                }
                int ID_Account;
                int.TryParse(row.Cells["ACCOUNT"].Text, out ID_Account);
                result.Add(new object[] { ID_Account });
            }
			return result.ToArray();
		}

		/// <summary>
		/// Loads the current account's stored states into the calendar and rebuilds the baseline.
		/// Setting CheckState fires CheckOnCheckedChanged, which enables or resets each day's combo
		/// before the stored level is assigned.
		/// </summary>
		public void SetLockedDays()
		{
			m_defaultFirstTab.Clear();
			for (int i = 0; i < 31; i++)
			{
				// Only the first row for each NUM_DAY is used. A day with no row is shown as
				// unchecked and gets no baseline entry.
				DataRow[] rows = Outcome.CurrentLockedDays.Select(string.Format("NUM_DAY = {0}", i + 1));
				if (rows.Length == 0)
				{
					m_checks[i].CheckState = CheckState.Unchecked;
					m_labels[i].Appearance.ForeColor = m_colors[0];
				}
				else
				{
				    string level = rows[0]["LEVELS"].ToString();
					string _checked = rows[0]["CHECKED"].ToString();
					switch (_checked)
					{
						case "0":
							m_checks[i].CheckState = CheckState.Unchecked;
							m_labels[i].Appearance.ForeColor = m_colors[0];
							break;
						case "1":
							m_checks[i].CheckState = CheckState.Checked;
							m_labels[i].Appearance.ForeColor = m_colors[1];
							break;
						// Any CHECKED value other than "0" or "1" counts as the third state.
						default:
							m_checks[i].CheckState = CheckState.Indeterminate;
							m_labels[i].Appearance.ForeColor = m_colors[2];
							break;
					}
				    m_combos[i].Value = level;
                    m_defaultFirstTab.Add(i, new[] { _checked, level });
				}
			}
            // Handlers fired during the loop may have enabled Save while the baseline was only
            // partly filled, so it is turned off again once the baseline matches the controls.
            utmBudgetAccount.Tools["btnSave"].SharedProps.Enabled = false;
		}

		private bool ConfirmLongOperation()
		{
            return ChooseBox.Show("Процесс закрытия/открытия дней может занять много времени, в течении которого может быть заблокирован Центр Контролей. Вы действительно хотите продолжить?", "Внимание",
                        ChooseBoxButtons.YesNo, ChooseIcons.Warning) == ChooseBoxDialogResult.Yes;
		}

	    private bool ValidateDate()
	    {
            return true;
	    }

		/// <summary>
		/// Checks every day and gives each one the same level; each Checked change runs
		/// CheckOnCheckedChanged, which enables the combo and refreshes Save.
		/// </summary>
		public void SetCloseLevels(string level)
		{
			for (int i = 0; i < m_checks.Count; i++)
			{
				m_checks[i].Checked = true;
				m_combos[i].Value = level;
			}
		}

		/// <summary>
		/// Отображение протокола успешного осуществления выгрузки
		/// </summary>
		/// <param name="htmlResult">Результат в формате HTML документа</param>
		public void ShowProtocol(HtmlResult htmlResult)
		{
			// Shown modally with this form as owner, and disposed when it closes.
			using (HtmlForm form = new HtmlForm("Протокол", htmlResult.HtmlCode))
				form.ShowDialog(this);
		}

		#endregion

		#region NestedForm members

		/// <summary>
		/// When settings are saved in the profile, every mark is cleared first, so only the stored
		/// ACCOUNT values end up marked. Without saved settings the marks set by
		/// InitAccountsDateGrid remain.
		/// </summary>
		protected override void LoadProfile()
		{
			base.LoadProfile();
            LockedDaySettings settings = new Profile<LockedDaySettings>().Get(PROFILE_KEY);
            if (settings != null)
            {
                CheckAccountsDateGrid(false);
                GridUtils.SetCheckedRows(accountsDateGrid.MonoGrid, "CHECKED", 
                                    "ACCOUNT", settings.CheckedLinks.ToArray());
            }
            accountsGrid.LoadProfile();
            accountsDateGrid.LoadProfile();
		}

		protected override void SaveProfile()
		{
			base.SaveProfile();
            new Profile<LockedDaySettings>().Add(PROFILE_KEY, GetLockedDaySettings());
            accountsGrid.SaveProfile();
            accountsDateGrid.SaveProfile();
        }

        /// <summary>
        /// Collects the ACCOUNT value of every row whose CHECKED cell converts to 1, in grid order.
        /// </summary>
        private LockedDaySettings GetLockedDaySettings()
        {
            List<string> links = new List<string>();
            for (int i = 0; i < this.accountsDateGrid.MonoGrid.Rows.Count; i++)
            {
                if (Convert.ToInt32(this.accountsDateGrid.MonoGrid.Rows[i].Cells["CHECKED"].Value) == 1)
                {
                    links.Add(this.accountsDateGrid.MonoGrid.Rows[i].Cells["ACCOUNT"].Value.ToString());
                }
            }
            LockedDaySettings settings = new LockedDaySettings();
            settings.CheckedLinks = links;

            return settings;
        }

		#endregion

		/// <summary>
		/// Asks for confirmation, then raises SaveChanges with the rows that differ from the
		/// baseline, the account and the month. It does not check for an empty diff itself; Save is
		/// only enabled while HasChangesFirstTab is true.
		/// </summary>
		private void OnSaveFirst()
		{
			if (!ConfirmLongOperation()) return;

			if (SaveChanges != null)
			   SaveChanges(this, new LockedDaySaveChangesEventArgs(GetChangesFirstTab())
			   {
			   	Account = m_account,
			   	Month = CurrentMonth(),
			   });
		}

		private void OnSaveSecond(bool close, int level)
		{
            object[][] changes = GetChangesSecondTab();
            // With nothing marked it returns before asking, so no dialog appears and no event is
            // raised.
            if(changes.Length == 0)
            {
                return;
            }
		    if (!ConfirmLongOperation()) return;
			
            // The mode is "close" or "open", and Level is 0 for opening.
            if (SaveChanges != null)
			   SaveChanges(this, new LockedDaySaveChangesEventArgs(changes)
			    {
			        SavePeriod = true,
			        Mode = close ? "close" : "open",
			        Level = level
			    });   
		}

		private void OnAccountChanged()
		{
			// Ignores calls made before the first paint.
			if (!m_initialized) return;

		    if (AccountChanged != null)
                AccountChanged(this, new LockedDayAccountChangedEventArgs(m_account)
			                     {
			                     	Month = CurrentMonth()
			                     });
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
		}

		#region events = FORM CONTROLS HANDLES

		#region FIRST TAB

		private void AccountsGridPaint(object sender, PaintEventArgs e)
		{
			// Only the first paint does anything; later paints return at once.
			if (!m_initialized)
			{
				m_initialized = true;
				accountsGrid.MonoGrid.AfterRowActivate += AccountsGridAfterRowActivate;
			}
		}
		
        /// <summary>
        /// Changes no days here; it only raises DictionaryCall with the Outcome.Levels table.
        /// </summary>
        private void CloseMonth()
		{           
			if (this.DictionaryCall != null)
			   this.DictionaryCall(this, new LockedDayDictionaryCallEventArgs(Outcome.Levels));
		}

		/// <summary>
		/// Unchecks every day; each change disables its combo, resets it to the first level and
		/// refreshes Save.
		/// </summary>
		private void OpenMonth()
		{
			for (int i = 0; i < m_checks.Count; i++)
			{
				m_checks[i].Checked = false;
			}
		}

		#endregion

		#region FIRST TAB

		/// <summary>
		/// Enables the day's combo while its check is checked. Turning the check off puts the combo
		/// back on its first level, then Save is set from the new diff.
		/// </summary>
		private void CheckOnCheckedChanged(object sender,
										   EventArgs args)
		{
			MonoCheckEditor check = (MonoCheckEditor)sender;
			MonoComboEditor combo = (MonoComboEditor) check.Tag;
            combo.Enabled = check.Checked;
			if (!combo.Enabled)
			{
				combo.SelectedIndex = 0;
			}
            utmBudgetAccount.Tools["btnSave"].SharedProps.Enabled = HasChangesFirstTab;
		}

		#region HotKeys

		/// <summary>
		/// Every key press on a day combo is suppressed, so the keyboard does not change the level.
		/// </summary>
		private void ComboEditorKeyDown(object sender, MonoKeyEventArgs e)
		{
			e.SuppressKeyPress = true;
		}

		#endregion

		private void ComboOnSelectionChanged(object sender,
											 EventArgs args)
		{
			MonoComboEditor combo = (MonoComboEditor)sender;
			// Only combos held in m_combos affect Save; any other sender is ignored.
			int index = m_combos.IndexOf(combo);
			if (index < 0)
			{
				return;
			}
            utmBudgetAccount.Tools["btnSave"].SharedProps.Enabled = HasChangesFirstTab;
		}

		/// <summary>
		/// True when the outcome allows opening or closing and at least one day differs from the
		/// baseline. Each call rebuilds the full diff of all 31 days.
		/// </summary>
		private bool HasChangesFirstTab
		{
			get
			{
				return ((Outcome.AllowOpen || Outcome.AllowClose) && GetChangesFirstTab().Length > 0);
			}
		}

		private void AccountsGridBeforeRowDeactivate(object sender,
		                                             CancelEventArgs e)
		{
			if (!HasChangesFirstTab)
			{
				return;
			}
			if (!ConfirmSave())
			{
				return;
			}
			e.Cancel = true;
			OnSaveFirst();
		}

		private void AccountsGridAfterRowActivate(object sender, EventArgs e)
		{
            // Takes the ID from ACCOUNT and the display text from CACCOUNT; both are later sent
            // with SaveChanges.
            m_account = accountsGrid.MonoGrid.ActiveRow.Cells["ACCOUNT"].Text;
			m_accountText = accountsGrid.MonoGrid.ActiveRow.Cells["CACCOUNT"].Text;
			OnAccountChanged();
		}

		private void CloseAccount()
		{
            if (!ValidateDate()) return;
			// Parses the display text of the level combo, which InitData fills with the texts "1"
			// to "100".
			OnSaveSecond(true, int.Parse(levelsComboEditor.SelectedItem.DisplayText));
		}

		private void OpenAccount()
		{
            if (!ValidateDate()) return;
			OnSaveSecond(false, 0);
		}

		#endregion

		private void TabControlActiveTabChanged(object sender,
												ActiveTabChangedEventArgs e)
		{
			// The first tab activation has no previous tab and is ignored.
			if (e.PreviousActiveTab == null)
			{
				return;
			}
			// First tab
			if (e.Tab.Index == 0)
			{
                // Coming back to the first tab reattaches row tracking and raises AccountChanged
                // again for the remembered account. Leaving for the second tab detaches it, so the
                // first grid's row changes are not tracked there.
                accountsGrid.MonoGrid.AfterRowActivate += AccountsGridAfterRowActivate;
				OnAccountChanged();
			}
			if (e.Tab.Index == 1)
			{
                accountsGrid.MonoGrid.AfterRowActivate -= AccountsGridAfterRowActivate;
			}
		}

        private void AccountsDateToolClick(object sender, ToolClickEventArgs e)
        {
            // The date grid becomes the active control before ToolClick is raised, so CheckGrid
            // then works on that grid.
            ControlUtils.FocusNextControl(accountsDateGrid);
            ActiveControl = accountsDateGrid;
            // Tools without an INavigationItem node in their Tag are ignored.
            INode<INavigationItem> node = ((ToolbarsManager) sender).Tools[e.Tool.Key].Tag as INode<INavigationItem>;
            if (node == null)return;

            if(this.ToolClick != null)
            {
                this.ToolClick(this, new ToolbarEventArgs(node.Data.PluginName, node.Data));
            }
        }

        /// <summary>
        /// Static and shared by all instances: built on the first click and mapping each tool key
        /// to a switch case.
        /// </summary>
        private static Dictionary<string, int> toolsDictionary;
        
        /// <summary>
        /// Shared ToolClick handler of all three toolbar managers; keys not in the dictionary are
        /// ignored.
        /// </summary>
        private void ultraToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            string key = e.Tool.Key;
            if (key != null)
            {
                if (toolsDictionary == null)
                {
                    toolsDictionary = new Dictionary<string, int>(7);
                    toolsDictionary.Add("btnSettings", 0);
                    toolsDictionary.Add("btnExit", 1);
                    toolsDictionary.Add("btnSave", 2);
                    toolsDictionary.Add("btnOpenMonth", 3);
                    toolsDictionary.Add("btnCloseMonth", 4);
                    toolsDictionary.Add("btnOpen", 5);
                    toolsDictionary.Add("btnClose", 6);

                }
                int value;
                if(toolsDictionary.TryGetValue(key, out value))
                {
                    switch (value)
                    {
                        case 0:
                            {
                                if (this.ToolClick != null)
                                {
                                    // Settings are requested as a plugin name with no item data.
                                    this.ToolClick(this, new ToolbarEventArgs("Budget.Settings.List", null));
                                }
                                return;
                            }
                        case 1:
                            {
                                Close();
                                return;
                            }
                        case 2:
                            {
                                OnSaveFirst();
                                return;
                            }
                        case 3:
                            {
                                OpenMonth();
                                return;
                            }
                        case 4:
                            {
                                CloseMonth();
                                return;
                            }
                        case 5:
                            {
                                OpenAccount();
                                return;
                            }
                        case 6:
                            {
                                CloseAccount();
                                return;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing unless the active control is a KSGrid2.
        /// </summary>
        public void CheckGrid(CheckingMode mode)
        {
            KSGrid2 grid = ActiveControl as KSGrid2;
            if (grid == null) return;
            GridUtils.CheckGrid(grid.MonoGrid, mode);
        }
        
        #endregion

		#region Designer

		/// <summary>
		/// The components container owns the three ToolbarsManagers created with it, so they are
		/// disposed with it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds two tabs: the first holds accountsGrid with utmBudgetAccount, and the second
		/// holds the level combo, the period calendars and accountsDateGrid with
		/// utmBudgetAccountAll. utmLockedDay is docked on the form itself. The second tab page is
		/// placed at -10000, -10000 until the tab control shows it.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			Toolbar accountToolbar = new Toolbar("UltraToolbar");
			ButtonTool accountToolbarSave = new ButtonTool("btnSave");
			ButtonTool accountToolbarOpenMonth = new ButtonTool("btnOpenMonth");
			ButtonTool accountToolbarCloseMonth = new ButtonTool("btnCloseMonth");
			ButtonTool openMonthTool = new ButtonTool("btnOpenMonth");
			ButtonTool closeMonthTool = new ButtonTool("btnCloseMonth");
			ButtonTool saveTool = new ButtonTool("btnSave");
			Toolbar accountAllToolbar = new Toolbar("UltraToolbar");
			ButtonTool accountAllToolbarOpen = new ButtonTool("btnOpen");
			ButtonTool accountAllToolbarClose = new ButtonTool("btnClose");
			ButtonTool openTool = new ButtonTool("btnOpen");
			ButtonTool closeTool = new ButtonTool("btnClose");
			MonoTab accountTab = new MonoTab();
			MonoTab accountAllTab = new MonoTab();
			Toolbar lockedDayToolbar = new Toolbar("UltraToolbar");
			ButtonTool lockedDayToolbarSettings = new ButtonTool("btnSettings");
			ButtonTool lockedDayToolbarExit = new ButtonTool("btnExit");
			ButtonTool settingsTool = new ButtonTool("btnSettings");
			ButtonTool exitTool = new ButtonTool("btnExit");
			ultraTabPageControl1 = new MonoTabPageControl();
			ultraTabPageControl1_Fill_Panel = new MonoPanel();
			accountsGrid = new KSGrid2();
			ultraTabSharedControlsPage = new MonoTabSharedControlsPage();
			_ultraTabPageControl1_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
			utmBudgetAccount = new ToolbarsManager(components);
			_ultraTabPageControl1_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
			_ultraTabPageControl1_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
			_ultraTabPageControl1_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
			ultraTabPageControl2 = new MonoTabPageControl();
			ultraTabPageControl2_Fill_Panel = new MonoPanel();
			ultraLabel3 = new MonoLabel();
			accountsDateEnd = new KSCalendar2();
			accountsDateBegin = new KSCalendar2();
			ultraLabel2 = new MonoLabel();
			levelsComboEditor = new MonoComboEditor();
			ultraLabel1 = new MonoLabel();
			accountsDateGrid = new KSGrid2();
			_ultraTabPageControl2_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
			utmBudgetAccountAll = new ToolbarsManager(components);
			_ultraTabPageControl2_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
			_ultraTabPageControl2_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
			_ultraTabPageControl2_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
			ksPanel1 = new KSPanel();
			tabControl = new MonoTabControl();
			ultraTabSharedControlsPage1 = new MonoTabSharedControlsPage();
			utmLockedDay = new ToolbarsManager(components);
			_LockedDayView_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
			_LockedDayView_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
			_LockedDayView_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
			_LockedDayView_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
			// 
			// ultraTabPageControl1
			// 
			ultraTabPageControl1.Controls.Add(ultraTabPageControl1_Fill_Panel);
			ultraTabPageControl1.Controls.Add(_ultraTabPageControl1_Toolbars_Dock_Area_Left);
			ultraTabPageControl1.Controls.Add(_ultraTabPageControl1_Toolbars_Dock_Area_Right);
			ultraTabPageControl1.Controls.Add(_ultraTabPageControl1_Toolbars_Dock_Area_Bottom);
			ultraTabPageControl1.Controls.Add(_ultraTabPageControl1_Toolbars_Dock_Area_Top);
			ultraTabPageControl1.Location = new Point(1, 23);
			ultraTabPageControl1.Name = "ultraTabPageControl1";
			ultraTabPageControl1.Size = new System.Drawing.Size(643, 409);
			// 
			// ultraTabPageControl1_Fill_Panel
			// 
			ultraTabPageControl1_Fill_Panel.Controls.Add(accountsGrid);
			ultraTabPageControl1_Fill_Panel.Cursor = MonoCursors.Default;
			ultraTabPageControl1_Fill_Panel.Dock = MonoDockStyle.Fill;
			ultraTabPageControl1_Fill_Panel.Location = new Point(0, 27);
			ultraTabPageControl1_Fill_Panel.Name = "ultraTabPageControl1_Fill_Panel";
			ultraTabPageControl1_Fill_Panel.Size = new System.Drawing.Size(643, 382);
			ultraTabPageControl1_Fill_Panel.TabIndex = 0;
			// 
			// accountsGrid
			// 
			accountsGrid.AddRowPluginName = null;
			accountsGrid.AllowEmpty = false;
			accountsGrid.AltVisible = false;
			accountsGrid.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			accountsGrid.BindingPropertyName = null;
			accountsGrid.DictionaryEnabled = false;
			accountsGrid.EnableAddRow = true;
			accountsGrid.EnabledGroup = false;
			accountsGrid.GridSchema = null;
			accountsGrid.KSControls = null;
			accountsGrid.LabelControl = null;
			accountsGrid.Location = new Point(8, 6);
			accountsGrid.MultiBand = false;
			accountsGrid.Name = "accountsGrid";
			accountsGrid.OutcomeInfo = null;
			accountsGrid.ProfileKey = "LOCKED_DAY_ACCOUNTS";
			accountsGrid.Schema = null;
			accountsGrid.Size = new System.Drawing.Size(629, 131);
			accountsGrid.SyncFilterWithGroup = true;
			accountsGrid.TabIndex = 0;
			// 
			// _ultraTabPageControl1_Toolbars_Dock_Area_Left
			// 
			_ultraTabPageControl1_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
			_ultraTabPageControl1_Toolbars_Dock_Area_Left.ForeColor = SystemColors.ControlText;
			_ultraTabPageControl1_Toolbars_Dock_Area_Left.Location = new Point(0, 27);
			_ultraTabPageControl1_Toolbars_Dock_Area_Left.Name = "_ultraTabPageControl1_Toolbars_Dock_Area_Left";
			_ultraTabPageControl1_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 382);
			_ultraTabPageControl1_Toolbars_Dock_Area_Left.ToolbarsManager = utmBudgetAccount;
			// 
			// utmBudgetAccount
			// 
			accountToolbar.Tools.AddRange(new ToolBase[] { accountToolbarSave, accountToolbarOpenMonth, accountToolbarCloseMonth });
			utmBudgetAccount.Toolbars.Add(accountToolbar);
			openMonthTool.SharedProps.Caption = "Открыть месяц";
			closeMonthTool.SharedProps.Caption = "Закрыть месяц";
			saveTool.SharedProps.Caption = "Сохранить";
			utmBudgetAccount.Tools.AddRange(new ToolBase[] { openMonthTool, closeMonthTool, saveTool });
			utmBudgetAccount.ToolClick += ultraToolbarsManager_ToolClick;
			// 
			// _ultraTabPageControl1_Toolbars_Dock_Area_Right
			// 
			_ultraTabPageControl1_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
			_ultraTabPageControl1_Toolbars_Dock_Area_Right.ForeColor = SystemColors.ControlText;
			_ultraTabPageControl1_Toolbars_Dock_Area_Right.Location = new Point(643, 27);
			_ultraTabPageControl1_Toolbars_Dock_Area_Right.Name = "_ultraTabPageControl1_Toolbars_Dock_Area_Right";
			_ultraTabPageControl1_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 382);
			_ultraTabPageControl1_Toolbars_Dock_Area_Right.ToolbarsManager = utmBudgetAccount;
			// 
			// _ultraTabPageControl1_Toolbars_Dock_Area_Bottom
			// 
			_ultraTabPageControl1_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
			_ultraTabPageControl1_Toolbars_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
			_ultraTabPageControl1_Toolbars_Dock_Area_Bottom.Location = new Point(0, 409);
			_ultraTabPageControl1_Toolbars_Dock_Area_Bottom.Name = "_ultraTabPageControl1_Toolbars_Dock_Area_Bottom";
			_ultraTabPageControl1_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(643, 0);
			_ultraTabPageControl1_Toolbars_Dock_Area_Bottom.ToolbarsManager = utmBudgetAccount;
			// 
			// _ultraTabPageControl1_Toolbars_Dock_Area_Top
			// 
			_ultraTabPageControl1_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
			_ultraTabPageControl1_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
			_ultraTabPageControl1_Toolbars_Dock_Area_Top.Location = new Point(0, 0);
			_ultraTabPageControl1_Toolbars_Dock_Area_Top.Name = "_ultraTabPageControl1_Toolbars_Dock_Area_Top";
			_ultraTabPageControl1_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(643, 27);
			_ultraTabPageControl1_Toolbars_Dock_Area_Top.ToolbarsManager = utmBudgetAccount;
			// 
			// ultraTabPageControl2
			// 
			ultraTabPageControl2.Controls.Add(ultraTabPageControl2_Fill_Panel);
			ultraTabPageControl2.Controls.Add(_ultraTabPageControl2_Toolbars_Dock_Area_Left);
			ultraTabPageControl2.Controls.Add(_ultraTabPageControl2_Toolbars_Dock_Area_Right);
			ultraTabPageControl2.Controls.Add(_ultraTabPageControl2_Toolbars_Dock_Area_Bottom);
			ultraTabPageControl2.Controls.Add(_ultraTabPageControl2_Toolbars_Dock_Area_Top);
			ultraTabPageControl2.Location = new Point(-10000, -10000);
			ultraTabPageControl2.Name = "ultraTabPageControl2";
			ultraTabPageControl2.Size = new System.Drawing.Size(643, 409);
			// 
			// ultraTabPageControl2_Fill_Panel
			// 
			ultraTabPageControl2_Fill_Panel.Controls.Add(ultraLabel3);
			ultraTabPageControl2_Fill_Panel.Controls.Add(accountsDateEnd);
			ultraTabPageControl2_Fill_Panel.Controls.Add(accountsDateBegin);
			ultraTabPageControl2_Fill_Panel.Controls.Add(ultraLabel2);
			ultraTabPageControl2_Fill_Panel.Controls.Add(levelsComboEditor);
			ultraTabPageControl2_Fill_Panel.Controls.Add(ultraLabel1);
			ultraTabPageControl2_Fill_Panel.Controls.Add(accountsDateGrid);
			ultraTabPageControl2_Fill_Panel.Cursor = MonoCursors.Default;
			ultraTabPageControl2_Fill_Panel.Dock = MonoDockStyle.Fill;
			ultraTabPageControl2_Fill_Panel.Location = new Point(0, 27);
			ultraTabPageControl2_Fill_Panel.Name = "ultraTabPageControl2_Fill_Panel";
			ultraTabPageControl2_Fill_Panel.Size = new System.Drawing.Size(643, 382);
			ultraTabPageControl2_Fill_Panel.TabIndex = 0;
			// 
			// ultraLabel3
			// 
			ultraLabel3.BackColor = Color.Transparent;
			ultraLabel3.AutoSize = true;
			ultraLabel3.Location = new Point(371, 10);
			ultraLabel3.Name = "ultraLabel3";
			ultraLabel3.Size = new System.Drawing.Size(8, 14);
			ultraLabel3.TabIndex = 15;
			ultraLabel3.Text = "-";
			// 
			// accountsDateEnd
			// 
			accountsDateEnd.Location = new Point(385, 7);
			accountsDateEnd.Name = "accountsDateEnd";
			accountsDateEnd.Size = new System.Drawing.Size(105, 21);
			accountsDateEnd.TabIndex = 14;
			// 
			// accountsDateBegin
			// 
			accountsDateBegin.Location = new Point(260, 7);
			accountsDateBegin.Name = "accountsDateBegin";
			accountsDateBegin.Size = new System.Drawing.Size(105, 21);
			accountsDateBegin.TabIndex = 13;
			// 
			// ultraLabel2
			// 
			ultraLabel2.BackColor = Color.Transparent;
			ultraLabel2.AutoSize = true;
			ultraLabel2.Location = new Point(202, 10);
			ultraLabel2.Name = "ultraLabel2";
			ultraLabel2.Size = new System.Drawing.Size(47, 14);
			ultraLabel2.TabIndex = 11;
			ultraLabel2.Text = "Период:";
			// 
			// levelsComboEditor
			// 
			levelsComboEditor.Location = new Point(125, 6);
			levelsComboEditor.Name = "levelsComboEditor";
			levelsComboEditor.Size = new System.Drawing.Size(61, 21);
			levelsComboEditor.TabIndex = 10;
			// 
			// ultraLabel1
			// 
			ultraLabel1.BackColor = Color.Transparent;
			ultraLabel1.AutoSize = true;
			ultraLabel1.Location = new Point(7, 10);
			ultraLabel1.Name = "ultraLabel1";
			ultraLabel1.Size = new System.Drawing.Size(104, 14);
			ultraLabel1.TabIndex = 12;
			ultraLabel1.Text = "Уровень закрытия:";
			// 
			// accountsDateGrid
			// 
			accountsDateGrid.AddRowPluginName = null;
			accountsDateGrid.AllowEmpty = false;
			accountsDateGrid.AltVisible = false;
			accountsDateGrid.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			accountsDateGrid.BindingPropertyName = null;
			accountsDateGrid.DictionaryEnabled = false;
			accountsDateGrid.EnableAddRow = true;
			accountsDateGrid.EnabledGroup = false;
			accountsDateGrid.GridSchema = null;
			accountsDateGrid.KSControls = null;
			accountsDateGrid.LabelControl = null;
			accountsDateGrid.Location = new Point(7, 34);
			accountsDateGrid.MultiBand = false;
			accountsDateGrid.Name = "accountsDateGrid";
			accountsDateGrid.OutcomeInfo = null;
			accountsDateGrid.ProfileKey = "LOCKED_DAY_ACCOUNTS_DATE";
			accountsDateGrid.Schema = null;
			accountsDateGrid.Size = new System.Drawing.Size(630, 342);
			accountsDateGrid.SyncFilterWithGroup = true;
			accountsDateGrid.TabIndex = 0;
			// 
			// _ultraTabPageControl2_Toolbars_Dock_Area_Left
			// 
			_ultraTabPageControl2_Toolbars_Dock_Area_Left.BackColor = SystemColors.Control;
			_ultraTabPageControl2_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
			_ultraTabPageControl2_Toolbars_Dock_Area_Left.ForeColor = SystemColors.ControlText;
			_ultraTabPageControl2_Toolbars_Dock_Area_Left.Location = new Point(0, 27);
			_ultraTabPageControl2_Toolbars_Dock_Area_Left.Name = "_ultraTabPageControl2_Toolbars_Dock_Area_Left";
			_ultraTabPageControl2_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 382);
			_ultraTabPageControl2_Toolbars_Dock_Area_Left.ToolbarsManager = utmBudgetAccountAll;
			// 
			// utmBudgetAccountAll
			// 
			accountAllToolbar.Tools.AddRange(new ToolBase[] { accountAllToolbarOpen, accountAllToolbarClose });
			utmBudgetAccountAll.Toolbars.Add(accountAllToolbar);
			openTool.SharedProps.Caption = "Открыть";
			closeTool.SharedProps.Caption = "Закрыть";
			utmBudgetAccountAll.Tools.AddRange(new ToolBase[] { openTool, closeTool });
			utmBudgetAccountAll.ToolClick += ultraToolbarsManager_ToolClick;
			// 
			// _ultraTabPageControl2_Toolbars_Dock_Area_Right
			// 
			_ultraTabPageControl2_Toolbars_Dock_Area_Right.BackColor = SystemColors.Control;
			_ultraTabPageControl2_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
			_ultraTabPageControl2_Toolbars_Dock_Area_Right.ForeColor = SystemColors.ControlText;
			_ultraTabPageControl2_Toolbars_Dock_Area_Right.Location = new Point(643, 27);
			_ultraTabPageControl2_Toolbars_Dock_Area_Right.Name = "_ultraTabPageControl2_Toolbars_Dock_Area_Right";
			_ultraTabPageControl2_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 382);
			_ultraTabPageControl2_Toolbars_Dock_Area_Right.ToolbarsManager = utmBudgetAccountAll;
			// 
			// _ultraTabPageControl2_Toolbars_Dock_Area_Bottom
			// 
			_ultraTabPageControl2_Toolbars_Dock_Area_Bottom.BackColor = SystemColors.Control;
			_ultraTabPageControl2_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
			_ultraTabPageControl2_Toolbars_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
			_ultraTabPageControl2_Toolbars_Dock_Area_Bottom.Location = new Point(0, 409);
			_ultraTabPageControl2_Toolbars_Dock_Area_Bottom.Name = "_ultraTabPageControl2_Toolbars_Dock_Area_Bottom";
			_ultraTabPageControl2_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(643, 0);
			_ultraTabPageControl2_Toolbars_Dock_Area_Bottom.ToolbarsManager = utmBudgetAccountAll;
			// 
			// _ultraTabPageControl2_Toolbars_Dock_Area_Top
			// 
			_ultraTabPageControl2_Toolbars_Dock_Area_Top.BackColor = SystemColors.Control;
			_ultraTabPageControl2_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
			_ultraTabPageControl2_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
			_ultraTabPageControl2_Toolbars_Dock_Area_Top.Location = new Point(0, 0);
			_ultraTabPageControl2_Toolbars_Dock_Area_Top.Name = "_ultraTabPageControl2_Toolbars_Dock_Area_Top";
			_ultraTabPageControl2_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(643, 27);
			_ultraTabPageControl2_Toolbars_Dock_Area_Top.ToolbarsManager = utmBudgetAccountAll;
			// 
			// ksPanel1
			// 
			ksPanel1.AutoScroll = false;
			ksPanel1.BackColor = SystemColors.Control;
			ksPanel1.Controls.Add(tabControl);
			ksPanel1.Dock = MonoDockStyle.Fill;
			ksPanel1.Location = new Point(0, 27);
			ksPanel1.Name = "ksPanel1";
			ksPanel1.Size = new System.Drawing.Size(653, 441);
			ksPanel1.TabIndex = 1;
			// 
			// tabControl
			// 
			tabControl.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			tabControl.Controls.Add(ultraTabPageControl1);
			tabControl.Controls.Add(ultraTabPageControl2);
			tabControl.Location = new Point(3, 3);
			tabControl.Name = "tabControl";
			tabControl.SharedControlsPage = ultraTabSharedControlsPage1;
			tabControl.Size = new System.Drawing.Size(647, 435);
			tabControl.TabIndex = 0;
			tabControl.ActiveTabChanged += TabControlActiveTabChanged;
			accountTab.TabPage = ultraTabPageControl1;
			accountTab.Text = "Счет бюджета";
			accountAllTab.TabPage = ultraTabPageControl2;
			accountAllTab.Text = "Все счета бюджета";
			tabControl.Tabs.AddRange(new MonoTab[] { accountTab, accountAllTab });
			// 
			// utmLockedDay
			// 
			lockedDayToolbar.Tools.AddRange(new ToolBase[] { lockedDayToolbarSettings, lockedDayToolbarExit });
			utmLockedDay.Toolbars.Add(lockedDayToolbar);
			settingsTool.SharedProps.Caption = "Настройки";
			exitTool.SharedProps.Caption = "Выход";
			utmLockedDay.Tools.AddRange(new ToolBase[] { settingsTool, exitTool });
			utmLockedDay.ToolClick += ultraToolbarsManager_ToolClick;
			// 
			// _LockedDayView_Toolbars_Dock_Area_Left
			// 
			_LockedDayView_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
			_LockedDayView_Toolbars_Dock_Area_Left.ForeColor = SystemColors.ControlText;
			_LockedDayView_Toolbars_Dock_Area_Left.Location = new Point(0, 27);
			_LockedDayView_Toolbars_Dock_Area_Left.Name = "_LockedDayView_Toolbars_Dock_Area_Left";
			_LockedDayView_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 441);
			_LockedDayView_Toolbars_Dock_Area_Left.ToolbarsManager = utmLockedDay;
			// 
			// _LockedDayView_Toolbars_Dock_Area_Right
			// 
			_LockedDayView_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
			_LockedDayView_Toolbars_Dock_Area_Right.ForeColor = SystemColors.ControlText;
			_LockedDayView_Toolbars_Dock_Area_Right.Location = new Point(653, 27);
			_LockedDayView_Toolbars_Dock_Area_Right.Name = "_LockedDayView_Toolbars_Dock_Area_Right";
			_LockedDayView_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 441);
			_LockedDayView_Toolbars_Dock_Area_Right.ToolbarsManager = utmLockedDay;
			// 
			// _LockedDayView_Toolbars_Dock_Area_Top
			// 
			_LockedDayView_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
			_LockedDayView_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
			_LockedDayView_Toolbars_Dock_Area_Top.Location = new Point(0, 0);
			_LockedDayView_Toolbars_Dock_Area_Top.Name = "_LockedDayView_Toolbars_Dock_Area_Top";
			_LockedDayView_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(653, 27);
			_LockedDayView_Toolbars_Dock_Area_Top.ToolbarsManager = utmLockedDay;
			// 
			// _LockedDayView_Toolbars_Dock_Area_Bottom
			// 
			_LockedDayView_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
			_LockedDayView_Toolbars_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
			_LockedDayView_Toolbars_Dock_Area_Bottom.Location = new Point(0, 468);
			_LockedDayView_Toolbars_Dock_Area_Bottom.Name = "_LockedDayView_Toolbars_Dock_Area_Bottom";
			_LockedDayView_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(653, 0);
			_LockedDayView_Toolbars_Dock_Area_Bottom.ToolbarsManager = utmLockedDay;
			// 
			// LockedDayView
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Size = new System.Drawing.Size(653, 468);
			Controls.Add(ksPanel1);
			Controls.Add(_LockedDayView_Toolbars_Dock_Area_Left);
			Controls.Add(_LockedDayView_Toolbars_Dock_Area_Right);
			Controls.Add(_LockedDayView_Toolbars_Dock_Area_Bottom);
			Controls.Add(_LockedDayView_Toolbars_Dock_Area_Top);
			Name = "LockedDayView";
			Text = "LockedDayView";
		}

		#endregion
    }
}
