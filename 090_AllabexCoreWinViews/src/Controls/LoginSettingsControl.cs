using System.ComponentModel;
using System.Windows.Forms;
using Allabex.Core.Configuration;
using Allabex.Core.WinViews.UI;

namespace Allabex.Core.WinViews.Controls
{
    /// <summary>
    /// The settings of the login window: a property grid over the application's configuration
    /// section, showing the properties that carry the filter attributes.
    /// </summary>
    public class LoginSettingsControl : UserControl
    {
        private readonly PropertyGrid m_propertyGrid;

        public LoginSettingsControl(LoginView loginView, PlatformConfigSection platformConfigSection)
        {
            LoginView = loginView;
            Section = platformConfigSection;
            m_propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = true, PropertySort = PropertySort.Categorized };
            Controls.Add(m_propertyGrid);
            m_propertyGrid.SelectedObject = platformConfigSection;
        }

        public LoginView LoginView { get; private set; }

        public PlatformConfigSection Section { get; private set; }

        public PropertyGrid PropertyGrid
        {
            get { return m_propertyGrid; }
        }

        /// <summary>
        /// Shows only the properties that carry these attributes.
        /// </summary>
        public void SetPropertyGridFilterAttributes(AttributeCollection attributes)
        {
            m_propertyGrid.BrowsableAttributes = attributes;
            // Selected again so the grid lists the properties by the new filter; with none to list
            // the control is hidden.
            m_propertyGrid.SelectedObject = Section;
            Visible = TypeDescriptor.GetProperties(Section, ToArray(attributes)).Count > 0;
        }

        private static System.Attribute[] ToArray(AttributeCollection attributes)
        {
            var array = new System.Attribute[attributes.Count];
            attributes.CopyTo(array, 0);
            return array;
        }
    }
}
