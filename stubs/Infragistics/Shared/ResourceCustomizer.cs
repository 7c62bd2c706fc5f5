// Stands in for Infragistics.Shared.ResourceCustomizer and Infragistics.Win.UltraWinGrid.Resources (Infragistics
// WinForms, commercial, not available here): the texts the controls show, which an application may replace
// (translate) by resource name.
using System.Collections.Generic;

namespace Infragistics.Shared
{
    public class ResourceCustomizer
    {
        private readonly Dictionary<string, string> m_strings = new Dictionary<string, string>();

        public void SetCustomizedString(string resourceName, string customizedText)
        {
            m_strings[resourceName] = customizedText;
        }

        public string GetCustomizedString(string resourceName)
        {
            string text;
            return m_strings.TryGetValue(resourceName, out text) ? text : null;
        }

        public void ResetAllCustomizedStrings()
        {
            m_strings.Clear();
        }
    }
}

namespace Infragistics.Win.UltraWinGrid
{
    public static class Resources
    {
        private static readonly Infragistics.Shared.ResourceCustomizer s_customizer = new Infragistics.Shared.ResourceCustomizer();

        public static Infragistics.Shared.ResourceCustomizer Customizer { get { return s_customizer; } }
    }
}
