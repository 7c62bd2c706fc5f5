using System.Collections.Generic;
using Allabex.Meta.Views;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The primary documents' images (PrimaryImageViewState, PrimaryImageOutcomeInfo): marked as drafts or
    /// returned to draft.
    /// </summary>
    public interface IPrimaryImageView : IDocumentEditView
    {
        /// <summary>The OBJECT and LINK values of the documents marked in the list.</summary>
        List<string[]> GetCheckedValues();
    }
}
