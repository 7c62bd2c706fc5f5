/*
 * Keeps a desktop explorer bar docked on the right of the main form, sized to fill the space left
 * beside the main explorer bar. Adding a group creates the dock area on first use or shows it
 * again, and removing the last group closes the pane. Size changes from the main pane, the desktop
 * dock area and the main form all lead to DistanceCalculation. It measures the gap between the two
 * panes and calls ChangeDock to resize the desktop pane to the fill width. The fields
 * m_stickPanel, m_expandedNavigator, m_mainFormSize and m_widthFillPanel carry state between these
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.MonoControls.ExplorerBar;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.Dock;
using Allabex.Core.MonoControls.Mdi;

namespace Allabex.Core.MonoViews.ExplorerBar
{
    /// <summary>
    /// Панель рабочего стола
    /// </summary>
    public class DesktopExplorerBar : KSExplorerBar
    {
        /// <summary>
        /// Set only by GetOSName, to 22 or 30, and it is subtracted in every fill-width and gap
        /// formula here, so it stays 0 until the dock area is first created.
        /// </summary>
        private int m_marginOS; //смещение прикрепленной панели
        private bool m_dockFill; //заполнять рабочий стол при добавлении новых вкладок
        /// <summary>
        /// True while the desktop pane is held at the fill width; MainFormSizeChanged re-runs
        /// ChangeDock only while it is set, and DistanceCalculation sets or clears it from the
        /// measured gap.
        /// </summary>
        private bool m_stickPanel; //автоматическая прикрепленная панель
        /// <summary>
        /// Set by the expand handler so that the next ChangeDock reapplies the fill size even if
        /// the pane already has it; ChangeDock clears it again.
        /// </summary>
        private bool m_expandedNavigator = false; //раскрытая навигация. Для заполнения на рабочем столе
        /// <summary>
        /// Read by Expanded to choose between re-fitting through ChangeDock and setting a plain
        /// width.
        /// </summary>
        public bool DockFill
        {
            get { return m_dockFill; }
            set { m_dockFill = value; }         //расположение
        }




        //панельки
        private System.Drawing.Size m_mainFormSize; //размер главной формы
        /// <summary>
        /// Last computed fill width, with height passed as -1; ShowDesktop adds 7 to it on each
        /// unpinned show.
        /// </summary>
        private System.Drawing.Size m_widthFillPanel; //размер панельки на весь экран





        public DesktopExplorerBar(string key)
            : base(key)
        {

        }



        /// <summary>
        /// Collects the Text of each group in collection order, or an empty list when there are
        /// none; the typed range variable casts every group to ClosableExplorerBarGroup.
        /// </summary>
        public List<string> GetOpenGroups()
        {
            List<string> result;
            result = (from ClosableExplorerBarGroup explorerBarGroup in this.Groups
                      select explorerBarGroup.Text).ToList();
            return result;
        }

        protected override void OnGroupAdded(MonoGroupEventArgs e)
        {
            base.OnGroupAdded(e);
            // Runs after the base has added the group, so the single-group check in
            // InitializeDesktopExplorerBar already counts the new one.
            InitializeDesktopExplorerBar();

        }


        protected override void OnGroupRemoved(MonoGroupEventArgs e)
        {
            base.OnGroupRemoved(e);
            // When the last group goes, only the pane's Closed flag is set; the dock area itself
            // is not removed here.
            if (this.Groups.Count == 0)
            {
                MonoDockablePaneBase dockablePaneDesktopExplorerBar = CommonUI.DockManager.DockAreas["DesktopExplorerBar"];
                if (dockablePaneDesktopExplorerBar != null)
                    dockablePaneDesktopExplorerBar.Closed = true;
            }
        }


        #region Dock Events

        /// <summary>
        /// Perform calculation and operation when properties of panel is being change
        /// </summary>
        /// <param name="propChange">PropChangeInfo variable. Contain information about the properties of panel </param>
        private void ExplorerBarPaneSubObjectPropChanged(PropChangeInfo propChange)
        {
            // Reacts only to size changes of the main pane, comparing PropId by its string form.
            if (propChange.PropId.ToString() == "Size")
                DistanceCalculation();
        }



        /// <summary>
        /// Perform calculation and operation when properties of panel is being change
        /// </summary>
        /// <param name="propChange">PropChangeInfo variable. Contain information about the properties of panel </param>
        private void DesktopSubObjectPropChanged(PropChangeInfo propChange)
        {
            // Same size filter, for changes raised by the desktop dock area itself.
            if (propChange.PropId.ToString() == "Size")
                DistanceCalculation();
        }

        /// <summary>
        /// Executes when being expanded navigator panel. Perform calculation
        /// </summary>
        private void ExplorerBarPanelExpanded(object sender, EventArgs e)
        {
            // The flag makes the next ChangeDock resize the pane even when its size already
            // matches.
            m_expandedNavigator = true;
            DistanceCalculation();
        }

        private void ExplorerBarPanelCollapsed(object sender, EventArgs e)
        {

            MonoDockablePaneBase dockablePaneMainExplorerBar = CommonUI.DockManager.DockAreas["MainExplorerBar"];
            MonoDockablePaneBase dockablePaneDesktopExplorerBar = CommonUI.DockManager.DockAreas["DesktopExplorerBar"];
            if (dockablePaneMainExplorerBar != null && dockablePaneDesktopExplorerBar != null)
            {
                // Residual gap at the recorded form width; e.g. form 1200, margins 0, desktop 880,
                // main 300, m_marginOS 30 gives 1200-0-880-300-30+6 = -4, under 5 in magnitude, so
                // the desktop pane is re-fitted.
                int calc = m_mainFormSize.Width - CommonUI.MainForm.Margin.Horizontal - dockablePaneDesktopExplorerBar.ActualSize.Width - dockablePaneMainExplorerBar.ActualSize.Width - m_marginOS + 6;
                if (Math.Abs(calc) < 5)
                    this.ChangeDock();
            }
        }

        #endregion

        /// <summary>
        /// Set parameters to panel. Create if it isn't exist
        /// </summary>
        private void InitializeDesktopExplorerBar()
        {
            // Layout is suspended on both the form and the bar so that creating and sizing the
            // pane is laid out once, in the finally block.
            CommonUI.MainForm.SuspendLayout();
            ExplorerBarManager.DesktopExplorerBar.SuspendLayout();
            try
            {
                // First group: build and register the dock area; otherwise only make the existing
                // area visible again.
                if (!CommonUI.DockManager.DockAreas.Exists(ExplorerBarManager.DESKTOP_EXPLORERBAR_KEY))
                {
                    GetOSName();
                    MonoDockablePaneBase dockablePaneMainExplorerBar = CommonUI.DockManager.DockAreas["MainExplorerBar"];

                    // Removing before adding keeps the handler attached once if this branch runs
                    // again.
                    dockablePaneMainExplorerBar.SubObjectPropChanged -= new SubObjectPropChangeEventHandler(ExplorerBarPaneSubObjectPropChanged);
                    dockablePaneMainExplorerBar.SubObjectPropChanged += new SubObjectPropChangeEventHandler(ExplorerBarPaneSubObjectPropChanged);

                    // Fill width is form width minus main pane width minus the OS margin plus 5;
                    // e.g. 1200 - 300 - 30 + 5 = 875.
                    m_widthFillPanel = new System.Drawing.Size(CommonUI.MainForm.Size.Width - dockablePaneMainExplorerBar.Size.Width - m_marginOS + 5, -1);

                    MonoDockableControlPane paneDesktopExplorerBar = new MonoDockableControlPane(ExplorerBarManager.DESKTOP_EXPLORERBAR_KEY, "Рабочий стол", ExplorerBarManager.DesktopExplorerBar);
                    paneDesktopExplorerBar.Size = m_widthFillPanel;
                    // The bar's own Width is kept equal to the pane width.
                    ExplorerBarManager.DesktopExplorerBar.Width = paneDesktopExplorerBar.Size.Width;


                    // The area gets the pane's key, so lookups by DESKTOP_EXPLORERBAR_KEY, the
                    // StartsWith test in ChangeDock and dap.Panes[dap.Key] in ChangeDock and
                    // ShowDesktop all find this pane.
                    MonoDockAreaPane dap = new MonoDockAreaPane(DockedLocation.DockedRight, paneDesktopExplorerBar.Key);
                    dap.Tag = paneDesktopExplorerBar.Key;
                    dap.Size = m_widthFillPanel;

                    dap.Panes.Add(paneDesktopExplorerBar);

                    dap.SubObjectPropChanged -= new SubObjectPropChangeEventHandler(DesktopSubObjectPropChanged);
                    dap.SubObjectPropChanged += new SubObjectPropChangeEventHandler(DesktopSubObjectPropChanged);

                    CommonUI.DockManager.DockAreas.Add(dap);





                    // The form's resize handler is attached only in this creation branch.
                    CommonUI.MainForm.SizeChanged -= new EventHandler(MainFormSizeChanged);
                    CommonUI.MainForm.SizeChanged += new EventHandler(MainFormSizeChanged);
                }
                else
                {
                    // Locates whichever area holds the desktop pane by the pane key.
                    MonoDockAreaPane dapDesktopExplorerBar = CommonUI.DockManager.DockAreas.
                        All.OfType<MonoDockAreaPane>().FirstOrDefault(d => d.Panes.Exists(ExplorerBarManager.DESKTOP_EXPLORERBAR_KEY));
                    if (dapDesktopExplorerBar != null && !dapDesktopExplorerBar.IsVisible)
                    {
                        dapDesktopExplorerBar.Show();
                    }
                    // With onlyPin true, ShowDesktop only pins a pane that is open but not
                    // visible.
                    ShowDesktop(true);
                }

                // With exactly one group, CollapsedState is flipped and then restored, so its
                // final value is unchanged but the bar passes once through the opposite state.
                if (ExplorerBarManager.DesktopExplorerBar.Groups.Count == 1)
                {
                    bool collapsedState = ExplorerBarManager.DesktopExplorerBar.CollapsedState;
                    ExplorerBarManager.DesktopExplorerBar.CollapsedState = !collapsedState;
                    ExplorerBarManager.DesktopExplorerBar.CollapsedState = collapsedState;
                }
            }
            finally
            {
                // Resumed in reverse order of suspension; Update then repaints the form at once.
                ExplorerBarManager.DesktopExplorerBar.ResumeLayout(true);
                CommonUI.MainForm.ResumeLayout(true);
                CommonUI.MainForm.Update();
            }

        }

        private void DesktopExplorerBar_SizeChanged(object sender, EventArgs e)
        {
            if (m_dockFill)
            {
            }
        }

        /// <summary>
        /// On a double-click of the desktop splitter while the bar is expanded, re-fits the open
        /// desktop pane to the fill width and marks it stuck.
        /// </summary>
        private void UltraDockManager_DoubleClickSplitterBar(object sender, PanesEventArgs e)
        {
            if (e.Panes[0].Key == ExplorerBarManager.DESKTOP_EXPLORERBAR_KEY && ExplorerBarManager.DesktopExplorerBar.CollapsedState == false)
            {
                MonoDockablePaneBase dockablePaneMainExplorerBar = CommonUI.DockManager.DockAreas["MainExplorerBar"];
                if (dockablePaneMainExplorerBar == null)
                    return;

                MonoDockablePaneBase dockablePaneDesktopExplorerBar = CommonUI.DockManager.DockAreas["DesktopExplorerBar"];
                if (dockablePaneDesktopExplorerBar != null && dockablePaneDesktopExplorerBar.Closed == false)
                {

                    m_widthFillPanel = new System.Drawing.Size(CommonUI.MainForm.Size.Width - dockablePaneMainExplorerBar.Size.Width - m_marginOS + 5, -1);

                    System.Drawing.Size size = new System.Drawing.Size(m_widthFillPanel.Width, -1);

                    try
                    {
                        // A negative width occurs when the main pane plus margin is wider than the
                        // form; the resize is skipped then.
                        if (size.Width < 0)
                            return;

                        dockablePaneDesktopExplorerBar.Size = size;
                        m_stickPanel = true;//прикрепленная панель
                    }
                    catch (StackOverflowException)
                    {
                    }
                    catch
                    {
                    }

                }
            }
        }

        /// <summary>
        /// Collapses the desktop bar when a tab is added, provided it has any groups.
        /// </summary>
        private void MainFormAddTab(object sender, EventArgs e)
        {
            if (ExplorerBarManager.DesktopExplorerBar.Groups.Count > 0)
                ExplorerBarManager.DesktopExplorerBar.CollapsedState = true;
        }

        private void MainFormClosedAllTabs(object sender, EventArgs e)
        {
            // The sender is cast to MonoTabbedMdiManager; once its last tab is gone, the desktop
            // bar is expanded again and its pane shown.
            if ((sender as MonoTabbedMdiManager).Tabs.Count == 0)
            {
                if (ExplorerBarManager.DesktopExplorerBar.Groups.Count > 0)
                {
                    try
                    {
                        ExplorerBarManager.DesktopExplorerBar.CollapsedState = false;
                    }
                    catch { }
                }
                ShowDesktop(true);
            }
        }

        private void MainFormSizeChanged(object sender, EventArgs e)
        {
            // While stuck and expanded, the pane is re-fitted first, then the gap bookkeeping runs
            // on the new sizes.
            if (m_stickPanel && !ExplorerBarManager.DesktopExplorerBar.CollapsedState)
                ChangeDock();
            DistanceCalculation();
        }

        private void GetOSName()
        {
            OperatingSystem os = Environment.OSVersion;
            // Major version 5 or lower gives 22, any higher version 30.
            m_marginOS = os.Version.Major <= 5 ? 22 : 30;
        }

        /// <summary>
        /// Makes calculation when resizing
        /// </summary>
        private void DistanceCalculation()
        {
            //отступ левой панели
            MonoDockablePaneBase dockablePaneMainExplorerBar = CommonUI.DockManager.DockAreas["MainExplorerBar"];

            //отступ панельки
            MonoDockAreaPane dapDesktopExplorerBar = CommonUI.DockManager.DockAreas.
                All.OfType<MonoDockAreaPane>().FirstOrDefault(d => d.Panes.Exists(ExplorerBarManager.DESKTOP_EXPLORERBAR_KEY));


            // Both the main pane and the desktop area must exist; otherwise nothing is measured or
            // changed.
            if (dockablePaneMainExplorerBar != null && dapDesktopExplorerBar != null)
            {
                // Only when both panes have reached their requested widths is the gap at the old
                // form width checked and the form size recorded; if ActualSize and Size differ,
                // m_mainFormSize keeps its old value.
                if (dapDesktopExplorerBar.ActualSize.Width == dapDesktopExplorerBar.Size.Width)
                    if (dockablePaneMainExplorerBar.ActualSize.Width == dockablePaneMainExplorerBar.Size.Width)
                    {
                        // Uses +5 where the collapse handler uses +6, so the two tolerances differ
                        // by one pixel.
                        int calc = m_mainFormSize.Width - CommonUI.MainForm.Margin.Horizontal - dapDesktopExplorerBar.ActualSize.Width - dockablePaneMainExplorerBar.ActualSize.Width -
                                m_marginOS + 5;
                        if (Math.Abs(calc) < 5)
                            this.ChangeDock();
                        m_mainFormSize = CommonUI.MainForm.Size;
                    }


                //смещение окон (25 кнопка на форме)
                int distanсe = CommonUI.MainForm.Size.Width - CommonUI.MainForm.Margin.Horizontal - dockablePaneMainExplorerBar.Size.Width - dapDesktopExplorerBar.Size.Width - m_marginOS + 5;

                // Free space at the current form size; e.g. 1200 - 0 - 300 - 880 - 30 + 5 = -5
                // means the panes overlap, so the desktop pane is re-fitted.
                if (distanсe < 0)
                {

                    this.ChangeDock();

                }
                else if (distanсe != 0 && m_stickPanel)
                {
                    // A stuck pane with any nonzero gap is re-fitted so it keeps following the
                    // form.
                    this.ChangeDock();

                    // Recomputed because ChangeDock may have changed the desktop size. Afterwards
                    // a gap over 5 on an expanded pane whose actual width is not 23 unsticks it,
                    // and a gap under 10 in magnitude sticks it again, the latter winning.
                    distanсe = CommonUI.MainForm.Size.Width - CommonUI.MainForm.Margin.Horizontal - dockablePaneMainExplorerBar.Size.Width - dapDesktopExplorerBar.Size.Width - m_marginOS + 5;

                }

                //проверка подвижности боковой панели по расстоянию до основной
                if (distanсe > 5 && !ExplorerBarManager.DesktopExplorerBar.CollapsedState)
                    if (dapDesktopExplorerBar.ActualSize.Width != 23)
                        m_stickPanel = false;


                //смотрим где делитель. Либо крепим рабочий стол заново
                if (Math.Abs(distanсe) < 10)
                    m_stickPanel = true;

            }
        }

        /// <summary>
        /// Method for determining and changing pane size
        /// </summary>
        private void ChangeDock()
        {
            //отступ левой панели
            MonoDockablePaneBase dockablePaneMainExplorerBar = CommonUI.DockManager.DockAreas["MainExplorerBar"];
            // Without the main pane there is no width to subtract, so nothing is resized.
            if (dockablePaneMainExplorerBar == null)
                return;

            //прикрепленная рабочего стола
            foreach (MonoDockAreaPane dap in CommonUI.DockManager.DockAreas)
            {
                // Areas without panes are skipped before the pane lookup.
                if (dap.Panes.Count == 0)
                    continue;

                //рабочий стол
                if (!dap.Closed && dap.Key.StartsWith("DesktopExplorerBar"))
                {
                    // Pane is fetched by the area's own key, which works because area and pane
                    // share the key at creation.
                    MonoDockablePaneBase dockablePaneDesktopExplorerBar = dap.Panes[dap.Key];

                    //размеры панели на весь экран
                    if (!dockablePaneDesktopExplorerBar.Closed)
                    {
                        // Same fill formula as at creation, using the current form and main pane
                        // sizes.
                        m_widthFillPanel = new System.Drawing.Size(CommonUI.MainForm.Size.Width - dockablePaneMainExplorerBar.Size.Width - m_marginOS + 5, -1);

                        System.Drawing.Size sizeNav = new System.Drawing.Size(m_widthFillPanel.Width, -1);
                        try
                        {
                            // A negative width returns from the whole method, so any later areas
                            // in the loop are not visited.
                            if (sizeNav.Width < 0)
                                return;

                            if (ExplorerBarManager.DesktopExplorerBar.CollapsedState == false)
                            {
                                // The size is set only when it differs, so an already fitted pane
                                // is left untouched.
                                if (dockablePaneDesktopExplorerBar.Size != sizeNav)
                                {
                                    dockablePaneDesktopExplorerBar.Size = sizeNav;
                                    dap.Size = sizeNav;
                                    m_stickPanel = true;
                                }
                            }

                            // After an expand, the size is reapplied unconditionally, once,
                            // because the flag is cleared here.
                            if (m_expandedNavigator == true && ExplorerBarManager.DesktopExplorerBar.CollapsedState == false)
                            {
                                m_expandedNavigator = false;
                                dockablePaneDesktopExplorerBar.Size = sizeNav;
                                dap.Size = sizeNav;
                                m_stickPanel = true;
                            }

                        }
                        catch (StackOverflowException)
                        {
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Show desktop
        /// </summary>
        /// <param name="onlyPin"></param>
        public void ShowDesktop(bool onlyPin)
        {
            // With no groups there is nothing to show.
            if (ExplorerBarManager.DesktopExplorerBar.Groups.Count == 0)
                return;

            //прикрепленная рабочего стола
            MonoDockAreaPane dapDesktopExplorerBar = CommonUI.DockManager.DockAreas.
                        All.OfType<MonoDockAreaPane>().FirstOrDefault(d => d.Panes.Exists(ExplorerBarManager.DESKTOP_EXPLORERBAR_KEY));
            if (dapDesktopExplorerBar != null)
            {
                MonoDockablePaneBase dockablePaneDesktopExplorerBar = dapDesktopExplorerBar.Panes[dapDesktopExplorerBar.Key];

                // Only a pane that is open but not visible is pinned; with onlyPin false it is
                // then unpinned and set to the stored fill width plus 7, and that wider value is
                // kept for the next call.
                if (!dockablePaneDesktopExplorerBar.Closed && !dockablePaneDesktopExplorerBar.IsVisible)
                {
                    dapDesktopExplorerBar.Pin();
                    if (onlyPin == false)
                    {
                        dapDesktopExplorerBar.Unpin();
                        m_widthFillPanel = new System.Drawing.Size(m_widthFillPanel.Width + 7, -1);
                        dockablePaneDesktopExplorerBar.Size = m_widthFillPanel;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the group created by the base unchanged.
        /// </summary>
        public override ClosableExplorerBarGroup AddGroup(string name, string key, MonoControls.MonoControl control, bool closable)
        {
            ClosableExplorerBarGroup result = base.AddGroup(name, key, control, closable);
            return result;
        }

        /// <summary>
        /// Acts only when the bar is collapsed or newDesktop is set: expands it, then re-fits
        /// through ChangeDock when DockFill is on, or applies the given width otherwise.
        /// </summary>
        public void Expanded(int width, bool newDesktop)
        {
            if (CollapsedState || newDesktop)
            {
                CollapsedState = false;
                if (this.DockFill)
                {
                    this.ChangeDock();
                }
                else
                {
                    // The size handler is detached around the width change so setting Width does
                    // not run it, then reattached.
                    ExplorerBarManager.DesktopExplorerBar.SizeChanged -= new EventHandler(DesktopExplorerBar_SizeChanged);
                    ExplorerBarManager.DesktopExplorerBar.Width = width;
                    ExplorerBarManager.DesktopExplorerBar.SizeChanged += new EventHandler(DesktopExplorerBar_SizeChanged);
                }
            }
        }
        public delegate void SelectGroupHandler(Guid key);
    }
}
