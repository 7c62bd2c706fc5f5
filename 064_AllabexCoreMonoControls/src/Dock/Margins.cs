/*
 * A value type holding four margin widths, each of which can never be negative: every property
 * setter throws ArgumentException for a value below zero.
 */
using System;
using System.ComponentModel.Design.Serialization;

namespace Allabex.Core.MonoControls.Dock
{
	#region Margins
    public struct Margins
    {
        public Margins(int left, int top, int right, int bottom)
        {
            // A struct constructor must assign every field before it may call its own property
            // setters, so all four fields are zeroed first. The setters then validate the real
            // arguments.
            this.m_left = m_top = m_right = m_bottom = 0;
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }

        private int m_left, m_top, m_right, m_bottom;
        public int Left
        {
            get { return m_left; }
            set
            {
                if( value < 0 ) throw new ArgumentException();
                m_left = value;
            }
        }
        public int Right
        {
            get { return m_right; }
            set
            {
                if( value < 0 ) throw new ArgumentException();
                m_right = value;
            }
        }
        public int Top
        {
            get { return m_top; }
            set
            {
                if( value < 0 ) throw new ArgumentException();
                m_top = value;
            }
        }
        public int Bottom
        {
            get { return m_bottom; }
            set
            {
                if( value < 0 ) throw new ArgumentException();
                m_bottom = value;
            }
        }

        private void EnforceMinimumValues()
        {
                        if( m_left < 0 ) m_left = 0;
                        if( m_top < 0 ) m_top = 0;
                        if( m_right < 0 ) m_right = 0;
                        if( m_bottom < 0 ) m_bottom = 0;
        }
    }
	#endregion
}
