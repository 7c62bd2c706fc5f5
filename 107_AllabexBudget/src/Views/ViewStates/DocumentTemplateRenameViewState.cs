using Allabex.Core.Views.ViewStates;

namespace Allabex.Budget.Views.ViewStates
{
    /// <summary>
    /// The template name being edited, whether OK waits for the first edit, and whether the user confirmed.
    /// </summary>
    public class DocumentTemplateRenameViewState : IViewState
    {
        public string TemplateName { get; set; }

        public bool DisableButton { get; set; }

        public bool DialogResult { get; set; }
    }
}
