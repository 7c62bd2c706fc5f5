using System;

namespace Allabex.Reports.DomainObjects.ReportManager
{
    /// <summary>
    /// A print template chosen for a print: its file name, title and whether it is a base template.
    /// </summary>
    [Serializable]
    public class Template
    {
        public Template()
        {
        }

        public Template(string name)
        {
            Name = name;
        }

        /// <summary>
        /// File name of the template.
        /// </summary>
        public string Name { get; set; }

        public string Title { get; set; }

        public bool IsBase { get; set; }

        /// <summary>
        /// Text of the template, when it is held as text (an RTF template).
        /// </summary>
        public string TemplateRTF { get; set; }
    }
}
