using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// The state an HTML editor opens with: the HTML text, where the editor stands and (on the
    /// settings screen) the e-mail signature.
    /// </summary>
    public class HTMLMessageViewState : IViewState
    {
        public HTMLMessageViewState(string html, EditorPlacement placement)
        {
            Html = html;
            Placement = placement;
        }

        /// <summary>The editor of the settings screen: the text and the e-mail signature.</summary>
        public HTMLMessageViewState(string html, string emailSignature)
            : this(html, EditorPlacement.Common)
        {
            EmailSignature = emailSignature;
        }

        public string Html { get; set; }

        public string EmailSignature { get; set; }

        public EditorPlacement Placement { get; }
    }
}
