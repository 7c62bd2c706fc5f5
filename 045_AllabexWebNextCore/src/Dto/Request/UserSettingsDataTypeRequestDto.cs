namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Request about a setting with the kind of its value.
    /// </summary>
    public class UserSettingsDataTypeRequestDto : UserSettingsRequestDto
    {
        public string dataType { get; set; }
    }
}
