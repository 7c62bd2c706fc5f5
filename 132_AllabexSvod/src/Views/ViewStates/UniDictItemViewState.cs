using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// The state the uni dict item view opens with.
    /// </summary>
    public class UniDictItemViewState : IViewState
    {
        public int? SelfLink { get; set; }

        public int? Order { get; set; }

        public int? DictionRowLink { get; set; }

        public int? DictionRowHistoryLink { get; set; }
    }
}
