/*
 * Edits int properties with a numeric up-down control shown as a drop-down. The chosen number is
 * returned as an int. Values that are not int, or a missing editor service, leave the value as it
 * came in.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Allabex.Core.MonoControls;
using System.Security.Permissions;
using Allabex.Core.MonoControls.MonoGtkEditors;

namespace Allabex.Core.MonoViews.UIEditors
{
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class NumericEditor : UITypeEditor
    {
        public NumericEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return context != null ? UITypeEditorEditStyle.DropDown : base.GetEditStyle(context);
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // A boxed value of any other type, or null, is returned untouched.
            if (!(value is int)) return value;

            var numericService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (numericService != null)
            {
                using (var numericValue = new MonoNumericUpDown())
                {
                    // The full int range is allowed, so any incoming int can be shown without
                    // clamping.
                    numericValue.Minimum = int.MinValue;
                    numericValue.Maximum = int.MaxValue;
                numericValue.Value = Convert.ToInt32(value);
                    numericService.DropDownControl(numericValue);
                    // The value is read back after the drop-down closes and cast to int before the
                    // control is disposed.
                    return (int) numericValue.Value;
                }
            }
            else return value;
        }
    }
}
