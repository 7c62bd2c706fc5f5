/*
 * Hosts the toolbars of one dock area, docked on a side or filling the space when floating. Main
 * menu bars are stacked in an upper box, and other toolbars are packed left to right in a row
 * below. The DockedPosition property is translated into a MonoDockStyle. The area grows to at
 * least 30 pixels across its docking direction when a visible toolbar arrives, and shrinks to 0
 * when the last one leaves. A ToolbarsManager can be attached only once and is told about the area
 * when it is set.
 */
using System;
using System.Collections.Generic;
using Gtk;

namespace Allabex.Core.MonoControls.ToolBar
{
    public class ToolbarsDockArea : MonoControl
    {
        private ToolbarsManager m_toolbarsManager;
        private DockedPosition m_dockedPosition = DockedPosition.Floating;
        private VBox mainBox;
        private VBox mainMenuBox;
        private HBox toolbarsBox;

        public ToolbarsDockArea()
        {
            this.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
            
            // Vertical stack, from the top: main menu bars, the toolbar row, and a 1-by-1 spacer
            // box.
            this.mainBox = new VBox(false, 0){ Visible = true };
            HBox superiorBox = new HBox(false, 0);
            HBox invisibleBox = new HBox(false, 0);
            const int dummySpace = 1;
            Box logoBox;
            HBox dummyBox = new HBox(false, 0) {HeightRequest = dummySpace, WidthRequest = 1};
            logoBox = dummyBox;

            // Homogeneous with 3 pixels of spacing, so several main menu bars get equal heights.
            mainMenuBox = new VBox(true, 3);
            toolbarsBox = new HBox(false, 0);
            // The toolbar row does not expand, while the empty box after it takes the leftover
            // width, which keeps the toolbars packed at the left.
            superiorBox.PackStart(this.toolbarsBox, false, false, 0);
            superiorBox.PackStart(invisibleBox, true, true, 0);
            this.mainBox.PackStart(this.mainMenuBox, false, false, 0);
            this.mainBox.PackStart(superiorBox, true, true, 0);
            this.mainBox.PackStart(logoBox, false, false, 0);
            this.Add(this.mainBox);
        }

        #region Properties
        public ToolbarsManager ToolbarsManager
        {
            get 
            {
                return m_toolbarsManager;
            }
            set
            {
                // A second, different manager is refused. Setting null or the same manager is
                // allowed, and any non-null value calls DockAreaInitialized again.
                if (value != null &&
                    this.m_toolbarsManager != null &&
                    this.m_toolbarsManager != value)
                {
                    throw new NotSupportedException();
                }
                
                this.m_toolbarsManager = value;

                if(m_toolbarsManager != null)
                {
                    m_toolbarsManager.DockAreaInitialized(this);
                }
            }
        }

        public DockedPosition DockedPosition
        {
            get 
            {
                return m_dockedPosition;
            }
            set 
            {
                m_dockedPosition = value;

                this.Initialize(m_dockedPosition);
            }
        }
        #endregion Properties

        internal void Initialize(DockedPosition dockedPosition)
        {
            // Floating maps to Fill. Any value outside the five listed raises
            // ArgumentOutOfRangeException, after the field has already been set.
            m_dockedPosition = dockedPosition;

            switch (dockedPosition)
            {
                case DockedPosition.Top:
                    this.Dock = MonoDockStyle.Top;
                    break;
                case DockedPosition.Bottom:
                    this.Dock = MonoDockStyle.Bottom;
                    break;
                case DockedPosition.Left:
                    this.Dock = MonoDockStyle.Left;
                    break;
                case DockedPosition.Right:
                    this.Dock = MonoDockStyle.Right;
                    break;
                case DockedPosition.Floating:
                    this.Dock = MonoDockStyle.Fill;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        internal void AddToolbar(Toolbar toolbar, bool restoreOldPosition)
        {
            if (toolbar.IsMainMenuBar)
            {
                mainMenuBox.PackStart(toolbar.ToolbarWidget, true, true, 0);
            }
            else
            {
                // Other toolbars are detached from any earlier parent before they join the row.
                if (toolbar.ToolbarWidget.Parent != null)
                {
                    (toolbar.ToolbarWidget.Parent as Container).Remove(toolbar.ToolbarWidget);
                }
                toolbarsBox.PackStart(toolbar.ToolbarWidget, true, true, 0);
            }
            // Only visible toolbars grow the area. Top and Bottom areas get at least 30 pixels of
            // height, while Left, Right and Floating areas get at least 30 of width. An area that
            // is already larger keeps its size.
            if(toolbar.Visible)
            {
                // Si al agregar la barra debo hacer visible el dock area le doy un tamaño
                // mayor que 0.
                if (this.DockedPosition == DockedPosition.Top || this.DockedPosition == DockedPosition.Bottom)
                {
                    if (this.Height < 30) this.Height = 30;
                } else
                {
                    if (this.Width < 30) this.Width = 30;
                }
            }
        }

        internal void RemoveToolbar(Toolbar toolbar)
        {
            Container parent = toolbar.ToolbarWidget.Parent as Container;
            parent.Remove(toolbar.ToolbarWidget);
            // The area collapses only when both the main menu box and the toolbar row are empty:
            // to 0 height for Top or Bottom, and to 0 width otherwise.
            if(mainMenuBox.Children.Length == 0 &&
               toolbarsBox.Children.Length == 0)
            {
                // Si ya no hay más barras dentro del dock area, debo ocultarlo
                // ya que no se si puedo hacer visible = false.
                if (this.DockedPosition == DockedPosition.Top || this.DockedPosition == DockedPosition.Bottom)
                {
                    this.Height = 0;
                } else
                {
                    this.Width = 0;
                }
            }
        }
    }
}
