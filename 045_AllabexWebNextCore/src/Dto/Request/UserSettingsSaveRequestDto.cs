namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Request with a value of a setting.
    /// </summary>
    public class UserSettingsSaveRequestDto : UserSettingsRequestDto
    {
        public string value { get; set; }
    }
}
