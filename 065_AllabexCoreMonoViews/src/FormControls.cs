/*
 * Builds a form holding one check editor at (12, 12), with layout suspended while its properties
 * are set.
 */
using System.ComponentModel;
using System.Drawing;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls;

namespace Allabex.Core.MonoViews
{
    public partial class FormControls : MonoForm
    {
        public FormControls()
        {
            InitializeComponent();
        }

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormControls));
			this.ultraCheckEditor1 = new MonoCheckEditor();
			this.SuspendLayout();
			// 
			// ultraCheckEditor1
			// 
			this.ultraCheckEditor1.Location = new System.Drawing.Point(12, 12);
			this.ultraCheckEditor1.Name = "ultraCheckEditor1";
			this.ultraCheckEditor1.Size = new System.Drawing.Size(120, 20);
			this.ultraCheckEditor1.TabIndex = 0;
			this.ultraCheckEditor1.Text = "ultraCheckEditor1";
			// 
			// FormControls
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Size = new System.Drawing.Size(284, 264);
			this.Controls.Add(this.ultraCheckEditor1);
			this.Name = "FormControls";
			this.Text = "FormControls";
			this.ResumeLayout(false);

		}
    }
}
