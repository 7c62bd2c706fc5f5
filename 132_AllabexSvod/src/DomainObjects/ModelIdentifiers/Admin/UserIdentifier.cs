using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Enums;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Admin
{
    /// <summary>
    /// A user of the users' administration: its link (a new one, negative, copies
    /// <see cref="CopyLink"/> when given and is of the kind <see cref="NewUserType"/>), and the
    /// account request it is opened for (<see cref="RequestLink"/> above zero).
    /// </summary>
    public class UserIdentifier : IOutcomeIdentifier
    {
        public int UserLink { get; set; }

        public int RequestLink { get; set; }

        public int? CopyLink { get; set; }

        public UserTypes? NewUserType { get; set; }

        /// <summary>Who edits the user (null: the users' administration; <see cref="UserEditMode.Own"/>: the user himself).</summary>
        public UserEditMode? EditMode { get; set; }
    }
}
