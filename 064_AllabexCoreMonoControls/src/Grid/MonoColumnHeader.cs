/*
 * Builds and maintains the header widget of one grid column: a VBox holding a row with the caption
 * label, a sigma toggle button and a sort indicator, with a label below that shows the column's
 * sum. The header listens to the grid's cell-change event and to the toggle button's relief
 * property. A Normal relief means the sum is on, and both paths recompute it over the data rows.
 * Filter text and filter type are held here, and changing the type makes the grid's filtered model
 * re-evaluate its rows. The popup form for changing the filter is created on first use and then
 * reused.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Gtk;
using Allabex.Core.MonoControls.Grid.Forms;
using Allabex.Core.MonoControls.Grid.Renderers;
using Allabex.Core.MonoControls.Utils;
using Color = Gdk.Color;
using Image = Gtk.Image;
using Font = System.Drawing.Font;
using Allabex.Core.MonoControls.Shared;
using System.Drawing;
using Gdk;
using Pango;

namespace Allabex.Core.MonoControls.Grid
{
    public class MonoColumnHeader : SubObjectBase
    {
        /// <summary>
        /// Owning column; the header reads its grid, type, key and tree view column through it.
        /// </summary>
        private MonoGridColumn m_column;

        internal VBox VBox;

        //header of column display parts
        private HBox m_headerBox = null;
        /// <summary>
        /// The button's relief style, not its Active state, drives the sum: ReliefChanged and
        /// GridCellValueChanged both test for ReliefStyle.Normal.
        /// </summary>
        internal ToggleButton AutosumButton = null;
        private SortBox m_sortBox = null;
        private Label m_label = null;

        //view
        private Label m_autosumLabel = null;

        internal MonoGridColumn Column
        {
            get { return m_column; }
        }

        /// <summary>
        /// Filter text is stored with the "f_" prefix; it starts as the bare prefix, meaning no
        /// filter text yet.
        /// </summary>
        private string m_filter = "f_";

        #region Properties

        public SortBox SortBox
        {
            get { return m_sortBox; }
        }

        public string Filter
        {
            get
            {
                return m_filter;
            }
            set
            {
                // The comparison uses the prefixed form, so setting the same text again does
                // nothing; setting "abc" stores "f_abc", and the getter returns "f_abc", not
                // "abc".
                if (m_filter != "f_" + value)
                {
                    m_filter = "f_" + value;
                }
            }
        }

        private MonoFilterType m_filterType;
        public MonoFilterType FilterType
        {
            get { return m_filterType; }
            set
            {
                m_filterType = value;
                // Refilter makes the grid's TreeModelFilter test every row again, so the new
                // comparison takes effect at once.
                m_column.Grid.TreeModelFilter.Refilter();
            }
        }

        public string Caption
        {
            // LabelProp carries the markup set by the setter, so tags are stripped to give back
            // plain caption text.
            get { return Allabex.Core.MonoControls.Utils.HtmlRemoval.StripTagsCharArray(m_label.LabelProp); }
            // LabelProp gets the raw value first, then Markup replaces the shown text with the
            // value wrapped in the header colour span; any Pango markup inside the caption is
            // rendered as markup.
            set { m_label.LabelProp = value; m_label.Markup = "<span color='#405E83'>" + value + "</span>"; }
        }
        public bool Visible
        {
            get
            {
                return m_column.TreeViewColumn.Visible;
            }
            set
            {
                m_column.TreeViewColumn.Visible = value;
            }
        }


        private bool m_showFilter = false;
        internal bool ShowFilter
        {
            get
            {
                return m_showFilter;
            }
            set
            {
                if (value != m_showFilter)
                {
                    m_showFilter = value;
                    if (value) this.VBox.ShowAll(); else this.VBox.ShowAll();
                }
            }
        }
        #endregion Properties

        public MonoColumnHeader(MonoGridColumn column)
        {
            // Root container, with the caption row on top and the sum label beneath it.
            VBox = new VBox { Visible = true };

            m_column = column;
            this.m_column.Grid.CellChange += GridCellValueChanged;

            // Numeric columns start with an exact-match filter, all others with substring
            // matching.
            m_filterType = Allabex.Core.MonoControls.Shared.Utils.IsNumeric(this.m_column.Type) ? MonoFilterType.Equals : MonoFilterType.Contains;

            m_headerBox = new HBox();

            m_label = new Label();
            m_label.UseMarkup = true;
            // DefaultHeaderCaption reads m_column, so the column must be assigned before this
            // line.
            m_label.LabelProp = this.DefaultHeaderCaption;
            m_label.Markup = "<span color='#405E83'>" + this.DefaultHeaderCaption + "</span>";
            m_label.Xalign = 0;
            m_label.Yalign = 0.5f;
            m_label.Visible = true;
            m_label.NoShowAll = false;

            m_autosumLabel = new Label();
            // NoShowAll keeps the sum label hidden when the VBox gets ShowAll; it is cleared only
            // when a sum is displayed.
            m_autosumLabel.NoShowAll = true;
            m_autosumLabel.Visible = false;
            m_autosumLabel.UseMarkup = true;

            var sigmaPb = new Image();
            sigmaPb.Pixbuf = Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.sigma.png");
            sigmaPb.Visible = true;

            AutosumButton = new ToggleButton();
            AutosumButton.HeightRequest = 20;
            AutosumButton.WidthRequest = 20;
            AutosumButton.Relief = ReliefStyle.None;
            // NoShowAll keeps the sigma button out of ShowAll; GridCellValueChanged does nothing
            // while the button is hidden.
            AutosumButton.NoShowAll = true;

            // Listens for changes of the relief property rather than the toggled signal;
            // ReliefChanged turns the sum on for Normal and off for None.
            AutosumButton.AddNotification("relief", ReliefChanged);
            AutosumButton.Data.Add(TagSerializationName, "Autosum");
            AutosumButton.Add(sigmaPb);

            // Sort indicator starts at index 0 and, like the sum button, is excluded from ShowAll.
            this.m_sortBox = new SortBox(0) { NoShowAll = true };

            m_headerBox.PackStart(m_label, true, true, 4);
            m_headerBox.PackStart(AutosumButton, false, false, 0);
            m_headerBox.PackStart(m_sortBox, false, false, 0);

            var filterButtonImage = ImageByFilterType();
            filterButtonImage.Visible = true;
            VBox.PackStart(m_headerBox, true, true, 0);
            VBox.PackStart(m_autosumLabel, false, false, 0);

            // The ShowFilter setter acts only when the grid's flag differs from the initial false.
            ShowFilter = column.Grid.AllowRowFiltering;
        }

        private void GridCellValueChanged(object sender, MonoCellEventArgs e)
        {
            // Recomputes only while the sum is switched on: the button must be shown and its
            // relief must be Normal.
            if (AutosumButton.Visible && AutosumButton.Relief == ReliefStyle.Normal)
            {
                var sum = Column.Grid.Rows.Where(row => row.IsDataRow && !(row.Cells[Column].Value is DBNull)).Sum(row => Convert.ToDouble(row.Cells[Column].Value));

                // Size 8192 is in Pango units of 1/1024 point, so the text is 8 pt. The format
                // groups thousands and keeps two decimals: 1234.5 shows as Σ = 1,234.50, with the
                // current culture's separators.
                this.m_autosumLabel.Markup = "<span color='blue' size='8192'><b>Σ = " + sum.ToString("##,###,##0.00") + "</b></span>";
                // NoShowAll is cleared before Visible is set, so later ShowAll calls on the header
                // keep the label shown.
                m_autosumLabel.NoShowAll = false;
                m_autosumLabel.Visible = true;
            }
        }

        private MonoFormChangeFilter m_formChangeFilter;

        /// <summary>
        /// Only None and Normal are handled; any other relief style leaves the label as it is.
        /// </summary>
        private void ReliefChanged(object sender, GLib.NotifyArgs args)
        {
            switch (((ToggleButton)sender).Relief)
            {
                case ReliefStyle.None:
                    {
                        this.m_autosumLabel.Visible = false;
                        m_autosumLabel.NoShowAll = true;
                        return;
                    }
                case ReliefStyle.Normal:
                    {
                        // Same calculation as in GridCellValueChanged, run when the sum is
                        // switched on so the label is filled before any cell changes.
                        var sum = Column.Grid.Rows.Where(row => row.IsDataRow && !(row.Cells[Column].Value is DBNull)).Sum(row => Convert.ToDouble(row.Cells[Column].Value));

                        this.m_autosumLabel.Markup = "<span color='blue' size='8192'><b>Σ = " + sum.ToString("##,###,##0.00") + "</b></span>";
                        m_autosumLabel.NoShowAll = false;
                        m_autosumLabel.Visible = true;
                        return;
                    }
            }
        }

        private void FilterButtonClicked(object sender, EventArgs e)
        {
            var selectedWidget = ((Button)sender);
            var alloc = selectedWidget.Allocation;

            // Created once per header and reused on every later click.
            if (m_formChangeFilter == null)
                m_formChangeFilter = new MonoFormChangeFilter(this);

            int x, y;
            // GetOrigin gives the screen position of the button's GDK window; adding the
            // allocation turns the button's window-relative box into screen coordinates.
            selectedWidget.GdkWindow.GetOrigin(out x, out y);

            // Example: an origin of (100, 200) with allocation X 10, Y 5 and height 20 puts the
            // form at (110, 225), directly under the button.
            m_formChangeFilter.Move(x + alloc.X, y + alloc.Y + alloc.Height);
            m_formChangeFilter.ShowAll();
        }

        internal Image ImageByFilterType()
        {
            try
            {
                return new Image { Pixbuf = PixbufByFilterType(), Visible = true };
            }
            catch (Exception)
            {
                // Catches any failure from PixbufByFilterType, so a missing image never stops the
                // header from being built.
                return new Image(Stock.DialogError, IconSize.SmallToolbar);
            }
        }

        internal Gdk.Pixbuf PixbufByFilterType()
        {
            string resourceName;
            // Each filter type maps to its own embedded image; unlisted values use the Contains
            // image.
            switch (FilterType)
            {
                case MonoFilterType.Contains:
                    resourceName = "Allabex.Core.MonoControls.Images.FilterOp_Contains.png";
                    break;
                case MonoFilterType.Equals:
                    resourceName = "Allabex.Core.MonoControls.Images.FilterOp_Equals.png";
                    break;
                case MonoFilterType.StartsWith:
                    resourceName = "Allabex.Core.MonoControls.Images.FilterOp_StartsWith.png";
                    break;
                case MonoFilterType.EndsWith:
                    resourceName = "Allabex.Core.MonoControls.Images.FilterOp_EndsWith.png";
                    break;
                case MonoFilterType.GreaterThan:
                    resourceName = "Allabex.Core.MonoControls.Images.FilterOp_GreaterThan.png";
                    break;
                case MonoFilterType.GreaterThanOrEqualTo:
                    resourceName = "Allabex.Core.MonoControls.Images.FilterOp_GreaterThanOrEqualTo.png";
                    break;
                case MonoFilterType.LessThan:
                    resourceName = "Allabex.Core.MonoControls.Images.FilterOp_LessThan.png";
                    break;
                case MonoFilterType.LessThanOrEqualTo:
                    resourceName = "Allabex.Core.MonoControls.Images.FilterOp_LessThanOrEqualTo.png";
                    break;
                default:
                    resourceName = "Allabex.Core.MonoControls.Images.FilterOp_Contains.png";
                    break;
            }

            return Gdk.Pixbuf.LoadFromResource(resourceName);
        }

        private Font m_font;
        public Font Font
        {
            get { return m_font; }
            set
            {
                if (m_font != value)
                {
                    m_font = value;
                    // Pango sizes are in 1024ths of a point, and the System.Drawing size is
                    // truncated to whole points first, so 9.75 pt becomes 9 * 1024 = 9216.
                    m_label.ModifyFont(new FontDescription { Family = value.Name, Size = (int)value.Size * 1024 });
                }
            }
        }

        /// <summary>
        /// The caption is taken from the bound data column's caption, then from the property
        /// descriptor's display name, then from the column key; it is empty when there is no
        /// column.
        /// </summary>
        internal string DefaultHeaderCaption
        {
            get
            {
                if (m_column == null)
                    return string.Empty;

                var dataColumn = m_column.GetDataColumn();
                var caption = dataColumn == null ? null : dataColumn.Caption;
                if (caption != null)
                    return caption;

                var descriptor = m_column.PropertyDescriptor;
                caption = descriptor == null ? null : descriptor.DisplayName;
                return caption ?? m_column.Key;
            }
        }
    }
}
