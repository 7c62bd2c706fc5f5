namespace Allabex.Poib.Connector.Dto;

/// <summary>
/// Person of a profile; the INN is the login of the user's database account.
/// </summary>
public class UserDto
{
    public string Inn { get; set; }

    public string LastName { get; set; }

    public string FirstName { get; set; }

    public string MiddleName { get; set; }

    public string Phone { get; set; }
}
