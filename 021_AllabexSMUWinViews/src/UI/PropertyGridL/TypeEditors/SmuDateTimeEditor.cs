/*
 * A modal UITypeEditor for date properties. It opens no editor itself and runs the
 * "Core.Settings.CalendarEditor" task, passing the property descriptor, a starting date and a
 * popup location. It then returns the base EditValue result, which is the value it was given.
 */
using System;
using System.Windows.Forms.Design;
using Allabex.Core.Utils.PropertyBag;
using Allabex.Core.Tasks;
using Allabex.Meta.DomainModels.BusinessPeriodModel;

namespace Allabex.SMU.WinViews.UI.PropertyGridL.TypeEditors
{
    public class SmuDateTimeEditor : System.Drawing.Design.UITypeEditor
    {
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && provider != null)
            {
                PropertySpecDescriptor descriptor = (PropertySpecDescriptor) context.PropertyDescriptor;
                var wfes =
                    (IWindowsFormsEditorService) provider.GetService(typeof (IWindowsFormsEditorService));
                if (wfes != null)
                {
                    // The value must be a DateTime or null. Null starts the calendar at the
                    // business period's current date.
                    DateTime date = ((DateTime?) value) ?? BusinessPeriod.CurrentDate;
                    // The popup is placed 140 pixels left of and 8 pixels below the cursor. A
                    // cursor at (500, 300) gives (360, 308).
                    var pos = System.Windows.Forms.Cursor.Position;
                    TaskProvider.Tasks["Core.Settings.CalendarEditor"].Execute(
                        new System.Collections.Generic.Dictionary<string, object>
                            {
                                {"propDesc", descriptor},
                                {"date", date},
                                {"location", new System.Drawing.Point(pos.X - 140, pos.Y + 8)}
                            });
                }
            }
            return base.EditValue(context, provider, value);
        }

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            // The modal style is reported only when a context is given. Without one, the base
            // style applies.
            if (context != null)
                return System.Drawing.Design.UITypeEditorEditStyle.Modal;
            return base.GetEditStyle(null);
        }
    }
}
