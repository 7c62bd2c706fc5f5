/*
 * Edits a property whose extra value is an MCaseList by dropping an MCaseControl under the
 * property grid row. When the drop-down closes, the list's string form becomes the new property
 * value.
 */
using System;
using System.ComponentModel;
using Allabex.Core.Collections;
using Allabex.Core.MonoControls;
using System.Drawing.Design;
using Allabex.Core.Utils.PropertyBag;

namespace Allabex.Core.MonoViews.UIEditors
{
    public class MCaseDropDownEditor : UITypeEditor
    {
        public MCaseDropDownEditor()
        {
        }

        /// <summary>
        /// переопределение метода UITypeEditor для отображения выпадающего списка с чек-боксами значений
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            PropertySpecDescriptor prop = context.PropertyDescriptor as PropertySpecDescriptor;

            var editorService = ((IWindowsFormsEditorService)(provider.GetService(typeof(IWindowsFormsEditorService))));
            // Without the editor service or a PropertySpecDescriptor, the incoming value is passed
            // to the base editor unchanged.
            if (editorService != null && prop != null)
            {
                var choiceList = (MCaseList)prop.ItemExtValue;
                using (var checkBox = new MCaseControl(choiceList))
                {
                    // The control closes itself through this service when OK is clicked.
                    checkBox.Tag = editorService;
                    // This blocks until the drop-down closes. By then the check boxes have already
                    // updated the list.
                    editorService.DropDownControl(checkBox);
                    // The result is read from the list, not the control, before the using block
                    // disposes the control.
                    value = choiceList.ToString();
                }
            }
            return base.EditValue(context, provider, value);
        }

        /// <summary>
        /// Отключаем использование события UITypeEditorEditStyle.Modal и переключаемся на DropDown
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return context != null ? UITypeEditorEditStyle.DropDown : base.GetEditStyle(context);
        }
    }
}
