using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// The state an HTML editor opens with: the HTML text and where the editor stands.
    /// </summary>
    public class HTMLMessageViewState : IViewState
    {
        public HTMLMessageViewState(string html, EditorPlacement placement)
        {
            Html = html;
            Placement = placement;
        }

        public string Html { get; set; }

        public EditorPlacement Placement { get; }
    }
}
