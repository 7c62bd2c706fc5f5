using System.Collections.Generic;

namespace Allabex.Meta.DomainControllers.Models
{
    /// <summary>
    /// The users the settings of objects can be set for, by id (-1: all users, the common values),
    /// with the name shown for each.
    /// </summary>
    public class ObjSettingsUsers
    {
        public Dictionary<int, string> Items { get; } = new Dictionary<int, string>();

        public string this[int userId]
        {
            get { return Items[userId]; }
        }
    }
}
