/*
 * Modal property-grid editor for AUTOMAT_ properties. When an editor service is available, it runs
 * the "Budget.Automat.Open" task. It passes the property's data type as "code", its object code as
 * "docCode", the bag tag as "parentIdentifier", and the descriptor itself. The value it returns is
 * the one from UITypeEditor.EditValue, so any change made through that task reaches the property
 * by another path.
 */
namespace Allabex.Meta.MonoViews.UIEditors
{
    using Allabex.Core.Tasks;
    using Allabex.Core.Utils.PropertyBag;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing.Design;

    public class AutomatEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            PropertySpecDescriptor descr = (PropertySpecDescriptor)context.PropertyDescriptor;
            // Without the editor service, no task is run and only the base result is returned.
            if (((Core.MonoControls.IWindowsFormsEditorService)provider.GetService(typeof(Core.MonoControls.IWindowsFormsEditorService))) != null)
            {
                TaskProvider.Tasks["Budget.Automat.Open"].Execute(new Dictionary<string, object>
                {
                    {
                        "code",
                        ((Core.DomainObjects.Settings.ObjProperty)descr.Item.Property).DataType
                    },
                    {
                        "name",
                        descr.Item.Name
                    },
                    {
                        "docCode",
                        ((Core.DomainObjects.Settings.ObjProperty)descr.Item.Property).ObjCode
                    },
                    {
                        "parentIdentifier",
                        descr.BagTag
                    },
                    {
                        "propDesc",
                        descr
                    }
                });
            }
            return base.EditValue(context, provider, value);
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal style makes the property grid show a button that calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }
    }
}
