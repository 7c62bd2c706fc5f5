/*
 * Shows a per-user day-lock screen for one budget month: an accounts grid, a calendar of day
 * buttons colored by lock state, and two user grids that split users into those the selected day
 * is opened for and the rest. Draw builds the controls and binds three DataViews over the same
 * Outcome.DbUSers table. The public SetLockedDaysForUser reads CurrentLockedDays and
 * CurrentOpenedUsers to recolor the days and refilter both user grids. User actions leave as
 * events carrying the current account and date: DayChanged, AccountChanged, SaveChanges and
 * ToolClick. AccountChanged stays silent until the accounts grid has painted once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Allabex.Budget.DomainObjects;
using Allabex.Budget.Views;
using Allabex.Budget.Views.Events;
using Allabex.Budget.Views.ViewStates;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkStatusBar;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.KSControls;
using System.Drawing;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoControls.MonoWinTabControl;

namespace Allabex.Budget.MonoViews.UI
{
    /// <summary>
    /// Any Outcome access casts OutcomeInfo.Outcome, so the view needs a LockedDayOutcome assigned
    /// before Draw, OnLoad or any handler runs.
    /// </summary>
    public class LockedDayForUserView : NestedFormView, ILockedDayForUserView
    {
        #region Constants

        /// <summary>
        /// Размер чекбоксов
        /// </summary>
        private const int CHECKS_INTERVAL_X = 40;

        /// <summary>
        /// Размер чекбоксов
        /// </summary>
        private const int CHECKS_INTERVAL_Y = 30;

        #endregion

        #region Fields

        /// <summary>
        /// Day buttons in day order, so index i holds day i + 1; SelectButton turns a button back
        /// into a day through this order.
        /// </summary>
        private readonly List<MonoButton> m_buttons = new List<MonoButton>(31);
        private readonly List<MonoLabel> m_colorBox = new List<MonoLabel>();
        private readonly List<MonoLabel> m_colorLabels = new List<MonoLabel>();
        /// <summary>
        /// Colors indexed by a day's CHECKED value through ResolveColor: 0 gets the first, 1 the
        /// second, anything above 1 the third. The legend pairs each color with the caption at the
        /// same index.
        /// </summary>
        private readonly Color[] m_colors = { Color.FromArgb(0, 128, 128), Color.Red, Color.Blue };
        private MonoButton m_lastButton;

        private DataView m_lockedUsersView;
        private DataView m_openedUsersView;
        private DataView m_checkResetView;

        /// <summary>
        /// Day whose lock state the user grids show; OnLoad sets it to day 1 before any event can
        /// be raised.
        /// </summary>
        private DateTime m_currentDate;
        /// <summary>
        /// ACCOUNT cell text of the active accounts-grid row; it stays null until that grid first
        /// activates a row.
        /// </summary>
        private string m_account;

        /// <summary>
        /// Set on the first paint of the accounts grid; until then OnAccountChanged raises nothing.
        /// </summary>
        private bool m_initialized;

        private IContainer components = null;
        private MonoStatusBar ultraStatusBar;
        private KSPanel ksPanel1;
        private KSGrid2 lockedUsersGrid;
        private KSGrid2 openedUsersGrid;
        private KSGrid2 accountsGrid;
        private ToolbarsManager ultraToolbarsManager;
        private ToolbarsDockArea _LockedDayForUserView_Toolbars_Dock_Area_Left;
        private ToolbarsDockArea _LockedDayForUserView_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _LockedDayForUserView_Toolbars_Dock_Area_Bottom;
        private ToolbarsDockArea _LockedDayForUserView_Toolbars_Dock_Area_Top;

        #endregion

        #region Events

        public event ViewEventHandler<ILockedDayForUserView, LockedDayAccountChangedEventArgs> AccountChanged;

        public event ViewEventHandler<ILockedDayForUserView, LockedDayForUserDayChangedEventArgs> DayChanged;

        public event ViewEventHandler<ILockedDayForUserView, LockedDayForUserSaveChangesEventArgs> SaveChanges;

        public event ViewEventHandler<ILockedDayForUserView, ToolbarEventArgs> ToolClick;

        #endregion

        #region Properties

        /// <summary>
        /// Direct cast, so an outcome of another type throws InvalidCastException on first use.
        /// </summary>
        private LockedDayOutcome Outcome
        {
            get { return (LockedDayOutcome) OutcomeInfo.Outcome; }
        }

        #endregion

        #region .ctor

        public LockedDayForUserView()
        {
            // Scaling and the platform font are applied only after InitializeComponent has created
            // the child controls they walk.
            AutoScaleMode = AutoScaleMode.None;

            InitializeComponent();

            FormUtils.ScaleForm(this);
            FormUtils.SetPlatformSpecificFont(this);

            Icon = ResourceProvider.LoadIconFromImage("accounts");
        }

        /// <summary>
        /// Формирование контролов формы
        /// </summary>
        private void InitControls()
        {
            // Monday-first weekday captions; the position in this array is the calendar column.
            string[] titleNames = new[] {"Пн", "Вт", "Ср", "Чт", "Пт", "Сб", "Вс"};

            MonoPanel titlesPanel = new MonoPanel
            {
                Location = new Point(10, 7),
                Size = new Size(268, 18)
            };

            for (int i = 0; i < titleNames.Length; i++)
            {
                // Only indexes 5 and 6, Saturday and Sunday, get bold text. Each caption sits at i
                // * 40 + 5, so Sunday is at 245.
                MonoLabel title = new MonoLabel
                {
                    AutoSize = true,
                    Text = titleNames[i],
                    Appearance = { FontData = { Bold = i <= 4 ? MonoDefaultableBoolean.False : MonoDefaultableBoolean.True}, BackColor = Color.Transparent },
                    Top = 2,
                    Left = (i * CHECKS_INTERVAL_X) + 5
                };

                titlesPanel.Controls.Add(title);
            }

            for (int i = 0; i < 31; i++)
            {
                MonoButton button = new MonoButton
                {
                    Width = CHECKS_INTERVAL_Y,
                    Height = 24,
                    Text = (i + 1).ToString(),
                    Font = SystemFonts.DefaultFont
                };

                // Pads days 1 to 9 to two digits, e.g. "01", so every button caption has the same
                // width.
                if (button.Text.Length == 1)
                {
                    button.Text = string.Format("0{0}", button.Text);
                }

                button.Click += OnButtonClick;
                m_buttons.Add(button);
            }

            // Legend captions, ordered to match m_colors.
            string[] text = new[] { "Открыт для всех", "Закрыт для всех", "Открыт для\r\n пользователей" };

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
                    Text = text[i], 
                    Appearance = { BackColor = Color.Transparent }
                };

                m_colorBox.Add(box);
                m_colorLabels.Add(label);
            }

            // Lays the buttons out for the outcome's month; the tab handler repeats this for the
            // selected month.
            InitButtonsPositions(GetMonthFirstDayOfWeek(Outcome.Year, CurrentMonth()));
        }

        /// <summary>
        /// Подгонка чекбоксов под положение дней в календаре
        /// </summary>
        /// <param name="delta">Смещение на n позиций</param>
        private void InitButtonsPositions(int delta)
        {
            for (int i = 0; i < 31; i++)
            {
                // Shifts the day index by the weekday of day 1. For a month starting on Wednesday,
                // delta is 2: day 1 gives num 2, so column 2, row 0, Left 90, Top 33. Day 6 gives
                // num 7, so column 0, row 1, Left 10, Top 63.
                int num = i + delta;

                int mod = num % 7;
                int div = num / 7;

                m_buttons[i].Left = (mod * CHECKS_INTERVAL_X) + 10;
                m_buttons[i].Top = (div * CHECKS_INTERVAL_Y) + 33;
            }

            // The legend column sits at x 290, right of the calendar, with one row per color
            // starting at 40.
            for (int i = 0; i < m_colorBox.Count; i++)
            {
                m_colorBox[i].Left = 290;
                m_colorBox[i].Top = ((i + 1) * CHECKS_INTERVAL_Y) + 10;

                m_colorLabels[i].Left = m_colorBox[i].Left + m_colorBox[i].Width + 6;
                m_colorLabels[i].Top = m_colorBox[i].Top;
            }
        }

        private int CurrentMonth()
        {
            // Month comes from the outcome, not the selected tab, so SelectButton always builds
            // dates in this month.
            return Outcome.Month;
        }

        #endregion

        #region Public

        public override void Draw(IViewState viewState)
        {
            // Caption shows the outcome year; tab changes never update it.
            Text = string.Format("Открытие/закрытие периода (на пользователя) [год закрытия - {0}]", Outcome.Year);

            ultraToolbarsManager.Tools["btnExit"].Image = ResourceProvider.LoadImage("exit");

            // Controls are built here, not in the constructor, because their layout needs Outcome,
            // which is only available at draw time.
            InitControls();

            // All three views share Outcome.DbUSers, so a CHECKED mark set in either grid is also
            // seen by m_checkResetView.
            m_lockedUsersView = new DataView(Outcome.DbUSers);
            lockedUsersGrid.DataBind(m_lockedUsersView);

            // The opened grid starts empty through the always-false filter until SetOpenedUsers
            // supplies user ids. The locked grid starts unfiltered, showing every user.
            m_openedUsersView = new DataView(Outcome.DbUSers) {RowFilter = "1=0"};
            openedUsersGrid.DataBind(m_openedUsersView);

            // Tracks only rows currently marked in either grid, so ClearGridChecks can reset them
            // without scanning the whole table.
            m_checkResetView = new DataView(Outcome.DbUSers) {RowFilter = "CHECKED > 0"};

            accountsGrid.DataBind(Outcome.LockedDayAccounts);

            // Grids are bound before their Init methods run, because those methods look columns up
            // by name.
            InitAccountsGrid();

            InitLockedUsersGrid();

            InitOpenedUsersGrid();

            base.Draw(viewState);
        }

        private void InitLockedUsersGrid()
        {
            InitUsersGrid(lockedUsersGrid);
            lockedUsersGrid.ToolbarsManager.ToolClick += LockedUsersToolClick;
            Allabex.Core.MonoViews.UIBuilders.MonoToolbarsBuilder.AddToolbar(lockedUsersGrid.ToolbarsManager, BuildToolbarOutcome(true).Tree, "LOCKED_USERS");

            // Initial enablement depends only on the outcome's permission; SetLockButtonsState
            // later also requires the current day to be locked.
            lockedUsersGrid.ToolbarsManager.Tools["LOCKED_USERS_BTNOPEN"].SharedProps.Enabled =
                Outcome.AllowOpen;
        }

        private void InitOpenedUsersGrid()
        {
            InitUsersGrid(openedUsersGrid);
            openedUsersGrid.ToolbarsManager.ToolClick += OpenedUsersToolClick;
            Allabex.Core.MonoViews.UIBuilders.MonoToolbarsBuilder.AddToolbar(openedUsersGrid.ToolbarsManager, BuildToolbarOutcome(false).Tree, "OPENED_USERS");

            openedUsersGrid.ToolbarsManager.Tools["OPENED_USERS_BTNLOCK"].SharedProps.Enabled =
                Outcome.AllowClose;
        }

        /// <summary>
        /// Builds the per-grid toolbar tree: an open button for the locked grid or a lock button
        /// for the opened grid, then a separator and the mark buttons.
        /// </summary>
        private ToolbarOutcome BuildToolbarOutcome(bool locked)
        {
            ToolbarOutcome result = new ToolbarOutcome
                {
                    Tree = NodeTree<INavigationItem>.Provider.NewTree()
                };

            // PluginName LOCKED_DAY_FOR_USER is what UsersToolClick checks to route a click to
            // MoveUsers instead of raising ToolClick.
            ToolbarNode closeNode = new ToolbarNode
                {
                    Code = !locked ? "btnLock" : "btnOpen",
                    ParentCode = string.Empty,
                    Name = !locked ? "Закрыть на пользователя" : "Открыть на пользователя",
                    PluginNameWeb = string.Empty,
                    PluginName = "LOCKED_DAY_FOR_USER",
                    Image = !locked ? "up" : "down",
                    Mask = AccessMask.Empty,
                    NodeStyle = UINodeStyle.Button
                };

            result.Tree.AddChild(closeNode);

            ToolbarNode node = new ToolbarNode
                    {
                        Code = "SL1",
                        ParentCode = String.Empty,
                        Mask = AccessMask.Empty,
                        NodeStyle = UINodeStyle.Separator
                    };

            result.Tree.AddChild(node);

            ToolbarExtender.AddMarkButtons(result.Tree);

            return result;
        }

        private void InitAccountsGrid()
        {
            // Every column starts hidden and read-only, then only the three account columns are
            // shown.
            GridUtils.ConfigureLite(accountsGrid.MonoGrid);

            foreach (MonoGridColumn column in accountsGrid.MonoGrid.Columns)
            {
                column.CellActivation = MonoActivation.ActivateOnly;
                column.Hidden = true;
            }

            accountsGrid.MonoGrid.Columns["CACCOUNT"].Hidden = false;
            accountsGrid.MonoGrid.Columns["CACCOUNT"].Header.Caption = "Счет бюджета";
            accountsGrid.MonoGrid.Columns["ACC_SORT"].Hidden = false;
            accountsGrid.MonoGrid.Columns["ACC_SORT"].Header.Caption = "Вид счета";
            accountsGrid.MonoGrid.Columns["ACC_TYPE"].Hidden = false;
            accountsGrid.MonoGrid.Columns["ACC_TYPE"].Header.Caption = "Тип счета";

            // The Paint hook defers row-activation wiring until the grid has painted once; see
            // AccountsGridPaint.
            accountsGrid.MonoGrid.Paint += new PaintEventHandler(AccountsGridPaint);
        }

        private void InitUsersGrid(KSGrid2 grid)
        {
            GridUtils.ConfigureLite(grid.MonoGrid);

            foreach (MonoGridColumn column in grid.MonoGrid.Columns)
            {
                column.CellActivation = MonoActivation.ActivateOnly;
                column.Hidden = true;
            }

            // CHECKED is the only editable column; its value marks a user for MoveUsers, which
            // acts only on "1".
            grid.MonoGrid.Columns["CHECKED"].Hidden = false;
            grid.MonoGrid.Columns["CHECKED"].Style = MonoGridColumnStyle.ImageAlwaysMiddle;
            grid.MonoGrid.Columns["CHECKED"].Width = CHECKS_INTERVAL_Y;
            grid.MonoGrid.Columns["CHECKED"].Header.Caption = "M";
            grid.MonoGrid.Columns["CHECKED"].CellActivation = MonoActivation.AllowEdit;

            grid.MonoGrid.Columns["NAME"].Hidden = false;
            grid.MonoGrid.Columns["NAME"].Header.Caption = "Логин";
            grid.MonoGrid.Columns["NOTE_ID"].Hidden = false;
            grid.MonoGrid.Columns["NOTE_ID"].Header.Caption = "Примечание";

            grid.ShowToolbar();
        }

        /// <summary>
        /// Converts .NET's Sunday-first DayOfWeek into a Monday-first column index from 0 to 6. The
        /// default branch only runs for values outside the seven named days.
        /// </summary>
        private int GetMonthFirstDayOfWeek(int year, int month)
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

        private void ClearGridChecks()
        {
            // Writes "0" into each row currently marked, in either user grid.
            foreach (DataRowView rowView in m_checkResetView)
            {
                rowView.Row["CHECKED"] = "0";
            }
        }

        /// <summary>
        /// Обновляет отображение закрытости дней на пользователя.
        /// </summary>
        public void SetLockedDaysForUser()
        {
            SetDayColors();
            SetOpenedUsers();
        }

        /// <summary>
        /// Устанавливает состояния кнопок "Открыть/Закрыть". Доступ зависит от того, может ли пользователь выполнить действия.
        /// </summary>
        private void SetLockButtonsState()
        {
            if (Outcome.CurrentLockedDays != null)
            {
                // The selected day is looked up by day number alone; CurrentLockedDays is taken to
                // hold rows for one month.
                DataRow[] daysRows = Outcome.CurrentLockedDays.Select(string.Format("NUM_DAY={0}", m_currentDate.Day));

                bool lockState = false;

                if (daysRows.Length > 0)
                {
                    // A missing day row counts as unlocked. Otherwise any CHECKED value above zero
                    // counts as locked, which disables both move buttons for open days.
                    lockState = int.Parse(daysRows[0]["CHECKED"].ToString()) > 0;
                }

                lockedUsersGrid.ToolbarsManager.Tools["LOCKED_USERS_BTNOPEN"].SharedProps.Enabled =
                    Outcome.AllowOpen && lockState;
                openedUsersGrid.ToolbarsManager.Tools["OPENED_USERS_BTNLOCK"].SharedProps.Enabled =
                    Outcome.AllowClose && lockState;
            }
        }

        private void SetDayColors()
        {
            for (int i = 0; i < m_buttons.Count; i++)
            {
                // Days with no row keep their previous color.
                DataRow[] rows = Outcome.CurrentLockedDays.Select(string.Format("NUM_DAY={0}", (i + 1)));

                if (rows.Length == 0)
                {
                    continue;
                }

                var check = int.Parse(rows[0]["CHECKED"].ToString());
                m_buttons[i].Appearance.ForeColor = ResolveColor(check);
            }
        }

        private Color ResolveColor(int check)
        {
            // Negative values throw; 2 and above all map to the third color. For example, check 3
            // gives m_colors[2].
            if (check < 0)
            {
                throw new Exception("Отрицательное значение checked");
            }

            if (check > 1)
            {
                return m_colors[2];
            }

            return m_colors[check];
        }

        /// <summary>
        /// Показывает информацию по открытым и закрытым пользователям.
        /// </summary>
        public void SetOpenedUsers()
        {
            // Builds matching filters from CurrentOpenedUsers. For users 5 and 7 the opened filter
            // is "UID=5 OR UID=7" and the locked filter is "UID<>5 AND UID<>7", so each user lands
            // in exactly one grid.
            List<string> expOpenedUsers = new List<string>();
            List<string> expLockedUsers = new List<string>();

            foreach (DataRow row in Outcome.CurrentOpenedUsers.Rows)
            {
                expOpenedUsers.Add(string.Format("UID={0}", row["USERS"]));
                expLockedUsers.Add(string.Format("UID<>{0}", row["USERS"]));
            }

            string openedFilter = string.Join(" OR ", expOpenedUsers.ToArray());

            if (string.IsNullOrEmpty(openedFilter))
            {
                // With no opened users, "1=0" empties the opened grid, while the joined locked
                // filter is an empty string, which shows every user.
                openedFilter = "1=0";
            }

            m_openedUsersView.RowFilter = openedFilter;

            m_lockedUsersView.RowFilter = string.Join(" AND ", expLockedUsers.ToArray());

            // Marks are reset on every refresh so a later move never acts on selections from a
            // previous day or account.
            ClearGridChecks();

            SetLockButtonsState();
        }
        #endregion

        #region Private

        /// <summary>
        /// Выделение текущего дня залочки
        /// </summary>
        /// <param name="button"></param>
        private void SelectButton(MonoButton button)
        {
            // Day number comes from the button's position in m_buttons, and the date is always
            // built in the outcome's year and month.
            int day = m_buttons.IndexOf(button) + 1;

            m_currentDate = new DateTime(Outcome.Year, CurrentMonth(), day);

            m_lastButton = button;
        }

        protected override void LoadProfile()
        {
            base.LoadProfile();

            // Each grid restores its own layout under the ProfileKey set in InitializeComponent.
            accountsGrid.LoadProfile();
            openedUsersGrid.LoadProfile();
            lockedUsersGrid.LoadProfile();
        }

        protected override void SaveProfile()
        {
            base.SaveProfile();

            accountsGrid.SaveProfile();
            openedUsersGrid.SaveProfile();
            lockedUsersGrid.SaveProfile();
        }

        private void MoveUsers(MonoGridControl grid, bool opening)
        {
            // Action string passed to the presenter: "open" from the locked grid, "close" from the
            // opened grid.
            string action = !opening ? "close" : "open";

            List<string> uid = new List<string>();

            foreach (MonoGridRow row in grid.Rows)
            {
                // Only rows whose CHECKED value reads exactly "1" are moved.
                if (!row.Cells["CHECKED"].Value.ToString().Equals("1", StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }

                uid.Add(row.Cells["UID"].Text);
            }

            // With nothing marked, the user is not prompted and no event is raised.
            if (uid.Count == 0)
            {
                return;
            }

            // The move proceeds only after an explicit Yes. Any other answer returns without
            // raising SaveChanges.
            if (ChooseBox.Show(
                    @"Процесс закрытия/открытия дней может занять много времени, в течении которого может быть заблокирован Центр Контролей. Вы действительно хотите продолжить?",
                    "Внимание",
                    ChooseBoxButtons.YesNo,
                    ChooseIcons.ExclamationMark) != ChooseBoxDialogResult.Yes)
            {
                return;
            }

            if (SaveChanges != null)
            {
                SaveChanges(this, new LockedDayForUserSaveChangesEventArgs(m_account, m_currentDate, action, uid));
            }
        }

        private void OnDayChanged()
        {
            if (DayChanged != null)
            {
                DayChanged(this, new LockedDayForUserDayChangedEventArgs(m_account, m_currentDate));
            }
        }

        private void OnAccountChanged()
        {
            // Blocks the event until the first accounts-grid paint has wired row activation,
            // including when the tab handler calls this.
            if (!m_initialized)
            {
                return;
            }

            if (AccountChanged != null)
            {
                AccountChanged(this, new LockedDayAccountChangedEventArgs(m_account) { Date = m_currentDate });
            }
        }

        #endregion

        #region Event Handlers

        protected override void OnLoad(EventArgs e)
        {
            // Selecting day 1 before base.OnLoad gives m_currentDate a valid value before any
            // event can carry it.
            SelectButton(m_buttons[0]);
            base.OnLoad(e);
        }

        /// <summary>
        /// Обработчик события отображения грида строк информации
        /// </summary>
        /// <param name="sender">Объект-инициатор события</param>
        /// <param name="e">Параметры события</param>
        private void AccountsGridPaint(object sender, Core.MonoControls.PaintEventArgs e)
        {
            // Runs once: later paints skip this block. If a row is already active, the handler is
            // invoked by hand because no AfterRowActivate fired for it.
            if (!m_initialized)
            {
                m_initialized = true;
                accountsGrid.MonoGrid.AfterRowActivate += AccountsGridAfterRowActivate;
                if (accountsGrid.MonoGrid.ActiveRow != null)
                {
                    AccountsGridAfterRowActivate(accountsGrid.MonoGrid, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Обработчик события клика на кнопку заблокированных пользователей
        /// </summary>
        /// <param name="sender">Объект-инициатор события</param>
        /// <param name="e">Параметры события</param>
        private void LockedUsersToolClick(object sender, EventArgs e)
        {
            UsersToolClick(lockedUsersGrid, (ToolClickEventArgs)e, true);
        }

        /// <summary>
        /// Обработчик события клика на кнопку открытых пользователей
        /// </summary>
        /// <param name="sender">Объект-инициатор события</param>
        /// <param name="e">Параметры события</param>
        private void OpenedUsersToolClick(object sender, EventArgs e)
        {
            UsersToolClick(openedUsersGrid, (ToolClickEventArgs)e, false);
        }

        /// <summary>
        /// The grid's own button moves the marked users (opens their day from the locked list, closes it
        /// from the opened one); the mark buttons go to the presenter as ToolClick.
        /// </summary>
        private void UsersToolClick(KSGrid2 grid, ToolClickEventArgs e, bool opening)
        {
            // The tool's Tag is expected to hold its navigation node; tools without one are
            // ignored.
            INode<INavigationItem> node = grid.ToolbarsManager.Tools[e.Tool.Key].Tag as INode<INavigationItem>;
            if (node == null) return;

            if (node.Data.PluginName == "LOCKED_DAY_FOR_USER")
                MoveUsers(grid.MonoGrid, opening);
            else if (ToolClick != null)
                ToolClick(this, new ToolbarEventArgs(node.Data.PluginName, node.Data));
        }

        private void OnButtonClick(object sender, EventArgs args)
        {
            SelectButton((MonoButton)sender);
            OnDayChanged();
        }

        private void AccountsGridAfterRowActivate(object sender, EventArgs e)
        {
            // Assumes an active row, which holds both when the grid raises AfterRowActivate and
            // for the guarded call from AccountsGridPaint.
            m_account = accountsGrid.MonoGrid.ActiveRow.Cells["ACCOUNT"].Text;
            OnAccountChanged();
        }

        private void MonthsTabStripControlSelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            int index = e.Tab.Index;
            // Tab index 0 is January.
            int month = index + 1;

            InitButtonsPositions(GetMonthFirstDayOfWeek(Outcome.Year, month));

            int daysInMonth = DateTime.DaysInMonth(Outcome.Year, month);

            // Days 1 to 28 are always visible. Only buttons 29 to 31 follow the month length; for
            // a 28-day February, indexes 28 to 30 are hidden.
            for (int i = 27; i < 31; i++)
            {
                m_buttons[i].Visible = i < daysInMonth;
            }

            // The selected tab is shown in red and the previous one gets its default color back.
            e.Tab.Appearance.ForeColor = Color.Red;
            if (e.PreviousSelectedTab != null)
            {
                e.PreviousSelectedTab.Appearance.ResetForeColor();
            }

            ClearGridChecks();

            // If the selected date is outside the outcome's month, it falls back to day 1 of that
            // month.
            if (m_currentDate.Month != CurrentMonth())
            {
                SelectButton(m_buttons[0]);
            }

            // Raised as an account change so the presenter reloads with the current account and
            // date.
            OnAccountChanged();
        }

        #endregion

        private void ultraToolbarsManager_ToolClick(object sender, EventArgs e)
        {
        }

        #region IGridForm Members

        public void CheckGrid(CheckingMode mode)
        {
            // Applies the mode only when a KSGrid2 has focus; otherwise the call does nothing.
            KSGrid2 selectedGrid = ActiveControl as KSGrid2;
            if (selectedGrid == null) return;

            KSGrid2 grid = selectedGrid;
            GridUtils.CheckGrid(grid.MonoGrid, mode);
        }

        #endregion

        #region Component Designer

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the base form handles the rest.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the accounts grid and both user grids share a filling panel with the
        /// status bar. Each grid gets its own ProfileKey, and the form toolbar holds a single
        /// btnExit tool that Draw gives its image.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            MonoStatusPanel statusPanel = new MonoStatusPanel();
            MonoTab januaryTab = new MonoTab();
            MonoTab februaryTab = new MonoTab();
            MonoTab marchTab = new MonoTab();
            MonoTab aprilTab = new MonoTab();
            MonoTab mayTab = new MonoTab();
            MonoTab juneTab = new MonoTab();
            MonoTab julyTab = new MonoTab();
            MonoTab augustTab = new MonoTab();
            MonoTab septemberTab = new MonoTab();
            MonoTab octoberTab = new MonoTab();
            MonoTab novemberTab = new MonoTab();
            MonoTab decemberTab = new MonoTab();
            Toolbar toolbar = new Toolbar("UltraToolbar");
            ButtonTool toolbarExitButton = new ButtonTool("btnExit");
            ButtonTool exitButton = new ButtonTool("btnExit");
            ultraStatusBar = new MonoStatusBar();
            ksPanel1 = new KSPanel();
            accountsGrid = new KSGrid2();
            openedUsersGrid = new KSGrid2();
            lockedUsersGrid = new KSGrid2();
            ultraToolbarsManager = new ToolbarsManager(components);
            _LockedDayForUserView_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
            _LockedDayForUserView_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
            _LockedDayForUserView_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
            _LockedDayForUserView_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
            ((ISupportInitialize)ultraStatusBar).BeginInit();
            ksPanel1.SuspendLayout();
            ((ISupportInitialize)ultraToolbarsManager).BeginInit();
            SuspendLayout();
            // 
            // ultraStatusBar
            // 
            ultraStatusBar.Location = new Point(0, 376);
            ultraStatusBar.Name = "ultraStatusBar";
            statusPanel.Width = 300;
            ultraStatusBar.Panels.AddRange(new MonoStatusPanel[] { statusPanel });
            ultraStatusBar.Size = new Size(769, 23);
            ultraStatusBar.TabIndex = 9;
            // 
            // ksPanel1
            // 
            ksPanel1.AutoScroll = false;
            ksPanel1.Controls.Add(accountsGrid);
            ksPanel1.Controls.Add(openedUsersGrid);
            ksPanel1.Controls.Add(lockedUsersGrid);
            ksPanel1.Controls.Add(ultraStatusBar);
            ksPanel1.Dock = MonoDockStyle.Fill;
            ksPanel1.Location = new Point(0, 27);
            ksPanel1.Name = "ksPanel1";
            ksPanel1.Size = new Size(769, 399);
            ksPanel1.TabIndex = 1;
            // 
            // accountsGrid
            // 
            accountsGrid.AddRowPluginName = null;
            accountsGrid.AllowEmpty = false;
            accountsGrid.AltVisible = false;
            accountsGrid.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left;
            accountsGrid.BindingPropertyName = null;
            accountsGrid.DictionaryEnabled = false;
            accountsGrid.EnableAddRow = true;
            accountsGrid.EnabledGroup = false;
            accountsGrid.GridSchema = null;
            accountsGrid.KSControls = null;
            accountsGrid.LabelControl = null;
            accountsGrid.Location = new Point(3, 3);
            accountsGrid.MultiBand = false;
            accountsGrid.Name = "accountsGrid";
            accountsGrid.OutcomeInfo = null;
            accountsGrid.ProfileKey = "LOCKED_DAY_FOR_USER_ACCOUNTS";
            accountsGrid.Schema = null;
            accountsGrid.Size = new Size(482, 103);
            accountsGrid.SyncFilterWithGroup = true;
            accountsGrid.TabIndex = 0;
            // 
            // openedUsersGrid
            // 
            openedUsersGrid.AddRowPluginName = null;
            openedUsersGrid.AllowEmpty = false;
            openedUsersGrid.AltVisible = false;
            openedUsersGrid.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            openedUsersGrid.BindingPropertyName = null;
            openedUsersGrid.DictionaryEnabled = false;
            openedUsersGrid.EnableAddRow = true;
            openedUsersGrid.EnabledGroup = false;
            openedUsersGrid.GridSchema = null;
            openedUsersGrid.KSControls = null;
            openedUsersGrid.LabelControl = null;
            openedUsersGrid.Location = new Point(491, 112);
            openedUsersGrid.MultiBand = false;
            openedUsersGrid.Name = "openedUsersGrid";
            openedUsersGrid.OutcomeInfo = null;
            openedUsersGrid.ProfileKey = "LOCKED_DAY_FOR_USER_OPENED_USERS";
            openedUsersGrid.Schema = null;
            openedUsersGrid.Size = new Size(269, 258);
            openedUsersGrid.SyncFilterWithGroup = true;
            openedUsersGrid.TabIndex = 7;
            // 
            // lockedUsersGrid
            // 
            lockedUsersGrid.AddRowPluginName = null;
            lockedUsersGrid.AllowEmpty = false;
            lockedUsersGrid.AltVisible = false;
            lockedUsersGrid.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            lockedUsersGrid.BindingPropertyName = null;
            lockedUsersGrid.DictionaryEnabled = false;
            lockedUsersGrid.EnableAddRow = true;
            lockedUsersGrid.EnabledGroup = false;
            lockedUsersGrid.GridSchema = null;
            lockedUsersGrid.KSControls = null;
            lockedUsersGrid.LabelControl = null;
            lockedUsersGrid.Location = new Point(491, 3);
            lockedUsersGrid.MultiBand = false;
            lockedUsersGrid.Name = "lockedUsersGrid";
            lockedUsersGrid.OutcomeInfo = null;
            lockedUsersGrid.ProfileKey = "LOCKED_DAY_FOR_USER_LOCKED_USERS";
            lockedUsersGrid.Schema = null;
            lockedUsersGrid.Size = new Size(269, 103);
            lockedUsersGrid.SyncFilterWithGroup = true;
            lockedUsersGrid.TabIndex = 1;
            // 
            // month tabs
            // 
            januaryTab.Text = "Январь";
            februaryTab.Text = "Февраль";
            marchTab.Text = "Март";
            aprilTab.Text = "Апрель";
            mayTab.Text = "Май";
            juneTab.Text = "Июнь";
            julyTab.Text = "Июль";
            augustTab.Text = "Август";
            septemberTab.Text = "Сентябрь";
            octoberTab.Text = "Октябрь";
            novemberTab.Text = "Ноябрь";
            decemberTab.Text = "Декабрь";
            // 
            // ultraToolbarsManager
            // 
            toolbar.Tools.AddRange(new ToolBase[] { toolbarExitButton });
            ultraToolbarsManager.Toolbars.Add(toolbar);
            exitButton.SharedProps.Caption = "Выход";
            ultraToolbarsManager.Tools.AddRange(new ToolBase[] { exitButton });
            // 
            // _LockedDayForUserView_Toolbars_Dock_Area_Left
            // 
            _LockedDayForUserView_Toolbars_Dock_Area_Left.BackColor = SystemColors.Control;
            _LockedDayForUserView_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            _LockedDayForUserView_Toolbars_Dock_Area_Left.ForeColor = SystemColors.ControlText;
            _LockedDayForUserView_Toolbars_Dock_Area_Left.Location = new Point(0, 27);
            _LockedDayForUserView_Toolbars_Dock_Area_Left.Name = "_LockedDayForUserView_Toolbars_Dock_Area_Left";
            _LockedDayForUserView_Toolbars_Dock_Area_Left.Size = new Size(0, 399);
            _LockedDayForUserView_Toolbars_Dock_Area_Left.ToolbarsManager = ultraToolbarsManager;
            // 
            // _LockedDayForUserView_Toolbars_Dock_Area_Right
            // 
            _LockedDayForUserView_Toolbars_Dock_Area_Right.BackColor = SystemColors.Control;
            _LockedDayForUserView_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            _LockedDayForUserView_Toolbars_Dock_Area_Right.ForeColor = SystemColors.ControlText;
            _LockedDayForUserView_Toolbars_Dock_Area_Right.Location = new Point(769, 27);
            _LockedDayForUserView_Toolbars_Dock_Area_Right.Name = "_LockedDayForUserView_Toolbars_Dock_Area_Right";
            _LockedDayForUserView_Toolbars_Dock_Area_Right.Size = new Size(0, 399);
            _LockedDayForUserView_Toolbars_Dock_Area_Right.ToolbarsManager = ultraToolbarsManager;
            // 
            // _LockedDayForUserView_Toolbars_Dock_Area_Top
            // 
            _LockedDayForUserView_Toolbars_Dock_Area_Top.BackColor = SystemColors.Control;
            _LockedDayForUserView_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            _LockedDayForUserView_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
            _LockedDayForUserView_Toolbars_Dock_Area_Top.Location = new Point(0, 0);
            _LockedDayForUserView_Toolbars_Dock_Area_Top.Name = "_LockedDayForUserView_Toolbars_Dock_Area_Top";
            _LockedDayForUserView_Toolbars_Dock_Area_Top.Size = new Size(769, 27);
            _LockedDayForUserView_Toolbars_Dock_Area_Top.ToolbarsManager = ultraToolbarsManager;
            // 
            // _LockedDayForUserView_Toolbars_Dock_Area_Bottom
            // 
            _LockedDayForUserView_Toolbars_Dock_Area_Bottom.BackColor = SystemColors.Control;
            _LockedDayForUserView_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            _LockedDayForUserView_Toolbars_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
            _LockedDayForUserView_Toolbars_Dock_Area_Bottom.Location = new Point(0, 426);
            _LockedDayForUserView_Toolbars_Dock_Area_Bottom.Name = "_LockedDayForUserView_Toolbars_Dock_Area_Bottom";
            _LockedDayForUserView_Toolbars_Dock_Area_Bottom.Size = new Size(769, 0);
            _LockedDayForUserView_Toolbars_Dock_Area_Bottom.ToolbarsManager = ultraToolbarsManager;
            // 
            // LockedDayForUserView
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Size = new Size(769, 426);
            Controls.Add(ksPanel1);
            Controls.Add(_LockedDayForUserView_Toolbars_Dock_Area_Left);
            Controls.Add(_LockedDayForUserView_Toolbars_Dock_Area_Right);
            Controls.Add(_LockedDayForUserView_Toolbars_Dock_Area_Bottom);
            Controls.Add(_LockedDayForUserView_Toolbars_Dock_Area_Top);
            Name = "LockedDayForUserView";
            Text = "LockedDayForUserView";
            ((ISupportInitialize)ultraStatusBar).EndInit();
            ksPanel1.ResumeLayout(false);
            ((ISupportInitialize)ultraToolbarsManager).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
