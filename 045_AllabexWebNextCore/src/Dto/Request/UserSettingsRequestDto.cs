namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Request about a setting of an object: the object, the setting, the dictionary of its value
    /// and the user (0: the user of the session).
    /// </summary>
    public class UserSettingsRequestDto
    {
        public string objCode { get; set; }

        public string propCode { get; set; }

        public string dictCode { get; set; }

        public int userId { get; set; }
    }
}
