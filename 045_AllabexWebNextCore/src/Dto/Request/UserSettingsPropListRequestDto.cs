using System.Collections.Generic;
using Allabex.Core.DomainObjects.Settings;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Request to save values of settings of an object for a user (0: the user of the session).
    /// </summary>
    public class UserSettingsPropListRequestDto
    {
        public string objCode { get; set; }

        public int userId { get; set; }

        public List<ObjProperty> propsList { get; set; }
    }
}
