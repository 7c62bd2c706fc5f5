/*
 * Shows and edits a business period on a "BUSINESS_PERIOD" toolbar of the main window. The toolbar
 * holds three date combo boxes (current date, period begin, period end) and a context menu of
 * named periods and fixed ranges. The constructor builds the toolbar at once; LoadView then calls
 * Draw, which copies the dates from OutcomeInfo.Outcome into the combos, hooks the toolbar events
 * and builds the menu. Typed keys are checked one by one, and a combo's value is parsed when it
 * leaves edit mode. A valid change is written back into the same outcome object, and
 * BusinessPeriodSave is raised. Opening a combo's drop-down raises ShowCalendar instead, and
 * SetDate writes the chosen date back into that combo.
 */
using System;
using System.Globalization;
using Allabex.Core;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Menu;
using Allabex.Core.MonoControls.ToolBar;
using static Allabex.Core.Multithreading.SynchronizationContexts;
using Allabex.Core.MonoViews;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Events.EventHandlers;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views;
using ToolKeyPressEventArgs = Allabex.Core.MonoControls.ToolBar.ToolKeyPressEventArgs;
using BusinessPeriodOutcome = Allabex.Core.DomainObjects.BusinessPeriodOutcome;
using SelectListPeriod = Allabex.Core.DomainObjects.SelectListPeriod;

namespace Allabex.Meta.MonoViews.UI
{
    /// <summary>
    /// The constructor needs CommonUI.ToolbarsManager and CommonUI.MainForm to exist already.
    /// OutcomeInfo must be set before LoadView, Draw or UpdateBusinessPeriod runs, because each of
    /// them reads it at once.
    /// </summary>
    public class BusinessPeriodView : DisposableObject, IBusinessPeriodView
    {
        #region private fields

        /// <summary>
        /// Built by CreateContextMenu from the outcome's select list, followed by fixed date ranges
        /// for m_currentYear. The same instance is rebuilt in place, so its click handler must be
        /// detached before each rebuild or clicks would be handled twice.
        /// </summary>
        private readonly ContextMenuView<LeafBase> m_contextMenu = new ContextMenuView<LeafBase>();
        private ComboBoxTool m_cbtCurrentDate;
        private ComboBoxTool m_cbtBeginDate;
        private ComboBoxTool m_cbtEndDate;
        private LabelTool m_lblPeriod;
        private LabelTool m_lblPeriod2;
        /// <summary>
        /// Year used in the menu captions and in the range dates; it is kept equal to
        /// CurrentDate.Year, and a difference triggers a menu rebuild.
        /// </summary>
        private int m_currentYear;

        #endregion

        #region access fields methods

        private static ToolbarsManager ToolbarsManager
        {
            get { return CommonUI.ToolbarsManager; }
        }

        #endregion

        #region implementation IBusinessPeriodView

        private Toolbar m_ultraToolbar;

        public BusinessPeriodView()
        {
            AddToolbar();
        }

        public event ViewEH CallHandler;

        private ViewContext m_viewContext;

        public ViewContext ViewContext
        {
            get { return m_viewContext; }
            set { m_viewContext = value; }
        }

        private bool m_isInitialized;

        public bool IsInitialized
        {
            get { return m_isInitialized; }
            set { m_isInitialized = value; }
        }

        private IOutcomeInfo m_outcomeInfo;

        /// <summary>
        /// Every method that draws or processes dates casts Outcome to BusinessPeriodOutcome, so
        /// any other type throws InvalidCastException there.
        /// </summary>
        public IOutcomeInfo OutcomeInfo
        {
            get { return m_outcomeInfo; }
            set { m_outcomeInfo = value; }
        }

        public string Caption { get; set; }

        // The toolbar is on the main window from the start: loading the view draws the period.
        public void LoadView(IViewState viewState)
        {
            Draw();
        }

        public void ShowView(IViewState viewState)
        {
        }

        public void RefreshView(IViewState viewState)
        {
        }

        public void CloseView()
        {
        }

        public event EventHandler<EventArgs> BusinessPeriodSave;
        public event EventHandler<ShowCalendarEventArgs> ShowCalendar;

        #endregion

        #region private methods

        private void AddToolbar()
        {
            // The order of AddChild calls fixes the indices into m_ultraToolbar.Tools used below:
            // 0 label, 1 current date, 2 " Период:" label, 3 begin date, 4 "..." label, 5 end
            // date, 6 empty label.
            var tree = Core.Tree.NodeTree<INavigationItem>.Provider.NewTree();

            ToolbarNode node;

            node = new ToolbarNode
            {
                Code = "BPERIOD_LABEL1",
                Name = "Расчетная дата: \t",
                NodeStyle = UINodeStyle.Label
            };
            tree.AddChild(node);

            node = new ToolbarNode
            {
                Code = "BPERIOD_DATE1",
                PluginName = "Meta.BusinessPeriod.ComboHandler",
                NodeStyle = UINodeStyle.ComboBox
            };
            tree.AddChild(node);

            node = new ToolbarNode
            {
                Code = "BPERIOD_LABEL2",
                Name = " Период: \t",
                NodeStyle = UINodeStyle.Label
            };
            tree.AddChild(node);

            node = new ToolbarNode
            {
                Code = "BPERIOD_DATE2",
                PluginName = "Meta.BusinessPeriod.ComboHandler",
                NodeStyle = UINodeStyle.ComboBox
            };
            tree.AddChild(node);

            node = new ToolbarNode
            {
                Code = "BPERIOD_LABEL3",
                Name = "...",
                NodeStyle = UINodeStyle.Label
            };
            tree.AddChild(node);

            node = new ToolbarNode
            {
                Code = "BPERIOD_DATE3",
                PluginName = "Meta.BusinessPeriod.ComboHandler",
                NodeStyle = UINodeStyle.ComboBox
            };
            tree.AddChild(node);

            node = new ToolbarNode
            {
                Code = "BPERIOD_LABEL4",
                Name = "",
                NodeStyle = UINodeStyle.Label
            };
            tree.AddChild(node);

            m_ultraToolbar = MonoToolbarsBuilder.AddToolbar(
                ToolbarsManager,
                tree,
                "BUSINESS_PERIOD",
                "Период обработки документов",
                false
            );

            // Width of a sample "dd.mm.yyyy" string in the main form font, plus 25 pixels of room
            // for the drop-down button, shared by all three combos.
            int dateWidth = FontUtils.GetTextSize("22.22.2222", CommonUI.MainForm.Font).Width + 25;

            // The casts depend on the tree order above; inserting a node shifts these indices.
            m_cbtCurrentDate = (ComboBoxTool) m_ultraToolbar.Tools[1];

            // MaxLength 10 matches a ten-character short date, and AutoComplete is off so typed
            // digits are not replaced by list items.
            m_cbtCurrentDate.MaxLength = 10;
            m_cbtCurrentDate.AutoComplete = false;
            m_cbtCurrentDate.DropDownStyle = MonoDropDownStyle.DropDown;
            m_cbtCurrentDate.SharedProps.Width = dateWidth;
            m_cbtCurrentDate.SharedProps.ToolTipText = "Расчетная дата";
            // Placeholder value until Draw loads the real dates from the outcome.
            m_cbtCurrentDate.Value = DateTime.Today.ToShortDateString();

            m_currentYear = DateTime.Today.Year;

            m_cbtBeginDate = (ComboBoxTool) m_ultraToolbar.Tools[3];

            m_cbtBeginDate.MaxLength = 10;
            m_cbtBeginDate.AutoComplete = false;
            m_cbtBeginDate.DropDownStyle = MonoDropDownStyle.DropDown;
            m_cbtBeginDate.SharedProps.Width = dateWidth;
            m_cbtBeginDate.SharedProps.ToolTipText = "Начало расчетного периода";
            m_cbtBeginDate.Value = DateTime.Today.ToShortDateString();

            // These labels open the period menu when clicked and when their list drop-down is
            // requested.
            m_lblPeriod = (LabelTool) m_ultraToolbar.Tools[2];
            m_lblPeriod2 = (LabelTool) m_ultraToolbar.Tools[4];

            m_cbtEndDate = (ComboBoxTool) m_ultraToolbar.Tools[5];

            m_cbtEndDate.MaxLength = 10;
            m_cbtEndDate.AutoComplete = false;
            m_cbtEndDate.DropDownStyle = MonoDropDownStyle.DropDown;
            m_cbtEndDate.SharedProps.Width = dateWidth;
            m_cbtEndDate.SharedProps.ToolTipText = "Конец расчетного периода";
            m_cbtEndDate.Value = DateTime.Today.ToShortDateString();
        }

        public void Configure()
        {
        }

        public void Draw()
        {
            // Fills the combos and sets m_currentYear before CreateContextMenu runs, because the
            // menu captions and ranges are built from that year.
            m_cbtCurrentDate.Value = ((BusinessPeriodOutcome) OutcomeInfo.Outcome).CurrentDate.ToShortDateString();
            m_currentYear = ((BusinessPeriodOutcome) OutcomeInfo.Outcome).CurrentDate.Year;
            m_cbtBeginDate.Value = ((BusinessPeriodOutcome) OutcomeInfo.Outcome).BeginDate.ToShortDateString();
            m_cbtEndDate.Value = ((BusinessPeriodOutcome) OutcomeInfo.Outcome).EndDate.ToShortDateString();

            // All editing behaviour is wired here rather than in AddToolbar, because the handlers
            // read OutcomeInfo, which is only available at draw time.
            ToolbarsManager.BeforeToolbarListDropdown += BeforeToolbarListDropdown;
            m_cbtCurrentDate.BeforeToolDropdown += BeforeToolDropdown;
            m_cbtCurrentDate.BeforeToolExitEditMode += BeforeToolExitEditMode;
            m_cbtCurrentDate.ToolKeyPress += CurrentDateToolKeyPress;
            m_cbtBeginDate.BeforeToolDropdown += BeforeToolDropdown;
            m_cbtBeginDate.BeforeToolExitEditMode += BeforeToolExitEditMode;
            m_cbtBeginDate.ToolKeyPress += BeginDateToolKeyPress;
            m_lblPeriod.ToolClick += PeriodToolClick;
            m_lblPeriod2.ToolClick += PeriodToolClick;
            m_cbtEndDate.BeforeToolDropdown += BeforeToolDropdown;
            m_cbtEndDate.BeforeToolExitEditMode += BeforeToolExitEditMode;
            m_cbtEndDate.ToolKeyPress += EndDateToolKeyPress;
            CreateContextMenu();

            // Drawn listeners receive the same OutcomeInfo, with null as the second argument.
            FireDrawn(new OpenedViewEventArgs(OutcomeInfo, null));
        }

        protected void FireDrawn(OpenedViewEventArgs e)
        {
            // Copying the delegate to a local keeps a listener that unsubscribes during the call
            // from causing a null invocation.
            EventHandler<OpenedViewEventArgs> handler = Drawn;

            if (handler != null)
                handler(this, e);
        }

        public event EventHandler<OpenedViewEventArgs> Drawn;


        /// <summary>
        /// Reloads the combos after the outcome was changed from outside. If the year changed, the
        /// whole menu is rebuilt, which also sets its check marks from SelectedPeriod. Otherwise,
        /// when setPeriod is true, only the check marks are refreshed.
        /// </summary>
        public void UpdateBusinessPeriod(bool setPeriod)
        {
            m_cbtCurrentDate.Value = ((BusinessPeriodOutcome) OutcomeInfo.Outcome).CurrentDate.ToShortDateString();
            m_cbtBeginDate.Value = ((BusinessPeriodOutcome) OutcomeInfo.Outcome).BeginDate.ToShortDateString();
            m_cbtEndDate.Value = ((BusinessPeriodOutcome) OutcomeInfo.Outcome).EndDate.ToShortDateString();

            if (m_currentYear != ((BusinessPeriodOutcome) OutcomeInfo.Outcome).CurrentDate.Year)
            {
                m_currentYear = ((BusinessPeriodOutcome) OutcomeInfo.Outcome).CurrentDate.Year;
                // The rebuild is posted to the main thread through the object overload, which
                // first detaches the click handler.
                MainThreadSynchronizationContext.Post(CreateContextMenu, null);
            }
            else if (setPeriod)
            {
                SetPeriod();
            }
        }

        /// <summary>
        /// Expects the combo passed as Source in ShowCalendarEventArgs. Any other object is
        /// ignored.
        /// </summary>
        public void SetDate(object source, DateTime date)
        {
            var comboBoxTool = source as ComboBoxTool;

            if (comboBoxTool == null)
                return;

            comboBoxTool.Value = date.ToShortDateString();
            // Leaving edit mode runs BeforeToolExitEditMode, so a date picked from the calendar is
            // validated and saved like a typed one.
            comboBoxTool.IsInEditMode = false;
        }

        /// <summary>
        /// The menu is offered only for the begin and end combos and the two period labels; the
        /// current-date combo gets the default list.
        /// </summary>
        private void BeforeToolbarListDropdown(object sender, BeforeToolbarListDropdownEventArgs e)
        {
            if (m_contextMenu == null)
                return;

            if (e.Tool == m_cbtBeginDate || e.Tool == m_cbtEndDate ||
                e.Tool == m_ultraToolbar.Tools[2] || e.Tool == m_ultraToolbar.Tools[4]
                )
            {
                // Cancelling suppresses the toolbar's own list so that only the period menu
                // appears, at the screen point of the request.
                e.Cancel = true;

                m_contextMenu.Draw(e.ScreenPoint.X, e.ScreenPoint.Y);
            }
        }

        private void PeriodToolClick(object sender, ToolClickEventArgs e)
        {
            if (m_contextMenu == null)
                return;

            // A click has no screen point in its arguments, so the menu opens at the mouse cursor.
            m_contextMenu.Draw(MonoCursor.Position.X, MonoCursor.Position.Y);
        }

        private void CurrentDateToolKeyPress(object sender, ToolKeyPressEventArgs e)
        {
            // Tab and Enter move focus current → begin → end → current, instead of being typed
            // into the text.
            if (e.KeyChar == '\t' || e.KeyChar == '\r')
            {
                // Only this handler checks visibility before switching edit mode; the begin and
                // end handlers switch unconditionally.
                if (m_cbtCurrentDate.VisibleResolved)
                {
                    m_cbtCurrentDate.IsInEditMode = false;
                }

                if (m_cbtBeginDate.VisibleResolved)
                {
                    m_cbtBeginDate.IsInEditMode = true;
                }
            }
            else
            {
                CorrectEnteredDate(m_cbtCurrentDate, e);
            }
        }

        private void BeginDateToolKeyPress(object sender, ToolKeyPressEventArgs e)
        {
            if (e.KeyChar == '\t' || e.KeyChar == '\r')
            {
                m_cbtBeginDate.IsInEditMode = false;
                m_cbtEndDate.IsInEditMode = true;
            }
            else
            {
                CorrectEnteredDate(m_cbtBeginDate, e);
            }
        }

        private void EndDateToolKeyPress(object sender, ToolKeyPressEventArgs e)
        {
            if (e.KeyChar == '\t' || e.KeyChar == '\r')
            {
                m_cbtEndDate.IsInEditMode = false;
                m_cbtCurrentDate.IsInEditMode = true;
            }
            else
            {
                CorrectEnteredDate(m_cbtEndDate, e);
            }
        }

        /// <summary>
        /// Digits and the culture's date separator are inserted by
        /// CalendarUtils2.ProcessCalendarKeyPress, which returns the new text and moves
        /// selectionStart through its ref argument.
        /// </summary>
        private void CorrectEnteredDate(ComboBoxTool comboBoxTool, ToolKeyPressEventArgs e)
        {
            int selectionStart = comboBoxTool.SelectionStart;

            // The separator comparison is case-insensitive, and the key is compared as a
            // one-character string against DateSeparator.
            if (!char.IsDigit(e.KeyChar) &&
                string.Compare(e.KeyChar.ToString(), CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator, true) != 0)
            {
                // Letters are swallowed. Other non-digit keys, such as Backspace, are left
                // unhandled so the combo processes them normally.
                if (char.IsLetter(e.KeyChar))
                {
                    e.Handled = true;
                }

                return;
            }

            string text = CalendarUtils2.ProcessCalendarKeyPress(comboBoxTool.Text, e.KeyChar, false, ref selectionStart);
            comboBoxTool.Text = text;

            // The caret goes one place past the position the processor returned, with no selection
            // left behind.
            comboBoxTool.SelectionStart = selectionStart + 1;
            comboBoxTool.SelectionLength = 0;
            // The processor has put the character in the text, so the key itself is swallowed.
            e.Handled = true;
        }

        /// <summary>
        /// Runs when any of the three combos leaves edit mode, including after Tab, Enter or
        /// SetDate.
        /// </summary>
        private void BeforeToolExitEditMode(object sender, BeforeToolExitEditModeEventArgs e)
        {
            ComboBoxTool comboBoxTool = (ComboBoxTool) e.Tool;

            bool applyChanges = ProcessBusinessPeriod(comboBoxTool);

            if (!applyChanges)
            {
                // An unparsable entry puts the previous value back and keeps the combo in edit
                // mode, so the outcome never receives an invalid date.
                e.RestoreOriginalValue = true;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Returns false only when the text does not parse; a valid but unchanged date returns true
        /// without saving.
        /// </summary>
        private bool ProcessBusinessPeriod(ComboBoxTool comboBoxTool)
        {
            DateTime date;
            // The text is normalised by DateUtils.CorrectDateString first, then it must match the
            // current culture's short date pattern exactly, with white space allowed.
            string strDate = DateUtils.CorrectDateString(comboBoxTool.Value.ToString());

            if (!DateTime.TryParseExact(
                    strDate,
                    CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern,
                    CultureInfo.CurrentCulture,
                    DateTimeStyles.AllowWhiteSpaces,
                    out date
                )
                )
                return false;

            // Years below 1900 are moved to 1900 with the same month and day. For example,
            // 29.02.0004 becomes 28.02.1900, because AddYears clamps a 29 February that does not
            // exist in 1900.
            if (date.Year < 1900)
            {
                date = date.AddYears(1900 - date.Year);
                strDate = date.ToShortDateString();
            }

            // Writes the normalised or year-adjusted text back, so the combo shows what was
            // actually stored.
            comboBoxTool.Value = strDate;
            bool saveReqd = false;

            if (comboBoxTool == m_cbtCurrentDate)
            {
                // Dates are compared through ToShortDateString, so a change only in the time part
                // does not count as a change.
                if (((BusinessPeriodOutcome) OutcomeInfo.Outcome).CurrentDate.ToShortDateString() != date.ToShortDateString())
                {
                    ((BusinessPeriodOutcome) OutcomeInfo.Outcome).CurrentDate = date;

                    // The menu captions and ranges carry the year, so a new year rebuilds the menu
                    // at once, on this thread, before UpdateDates runs.
                    if (m_currentYear != ((BusinessPeriodOutcome) OutcomeInfo.Outcome).CurrentDate.Year)
                    {
                        m_currentYear = ((BusinessPeriodOutcome) OutcomeInfo.Outcome).CurrentDate.Year;
                        CreateContextMenu(null);
                    }

                    // A new current date moves the begin and end dates to match the selected
                    // period, through the outcome's own UpdateDates.
                    UpdateDates();
                    saveReqd = true;
                }
            }
            else if (comboBoxTool == m_cbtBeginDate)
            {
                if (((BusinessPeriodOutcome) OutcomeInfo.Outcome).BeginDate.ToShortDateString() != date.ToShortDateString())
                {
                    ((BusinessPeriodOutcome) OutcomeInfo.Outcome).BeginDate = date;
                    saveReqd = true;
                }
            }
            else if (comboBoxTool == m_cbtEndDate)
            {
                if (((BusinessPeriodOutcome) OutcomeInfo.Outcome).EndDate.ToShortDateString() != date.ToShortDateString())
                {
                    ((BusinessPeriodOutcome) OutcomeInfo.Outcome).EndDate = date;
                    saveReqd = true;
                }
            }

            // Only one save is raised per edit, even when changing the current date also moved the
            // begin and end dates.
            if (saveReqd)
            {
                SaveBusinessPeriod();
            }

            return true;
        }

        /// <summary>
        /// Sets the outcome and the combo together, so the shown values and the stored values stay
        /// equal.
        /// </summary>
        private void UpdateDates(DateTime beginDate, DateTime endDate)
        {
            ((BusinessPeriodOutcome) OutcomeInfo.Outcome).BeginDate = beginDate;
            m_cbtBeginDate.Value = beginDate.ToShortDateString();

            ((BusinessPeriodOutcome) OutcomeInfo.Outcome).EndDate = endDate;
            m_cbtEndDate.Value = endDate.ToShortDateString();
        }

        /// <summary>
        /// Lets BusinessPeriodOutcome.UpdateDates work out begin and end from SelectedPeriod and
        /// CurrentDate. The result is written back only if either date differs from the stored one.
        /// </summary>
        private void UpdateDates()
        {
            SelectListPeriod selectedPeriod = ((BusinessPeriodOutcome) OutcomeInfo.Outcome).SelectedPeriod;
            DateTime currentDate = ((BusinessPeriodOutcome) OutcomeInfo.Outcome).CurrentDate;
            DateTime beginDate = ((BusinessPeriodOutcome) OutcomeInfo.Outcome).BeginDate;
            DateTime endDate = ((BusinessPeriodOutcome) OutcomeInfo.Outcome).EndDate;

            ((BusinessPeriodOutcome) OutcomeInfo.Outcome).UpdateDates(selectedPeriod, currentDate, ref beginDate, ref endDate);

            if (((BusinessPeriodOutcome) OutcomeInfo.Outcome).BeginDate != beginDate ||
                ((BusinessPeriodOutcome) OutcomeInfo.Outcome).EndDate != endDate)
            {
                UpdateDates(beginDate, endDate);
            }
        }

        /// <summary>
        /// Listeners are expected to persist the outcome that this view has already updated.
        /// </summary>
        private void SaveBusinessPeriod()
        {
            if (BusinessPeriodSave != null)
            {
                BusinessPeriodSave(this, new EventArgs());
            }
        }

        /// <summary>
        /// The combo's own list is always cancelled; a calendar is requested instead.
        /// </summary>
        private void BeforeToolDropdown(object sender, BeforeToolDropdownEventArgs e)
        {
            e.Cancel = true;

            ComboBoxTool comboBoxTool = (ComboBoxTool) e.Tool;

            DateTime date;
            // An unparsable text falls back to today, so the calendar always opens on a valid
            // date.
            if (
                !DateTime.TryParseExact(comboBoxTool.Value.ToString(),
                    CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern,
                    CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out date)
                )
            {
                date = DateTime.Today;
            }

            if (ShowCalendar != null)
            {
                // The calendar is placed just under the tool: its left edge, at top plus height.
                // Source lets SetDate write the chosen date back into this combo.
                ShowCalendar(this, new ShowCalendarEventArgs
                {
                    X = e.Tool.Bounds.Left,
                    Y = e.Tool.Bounds.Top + e.Tool.Bounds.Height,
                    Date = date,
                    Source = comboBoxTool
                });
            }
        }

        /// <summary>
        /// Has the signature needed for Post and the year-change path. It detaches the click
        /// handler before the rebuild, which attaches it again, so clicks fire only once.
        /// </summary>
        private void CreateContextMenu(object state)
        {
            m_contextMenu.CallItemClicked -= ContextMenuCallItemClicked;

            CreateContextMenu();
        }

        /// <summary>
        /// Menu layout: one item for each select-list entry (Id = key, checked when it equals
        /// SelectedPeriod), a "-" separator, then submenus of months, quarters and half-years, and
        /// finally a nine-month item. Every fixed range has Id 0 and carries a Tag holding a first
        /// and a last DateTime.
        /// </summary>
        private void CreateContextMenu()
        {
            var items = new Core.Nodes.TreeStructure<LeafBase>();

            foreach (var keyValuePair in ((BusinessPeriodOutcome) OutcomeInfo.Outcome).SelectList)
            {
                items.Items.Add(new LeafBase
                {
                    Id = keyValuePair.Key,
                    Name = keyValuePair.Value,
                    NodeType = NodeType.NavigationItem,
                    Checked = (int) ((BusinessPeriodOutcome) OutcomeInfo.Outcome).SelectedPeriod == keyValuePair.Key
                });
            }

            items.Items.Add(new LeafBase
            {
                Name = "-"
            });

            LeafBase month = new LeafBase
            {
                Id = 0,
                Name = string.Format("Месяцы {0}", m_currentYear)
            };

            // MonthNames is zero-based, hence i - 1. DaysInMonth gives the last day, so in a leap
            // year February's range ends on day 29, and otherwise on day 28.
            for (int i = 1; i <= 12; i++)
            {
                month.Items.Add(new LeafBase
                {
                    Id = 0,
                    Name = CultureInfo.CurrentCulture.DateTimeFormat.MonthNames[i - 1],
                    Tag = new object[]
                    {
                        new DateTime(m_currentYear, i, 1),
                        new DateTime(m_currentYear, i, DateTime.DaysInMonth(m_currentYear, i))
                    }
                });
            }

            items.Items.Add(month);

            // Quarter and half-year ends use DaysInMonth in the same way, so each range covers
            // whole months from day 1 to the last day.
            LeafBase quarter = new LeafBase
            {
                Id = 0,
                Name = string.Format("Кварталы {0}", m_currentYear)
            };
            quarter.Items.Add(new LeafBase
            {
                Id = 0,
                Name = "Первый",
                Tag = new object[]
                {
                    new DateTime(m_currentYear, 1, 1),
                    new DateTime(m_currentYear, 3, DateTime.DaysInMonth(m_currentYear, 3))
                }
            });
            quarter.Items.Add(new LeafBase
            {
                Id = 0,
                Name = "Второй",
                Tag = new object[]
                {
                    new DateTime(m_currentYear, 4, 1),
                    new DateTime(m_currentYear, 6, DateTime.DaysInMonth(m_currentYear, 6))
                }
            });
            quarter.Items.Add(new LeafBase
            {
                Id = 0,
                Name = "Третий",
                Tag = new object[]
                {
                    new DateTime(m_currentYear, 7, 1),
                    new DateTime(m_currentYear, 9, DateTime.DaysInMonth(m_currentYear, 9))
                }
            });
            quarter.Items.Add(new LeafBase
            {
                Id = 0,
                Name = "Четвертый",
                Tag = new object[]
                {
                    new DateTime(m_currentYear, 10, 1),
                    new DateTime(m_currentYear, 12, DateTime.DaysInMonth(m_currentYear, 12))
                }
            });

            items.Items.Add(quarter);

            LeafBase halfYear = new LeafBase
            {
                Id = 0,
                Name = string.Format("Полугодия {0}", m_currentYear)
            };
            halfYear.Items.Add(new LeafBase
            {
                Id = 0,
                Name = "Первое",
                Tag = new object[]
                {
                    new DateTime(m_currentYear, 1, 1),
                    new DateTime(m_currentYear, 6, DateTime.DaysInMonth(m_currentYear, 6))
                }
            });
            halfYear.Items.Add(new LeafBase
            {
                Id = 0,
                Name = "Второе",
                Tag = new object[]
                {
                    new DateTime(m_currentYear, 7, 1),
                    new DateTime(m_currentYear, 12, DateTime.DaysInMonth(m_currentYear, 12))
                }
            });

            items.Items.Add(halfYear);

            items.Items.Add(new LeafBase
            {
                Id = 0,
                Name = string.Format("9 месяцев {0}", m_currentYear),
                Tag = new object[]
                {
                    new DateTime(m_currentYear, 1, 1),
                    new DateTime(m_currentYear, 9, DateTime.DaysInMonth(m_currentYear, 9))
                }
            });

            // The handler is attached only after Build, so it is bound to the freshly built items.
            m_contextMenu.Build(items);
            m_contextMenu.CallItemClicked += ContextMenuCallItemClicked;
        }

        /// <summary>
        /// Updates the check marks on the menu's top-level items, then the dates, and always raises
        /// BusinessPeriodSave, even when the same entry is clicked again.
        /// </summary>
        private void ContextMenuCallItemClicked(object sender, Core.Views.Events.ViewEventArgs<LeafBase> e)
        {
            foreach (MonoToolStripItem item in m_contextMenu.ContextMenuComponent.Items)
            {
                if (item is MonoToolStripSeparator)
                    continue;

                // A fixed range (Id 0) checks the top-level item whose LeafBase Id is 4 and stores
                // 4 as SelectedPeriod. Items without a Tag are skipped.
                if (e.Data.Id == 0)
                {
                    if (item.Tag == null)
                        continue;

                    if (((LeafBase) item.Tag).Id != 4)
                    {
                        ((MonoToolStripMenuItem) item).CheckState = CheckState.Unchecked;
                    }
                    else
                    {
                        ((MonoToolStripMenuItem) item).CheckState = CheckState.Checked;
                        ((BusinessPeriodOutcome) OutcomeInfo.Outcome).SelectedPeriod = (SelectListPeriod) 4;
                    }
                }
                else
                {
                    // A select-list entry is matched by reference against the item's Tag. Only
                    // that item is checked, and its Id becomes SelectedPeriod.
                    if (e.Data != item.Tag)
                    {
                        ((MonoToolStripMenuItem) item).CheckState = CheckState.Unchecked;
                    }
                    else
                    {
                        ((MonoToolStripMenuItem) item).CheckState = CheckState.Checked;
                        ((BusinessPeriodOutcome) OutcomeInfo.Outcome).SelectedPeriod = (SelectListPeriod) e.Data.Id;
                    }
                }
            }

            // A fixed range sets begin and end straight from its Tag dates; a named period
            // recalculates them from the current date.
            if (e.Data.Id == 0)
                UpdateDates((DateTime) ((object[]) e.Data.Tag)[0], (DateTime) ((object[]) e.Data.Tag)[1]);
            else
                UpdateDates();
            SaveBusinessPeriod();
        }

        /// <summary>
        /// Defers the check-mark refresh to the main thread, since UpdateBusinessPeriod may be
        /// called from another thread.
        /// </summary>
        private void SetPeriod()
        {
            MainThreadSynchronizationContext.Post(SetPeriod, null);
        }

        /// <summary>
        /// Checks only the item whose LeafBase Id equals SelectedPeriod; separators and untagged
        /// items are left as they are.
        /// </summary>
        private void SetPeriod(object state)
        {
            if (m_contextMenu == null)
                return;

            foreach (MonoToolStripItem item in m_contextMenu.ContextMenuComponent.Items)
            {
                if (item is MonoToolStripSeparator || item.Tag == null)
                    continue;

                ((MonoToolStripMenuItem) item).CheckState = ((LeafBase) item.Tag).Id == (int) ((BusinessPeriodOutcome) OutcomeInfo.Outcome).SelectedPeriod
                    ? CheckState.Checked
                    : CheckState.Unchecked;
            }
        }

        #endregion
    }
}
