/*
 * Shows MDI pages as a row of tab headers above a content area, plus a plain colored box that
 * replaces both when no pages remain and HideOnEmpty is set. AddTab hooks a page's header events
 * to this widget, gives the page index Count and makes it the only visible page. A header click
 * runs the same show/hide loop, and the close button leads to RemoveTab. RemoveTab asks the form
 * inside the page whether it may close; only then does it unhook the page, move later indices down
 * by one and raise the closed events. DetachTab does the same bookkeeping without asking the form.
 * The page list and each page's Index must stay in step, because neighbours are chosen by Index.
 */
using System;
using System.Collections.Generic;

using Gdk;

using GLib;

using Gtk;

using Action = System.Action;
using Color = Gdk.Color;

namespace Allabex.Core.MonoControls.Mdi
{
    /// <summary>
    /// Packs three children from top to bottom: the header strip, the white content box and the
    /// empty box. HideEmpty and ShowNonEmpty decide which of the last two is shown.
    /// </summary>
    internal class MdiTabWidget : VBox
    {
        /// <summary>
        /// Header strip; each page's header EventBox is added here in page order.
        /// </summary>
        private readonly LineContainer m_tabsContainer;
        private readonly EventBox m_eventBox;
        /// <summary>
        /// Holds every page's Container, but only the active page's container is Visible with
        /// NoShowAll cleared.
        /// </summary>
        private readonly VBox m_contentContainer;
        /// <summary>
        /// Pages in order. Each page's Index is kept equal to its position here, and the remove
        /// paths renumber the pages after a removal.
        /// </summary>
        private readonly List<MdiTabPage> m_tabsDictionary;

       private Color m_emptyColor = System.Drawing.SystemColors.AppWorkspace.ToGdkColor();

        public MdiTabPage[] Pages
        {
            get
            {
                // ToArray returns a new copy on each read, so callers such as RemoveTab index a
                // snapshot that later list changes don't touch.
                return m_tabsDictionary.ToArray();
            }
        }

        private readonly EventBox m_emptyBox;

        private bool m_hideOnEmpty;

        public bool HideOnEmpty
        {
            get
            {
                return m_hideOnEmpty;
            }

            set
            {
                // Only an actual change does anything. Turning the flag on hides the strip and
                // content only if there are no pages right now; turning it off shows them again.
                if (value != m_hideOnEmpty)
                {
                    m_hideOnEmpty = value;
                    if (value)
                    {
                        HideEmpty();
                    }
                    else
                    {
                        ShowNonEmpty();
                    }
                }
            }
        }

        public Color EmptyColor
        {
            get
            {
                return m_emptyColor;
            }

            set
            {
                // The color is stored and applied only while HideOnEmpty is true; at other times
                // the assignment has no effect.
                if (m_hideOnEmpty)
                {
                    m_emptyColor = value;
                    m_emptyBox.ModifyBg(StateType.Normal, m_emptyColor);
                }
            }
        }

        private readonly MonoControl m_owner;

        public MonoControl Owner
        {
            get
            {
                return m_owner;
            }
        }

        internal MdiTabWidget(MonoControl owner)
        {
            m_owner = owner;

            // NoShowAll keeps a ShowAll on an ancestor from revealing the empty box until
            // HideEmpty clears the flag.
            m_emptyBox = new EventBox
            {
                Visible = false,
                NoShowAll = true
            };

            m_emptyBox.ModifyBg(StateType.Normal, m_emptyColor);

            m_tabsContainer = new LineContainer {ShadowType = ShadowType.None, Width = 25};

            m_tabsContainer.HorizontalContainer.BorderWidth = 0;
            m_tabsContainer.VerticalContainer.BorderWidth = 0;
            m_tabsContainer.InnerViewport.ShadowType = ShadowType.None;
            m_tabsContainer.InnerViewport.ModifyBg(StateType.Normal, new Color(191, 219, 255));


            
            // Draws a gray rule along the top of the header strip on every expose.
            m_tabsContainer.ExposeEvent += TabsContainerExposeEvent;
            // Создание коллекции страниц
            m_tabsDictionary = new List<MdiTabPage>();
            
            m_eventBox = new EventBox();
            m_eventBox.ModifyBg(StateType.Normal, new Color(255, 255, 255));

            m_contentContainer = new VBox(false, 0);

            m_eventBox.Add(m_contentContainer);

            // The strip takes only its requested height. The content box and the empty box both
            // expand to fill the rest, and only one of them is visible at a time.
            PackStart(m_tabsContainer, false, true, 0);

            PackStart(m_eventBox, true, true, 0);
            PackStart(m_emptyBox, true, true, 0);
        }      

        private void TabsContainerExposeEvent(object o, ExposeEventArgs args)
        {
            Gdk.Window window = args.Event.Window;
            Rectangle area = args.Event.Area;
        
            using (var gc = new Gdk.GC(window))
            {
                gc.RgbFgColor = new Color(160,160,160);
                // The line starts at the exposed area's left edge and runs to the widget's full
                // width at y 0, so an expose that starts at x 40 draws from 40 to the right edge.
                window.DrawLine(gc, area.X, 0, Allocation.Width, 0);
            }
        }

        public void AddTab(MdiTabPage mdiTab)
        {
            // A page this widget already owns is ignored, so adding it twice creates no second
            // header or handler. Index is read from Count before the Add, so the first page gets 0
            // and the second gets 1.
            if (mdiTab.Owner != this)
            {
                mdiTab.Owner = this;
                mdiTab.Index = m_tabsDictionary.Count;

                mdiTab.Header.ButtonPressEvent += HeaderPressEvent;
                mdiTab.Header.CloseButtonClicked += HandleCloseButtonClicked;

                // Every existing page is deactivated and hidden so that the new page becomes the
                // single active, visible one. NoShowAll stops ShowAll from revealing the hidden
                // pages.
                foreach (MdiTabPage page in m_tabsDictionary)
                {
                    page.Header.EventBox.State = StateType.Normal;
                    page.Container.Visible = false;
                    page.Container.NoShowAll = true;
                }

                mdiTab.Header.EventBox.State = StateType.Active;
                // NoShowAll is cleared before Visible is set, so the new page actually shows.
                mdiTab.Container.NoShowAll = false;
                mdiTab.Container.Visible = true;

                m_tabsDictionary.Add(mdiTab);

                m_tabsContainer.Add(mdiTab.Header.EventBox);
                m_contentContainer.PackStart(mdiTab.Container);


                ShowNonEmpty();
            }
        }

        public void RemoveTab(MdiTabPage mdiTab)
        {
            // Closing works only through the hosted form: the container's child must be a MonoBin
            // whose Owner is a MonoForm. With any other content, nothing is removed.
            if (mdiTab.Owner == this)
            {
                Widget child = mdiTab.Container.Child;

                if(child != null && child is MonoControl.MonoBin)
                {
                    var form = ((MonoControl.MonoBin)child).Owner as MonoForm;
                    if(form != null)
                    {
                        // The page is taken out only when FireClosingEvents returns false; a true
                        // result leaves the tab where it is.
                        if(!form.FireClosingEvents(MonoCloseReason.MdiFormClosing, false))
                        {
                            mdiTab.Owner = null;

                            // The neighbour is found by Index in a Pages snapshot that still
                            // contains the closing page. With pages 0 to 2, closing 1 activates 2,
                            // closing 2 activates 1, and closing a sole page activates nothing.
                            if(mdiTab.Index + 1 < Pages.Length)
                            {
                                Pages[mdiTab.Index + 1].Active = true;
                            }
                            else if(mdiTab.Index - 1 >= 0)
                            {
                                Pages[mdiTab.Index - 1].Active = true;
                            }

                            // Later pages move down by one, so Index still matches list position
                            // after the Remove below.
                            foreach(MdiTabPage page in m_tabsDictionary)
                            {
                                if(page.Index > mdiTab.Index)
                                {
                                    page.Index -= 1;
                                }
                            }

                            // -1 marks a page that belongs to no widget.
                            mdiTab.Index = -1;
                            mdiTab.Header.ButtonPressEvent -= HeaderPressEvent;
                            mdiTab.Header.CloseButtonClicked -= HandleCloseButtonClicked;

                            mdiTab.Header.EventBox.State = StateType.Normal;

                            mdiTab.Container.Visible = false;
                            mdiTab.Container.NoShowAll = true;
                            m_tabsDictionary.Remove(mdiTab);
                            m_tabsContainer.Remove(mdiTab.Header.EventBox);
                            m_contentContainer.Remove(mdiTab.Container);

                            // Closed events fire only after the page has left both containers.
                            form.FireClosedEvents(MonoCloseReason.MdiFormClosing);
                        }
                    }
                }
                
                // This also runs when the close was refused or no form was found; HideEmpty does
                // nothing unless the list is empty.
                if (HideOnEmpty)
                {
                    HideEmpty();
                }
            }
        }

        /// <summary>
        /// Takes out the page of a form that has closed by itself, without raising the form's
        /// closing events again; the next page (or the previous one) becomes active.
        /// </summary>
        internal void DetachTab(MdiTabPage mdiTab)
        {
            if (mdiTab.Owner != this)
                return;

            // Read before anything changes, because only an active page passes activation on to
            // another page.
            bool wasActive = mdiTab.Header.Active;
            mdiTab.Owner = null;
            m_tabsDictionary.Remove(mdiTab);

            // mdiTab.Index still holds the old position here; it is set to -1 only further down.
            foreach (MdiTabPage page in m_tabsDictionary)
            {
                if (page.Index > mdiTab.Index)
                    page.Index -= 1;
            }

            mdiTab.Header.ButtonPressEvent -= HeaderPressEvent;
            mdiTab.Header.CloseButtonClicked -= HandleCloseButtonClicked;
            m_tabsContainer.Remove(mdiTab.Header.EventBox);
            m_contentContainer.Remove(mdiTab.Container);

            if (wasActive && m_tabsDictionary.Count > 0)
                m_tabsDictionary[Math.Min(mdiTab.Index, m_tabsDictionary.Count - 1)].Active = true;

            mdiTab.Index = -1;

            if (HideOnEmpty)
                HideEmpty();
        }

        private void HideEmpty()
        {
            // Swaps the strip and content for the empty box only when no pages remain.
            if (Pages.Length == 0)
            {
                m_tabsContainer.Visible = false;
                m_tabsContainer.NoShowAll = true;

                m_eventBox.Visible = false;
                m_eventBox.NoShowAll = true;

                m_emptyBox.NoShowAll = false;
                m_emptyBox.Visible = true;
            }
        }

        private void ShowNonEmpty()
        {
            // NoShowAll on either box shows that HideEmpty hid it. Only then are both boxes shown
            // again and the empty box hidden.
            if(m_tabsContainer.NoShowAll || m_eventBox.NoShowAll)
            {
                m_tabsContainer.NoShowAll = false;
                m_tabsContainer.Visible = true;

                m_eventBox.NoShowAll = false;
                m_eventBox.Visible = true;

                m_emptyBox.Visible = false;
                m_emptyBox.NoShowAll = true;
            }
        }

        private void HandleCloseButtonClicked(object sender, EventArgs e)
        {
            // The sender is the header that raised CloseButtonClicked, and its MdiTabPage leads to
            // the page to remove.
            RemoveTab(((TabPageHeader) sender).MdiTabPage);
        }

        private void HeaderPressEvent(object sender, ButtonPressEventArgs args)
        {
            var header = (TabPageHeader) sender;

     
                // Any button press on a header activates its page and hides all others, using the
                // same state and visibility flags as AddTab.
                foreach (MdiTabPage page in m_tabsDictionary)
                {

                    if (page.Header != header)
                    {
                        page.Header.EventBox.State = StateType.Normal;
                        page.Container.Visible = false;
                        page.Container.NoShowAll = true;
                    }
                    else
                    {
                        page.Header.EventBox.State = StateType.Active;
                        page.Container.NoShowAll = false;
                        page.Container.Visible = true;
                    }
                }
        }
    }
}
