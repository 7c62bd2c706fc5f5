using Newtonsoft.Json;

namespace Allabex.Scim.Common.Dto;

/// <summary>
/// SCIM user resource (core schema plus the "urn:ks:user:extension:schema" extension).
/// </summary>
public class UserDto
{
    [JsonProperty("id")]
    public string Id { get; set; }

    [JsonProperty("idAccountName")]
    public string IdAccountName { get; set; }

    [JsonProperty("userName")]
    public string UserName { get; set; }

    [JsonProperty("password")]
    public string Password { get; set; }

    [JsonProperty("passwordHash")]
    public string PasswordHash { get; set; }

    [JsonProperty("name")]
    public NameDto Name { get; set; }

    [JsonProperty("active")]
    public bool? Active { get; set; }

    [JsonProperty("title")]
    public string Title { get; set; }

    [JsonProperty("phoneNumbers")]
    public PhoneNumberDto[] PhoneNumbers { get; set; }

    [JsonProperty("emails")]
    public EmailDto[] Emails { get; set; }

    [JsonProperty("groups")]
    public UserGroupDto[] Groups { get; set; }

    [JsonProperty("avatar")]
    public string Avatar { get; set; }

    [JsonProperty("urn:ks:user:extension:schema")]
    public KsUserDataDto KsUserData { get; set; }

    [JsonProperty("applicationId")]
    public int? ApplicationId { get; set; }
}
