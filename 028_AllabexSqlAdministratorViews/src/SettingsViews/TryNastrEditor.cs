/*
 * Drop-down editor that lets a PropertyGrid user pick the failed-login count of
 * SqlAuditPropertiesView from 3 to 10. EditValue shows a ListBox through the grid's editor service
 * and blocks until the drop-down closes. The click handlers close it through the same stored
 * service, and the chosen number is written straight to the TryNastr setter.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Allabex.SqlAdministrator.Views.SettingsViews
{
    /// <summary>
    /// Играет роль редактора для колличества попыток входа в АБД.
    /// </summary>
    public class TryNastrEditor : UITypeEditor
    {
        /// <summary>
        /// Сервис, вызывающий редактор.
        /// </summary>
        private IWindowsFormsEditorService m_editorService;

        /// <summary>
        /// Получает стиль редактируемого элемента.
        /// </summary>
        /// <param name="context">Контекст.</param>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Open drop down editor when property is clicked
        /// </summary>
        /// <param name="context">Context</param>
        public override object EditValue(ITypeDescriptorContext context,
                                         IServiceProvider provider, object value)
        {
            // Reads the context's OwnerGrid property by reflection, and returns the value
            // untouched unless it holds a PropertyGrid.
            var hi = context.GetType().GetProperty("OwnerGrid");
            var val = hi.GetValue(context, null);
            if (val == null || !(val is PropertyGrid))
                return value;
            var obj = (SqlAuditPropertiesView)context.Instance;
            // If the current count lies outside 3 to 10, no item is preselected.
            int current = int.Parse(obj.TryNastr);
            m_editorService =
                provider.GetService(typeof(IWindowsFormsEditorService))
                as IWindowsFormsEditorService;

            if (m_editorService == null)
                return value;

            var lstBox = new ListBox();

            // Adds the eight choices 3 through 10.
            for (int j = 3; j < 11; j++)
            {
                int index = lstBox.Items.Add(j);
                if (j == current)
                    lstBox.SelectedIndex = index;
            }
            lstBox.BorderStyle = BorderStyle.FixedSingle;
            lstBox.DoubleClick += ListBoxDoubleClick;
            lstBox.Click += ListBoxClick;

            // Blocks until a click or double click calls CloseDropdown.
            m_editorService.DropDownControl(lstBox);
            if (lstBox.SelectedItem != null)
                obj.TryNastr = lstBox.SelectedItem.ToString();
            // The original value is returned because the new count has already gone through the
            // TryNastr setter, which also raises TryNastrChanged.
            return value;
        }

        private void ListBoxClick(object sender, EventArgs e)
        {
            CloseDropdown();
        }

        private void ListBoxDoubleClick(object sender, EventArgs e)
        {
            CloseDropdown();
        }

        /// <summary>
        /// Скрывает окно редактора элементов.
        /// </summary>
        private void CloseDropdown()
        {
            if (m_editorService != null)
                m_editorService.CloseDropDown();
        }

    }
}
