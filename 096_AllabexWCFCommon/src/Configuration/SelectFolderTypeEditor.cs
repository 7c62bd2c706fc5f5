using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Allabex.WCF.Common.Configuration
{
    /// <summary>
    /// Lets a folder setting be chosen with the folder browser in the property grid.
    /// </summary>
    public class SelectFolderTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = value as string;
                return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : value;
            }
        }
    }
}
