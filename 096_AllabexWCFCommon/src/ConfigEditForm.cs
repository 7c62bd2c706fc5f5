using System.Windows.Forms;
using Allabex.WCF.Common.Configuration;

namespace Allabex.WCF.Common
{
    /// <summary>
    /// The form that edits the settings of a hosted service in a property grid; OK saves them.
    /// </summary>
    public class ConfigEditForm : Form
    {
        private readonly PropertyGrid propertyGrid;
        private ConfigurationSettingsBase settings;

        public ConfigEditForm()
        {
            propertyGrid = new PropertyGrid { Dock = DockStyle.Fill };
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            okButton.Click += (s, e) => settings.Save();
            Controls.Add(propertyGrid);
            Controls.Add(okButton);
            AcceptButton = okButton;
        }

        public ConfigurationSettingsBase Settings
        {
            get { return settings; }
            set
            {
                settings = value;
                propertyGrid.SelectedObject = value;
            }
        }
    }
}
