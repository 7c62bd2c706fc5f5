/*
 * A desktop item that adds no behaviour to KSDesktopItemBase; after the base has added its inner
 * control, setup gives it font-based scaling, the name "KSDesktopItemTrans" and a 192x78 size, and
 * when disposing, its container is released before the base.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.Bookmark;
using Allabex.Core.MonoControls;
using ControlBase=Allabex.Core.MonoViews.Controls.Base.ControlBase;

namespace Allabex.Core.MonoViews.Controls.Desktop
{
    [Serializable]
    public class KSDesktopItemTrans : KSDesktopItemBase
    {
        private System.ComponentModel.IContainer components = null;
        public KSDesktopItemTrans()
        {
            InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // KSDesktopItemTrans
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Name = "KSDesktopItemTrans";
            this.Size = new System.Drawing.Size(192, 78);
            this.ResumeLayout(false);
        }
    }
}
