using System.Collections.Generic;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Request to save the dictionary links chosen for a setting: the links added and removed.
    /// </summary>
    public class UserSettingsSaveReferRequestDto : UserSettingsRequestDto
    {
        public List<string> addedLinks { get; set; }

        public List<string> removedLinks { get; set; }
    }
}
