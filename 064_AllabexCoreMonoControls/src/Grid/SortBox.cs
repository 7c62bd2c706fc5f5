/*
 * Compact sort indicator: an arrow showing the direction and an optional small label with the
 * 1-based sort position. Index and ShowIndex apply the same layout, so they can be set in either
 * order. With the label shown, the arrow sits at the bottom left and the label reads Index + 1.
 * Otherwise the label is hidden and the arrow is centred.
 */
using System;
using Gdk;
using Gtk;

namespace Allabex.Core.MonoControls.Grid
{
    public class SortBox : HBox
    {
        private readonly Arrow m_arrow;
        private readonly Label m_index;

        private int m_cIndex;
        private bool m_showIndex;

        public int Index
        {
            get { return m_cIndex; }
            set
            {
                m_cIndex = value;
                
                if (!ShowIndex)
                {
                    m_arrow.Xalign = 0.5f;
                    m_arrow.Yalign = 0.5f;

                    m_index.HideAll();
                    m_index.NoShowAll = true;
                }
                else
                {
                    m_arrow.Xalign = 0f;
                    m_arrow.Yalign = 1f;

                    m_index.NoShowAll = false;
                    m_index.ShowAll();

                    // Shown 1-based at 6 pt (6144 Pango units); Index 0 shows "1".
                    m_index.Markup = "<span size='6144'>" + (m_cIndex + 1) + "</span>";
                }
            }
        }

        public bool ShowIndex
        {
            get { return m_showIndex; }
            set
            {
                m_showIndex = value;
                
                if (value)
                {
                    //set allignment
                    m_arrow.Xalign = 0f;
                    m_arrow.Yalign = 1f;
                    
                    m_index.NoShowAll = false;
                    m_index.ShowAll();
                    
                    //set text
                    m_index.Markup = "<span size='6144'>" + (m_cIndex + 1) + "</span>";
                }
                else
                {
                    m_arrow.Xalign = 0.5f;
                    m_arrow.Yalign = 0.5f;

                    m_index.HideAll();
                    m_index.NoShowAll = true;
                }
            }
        }

        public SortType SortOrder
        {
            // Down reads as descending; any other arrow type reads as ascending.
            get { return m_arrow.ArrowType == ArrowType.Down ? SortType.Descending : SortType.Ascending; }
            set { m_arrow.ArrowType = value == SortType.Descending ? ArrowType.Down : ArrowType.Up; }
        }

        public SortBox(int index)
        {
            m_index = new Label() { UseMarkup = true, Xalign = 1, Yalign = 0 };
            m_arrow = new Arrow(ArrowType.Down, ShadowType.Out) { Xalign = 0, Yalign = 1 };

            // Runs the Index setter after both widgets exist; ShowIndex is still false, so the
            // label starts hidden and the arrow centred.
            Index = index;


            base.PackStart(m_index, false, false, 0);
            base.PackStart(m_arrow, false, false, 0);
            base.SetSizeRequest(16, 16);
        }
    }
}
