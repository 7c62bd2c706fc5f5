namespace Allabex.Reports.DomainModels
{
    /// <summary>
    /// How the manager of the report templates opens: in the simple mode, for the task of a template, on a template.
    /// </summary>
    public class TemplateManagerModel
    {
        /// <summary>The manager opens in the simple mode (straight onto one template).</summary>
        public bool IsSimpleMode { get; set; }

        /// <summary>The task of the template the manager works for (null: none).</summary>
        public object TemplateTask { get; set; }

        /// <summary>The name of the template the manager opens on.</summary>
        public string StartTemplateName { get; set; }
    }
}
