/*
 * Combines a main grid and a detail list in a horizontal splitter. The grid fills the first panel;
 * an expander holding the detail list in a scrolled window sits in the second. Selecting a column
 * in the main grid adds it to the detail list. DetailsVisible shows or hides the second panel with
 * its sizer, and activating the expander either restores a remembered panel height or saves the
 * current one and shrinks the panel.
 */
using System;
using System.ComponentModel;
using Gtk;
using Allabex.Core.MonoControls.SplitContainer.Widgets;


namespace Allabex.Core.MonoControls.Grid
{
	public class MonoDetalizedGridControl : MonoControl
    {
        private Expander m_expanderDetalization;
        private HSplitter m_hSplitter;
        private MonoDetalizedGrid m_gridDetalization;
        private MonoGridControl m_mainGrid;

        public MonoDetalizedGridControl()
        {
            // Must run first, because the DetailsVisible setter below uses the splitter created
            // here.
            InitializeComponent();
            DetailsVisible = true;
            ProfileEnabled = true;
        }

        [Description("Ключ профиля")]
        public string ProfileKey { get; set; }

        [Description("Основной грид")]
        public MonoGridControl Grid
        {
            get
            {
                return m_mainGrid;
            }
        }

        [Description("Грид детализации")]
        public MonoDetalizedGrid GridDetails
        {
            get
            {
                return m_gridDetalization;
            }
            
        }

        [Description("Видимость панели грида детализации"), DefaultValue(true)]
        public bool DetailsVisible
        {
            get { return m_allowDetalization; }
            set
            {
                m_allowDetalization = value;
                // Panel and sizer are shown first, then their children with ShowAll, because Show
                // alone leaves hidden children hidden.
                if (value)
                {
                    m_hSplitter.Panel2.Show();
                    m_hSplitter.Sizer.Show();
                    if (m_hSplitter.Panel2.Child != null)
                        m_hSplitter.Panel2.Child.ShowAll();
                    if (m_hSplitter.Sizer.Child != null)
                        m_hSplitter.Sizer.Child.ShowAll();
                }
                else
                {
                    // Hidden the same way, children included.
                    m_hSplitter.Panel2.Hide();
                    m_hSplitter.Sizer.Hide();
                    if (m_hSplitter.Panel2.Child != null)
                        m_hSplitter.Panel2.Child.HideAll();
                    if (m_hSplitter.Sizer.Child != null)
                        m_hSplitter.Sizer.Child.HideAll();
                }
            }
        }
        bool m_allowDetalization;


        [Description("Развернутость панели грида детализации"), DefaultValue(true)]
        public bool DetailsExpanded
        {
            get
            {
                return m_expanderDetalization.Expanded;
            }
            set
            {
                m_expanderDetalization.Expanded = value;
            }
        }

        [Description("Профиль разрешен"), DefaultValue(true)]
        public bool ProfileEnabled { get; set; }

        /// <summary>
        /// The detail grid is built with the main grid so it can follow the active row, wrapped in
        /// a scrolled window inside the expander. The main grid's Bin goes to the first splitter
        /// panel, which expands, and the expander to the second, which does not.
        /// </summary>
        private void InitializeComponent()
        {
            m_hSplitter = new HSplitter();

            m_expanderDetalization = new Expander("Детализация");
            m_expanderDetalization.Activated += ExpanderDetalizationActivated;

            m_mainGrid = new MonoGridControl() { Visible = true };
            m_mainGrid.ColumnSelected += mainGrid_ColumnSelected;

            m_gridDetalization = new MonoDetalizedGrid(m_mainGrid);

            var sw = new ScrolledWindow() {m_gridDetalization.Bin}; 

            m_expanderDetalization.Add(sw);

            m_hSplitter.Add1(m_mainGrid.Bin, true, true);
            m_hSplitter.Add2(m_expanderDetalization, false, false);

            Add(m_hSplitter);
        }

        void mainGrid_ColumnSelected(object sender, MonoColumnEventArgs e)
        {
            m_gridDetalization.AddWatch(e.Column);
        }

        /// <summary>
        /// Height given back to the detail panel; 100 until it is first saved.
        /// </summary>
        private int m_detalizedContainerHeight = 100;
        void ExpanderDetalizationActivated(object sender, EventArgs e)
        {
            var expander = ((Expander) sender);
            // When Expanded is true, the saved height is requested again. Otherwise the current
            // height is saved and the panel shrinks to 20 pixels. Example: a 150-pixel panel saves
            // 150 and requests 20, and the next expanded activation requests 150.
            if (expander.Expanded)
            {
                // A saved height of zero is not applied, leaving the current request as it is.
                if (m_detalizedContainerHeight != 0)
                    m_hSplitter.Panel2.HeightRequest = m_detalizedContainerHeight;
            }
            else
            {
                m_detalizedContainerHeight = m_hSplitter.Panel2.Allocation.Height;
                m_hSplitter.Panel2.HeightRequest = 20;
            }
        }

        public void LoadProfile()
		{
		}

        public void SaveProfile()
		{
		}

        public void ClearProfile()
		{
		}
    }

}
