using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Views.Objects;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// The users and groups an object's access is set for, and whether the object has a toolbar
    /// whose access may be set too.
    /// </summary>
    public class UserObjAccessModel : BaseViewableOutcomeInfo, IUsersGroupsModel
    {
        public string Title { get; set; }

        public NavigationTreeOutcome TreeOutcome { get; set; }

        /// <summary>The object has a toolbar (its access button is enabled).</summary>
        public bool HasToolbar { get; set; }
    }
}
