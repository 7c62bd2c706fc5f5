using System.Collections.Generic;
using Allabex.Core.Collections;

namespace Allabex.Core.DomainControllers.Presenters
{
    /// <summary>
    /// Reads the accounts picked in the choice of users and groups (<see cref="UsersGroupsPresenter"/>).
    /// </summary>
    public static class SelectedUsersGroupsExtender
    {
        /// <summary>
        /// The picked accounts by their number: (0) name, (1) note, (2) kind, as the view hands them ("uids" of the first
        /// value); null when nothing was picked.
        /// </summary>
        public static Dictionary<int, string[]> GetSelectedUids(DictionaryList selectedValues)
        {
            object uids;
            if (selectedValues == null || selectedValues.Count == 0 || selectedValues[0] == null || !selectedValues[0].TryGetValue("uids", out uids))
                return null;
            return uids as Dictionary<int, string[]>;
        }
    }
}
