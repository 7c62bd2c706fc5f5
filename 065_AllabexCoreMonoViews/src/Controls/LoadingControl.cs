/*
 * Loading indicator with an animated image above a caption. Setting Label resizes the control to
 * the caption's width and re-centers the image.
 */
using System;
using Allabex.Core.MonoControls;

namespace Allabex.Core.MonoViews.Controls
{
    public partial class LoadingControl : MonoUserControl
    {
        public LoadingControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Надпись
        /// </summary>
        public String Label
        {
            set
            {
                label1.Text = value;
                // label1 is AutoSize, so its Width already fits the new text; the height is kept.
                Size = new System.Drawing.Size(label1.Width, Height);
                // For example, a width of 75 and a 24-pixel image give x = (75 - 24) / 2 = 25.
                pictureBox1.Location = new System.Drawing.Point((Width - pictureBox1.Width) / 2, pictureBox1.Top);
            }
            get => label1.Text;
        }
    }
}
