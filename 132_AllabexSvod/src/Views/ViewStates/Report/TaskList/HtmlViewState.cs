using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates.Report.TaskList
{
    /// <summary>
    /// The state the html view opens with.
    /// </summary>
    public class HtmlViewState : IViewState
    {
        public HtmlViewState(string html)
        {
            Html = html;
        }

        public string Html { get; set; }
    }
}
