using System.Collections.Generic;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Request to give other users (by id) the user's value of a setting.
    /// </summary>
    public class UserSettingUidsRequestDto : UserSettingsRequestDto
    {
        public List<int> uids { get; set; }
    }
}
