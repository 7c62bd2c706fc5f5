/*
 * Carries a profile's data: position, department, e-mail and its verification flag, agreement and
 * blocking flags, organization, user record and global attributes.
 */
namespace Allabex.Poib.Connector.Dto;

public class ProfileDto
{
    public string Id { get; set; }

    public string PositionName { get; set; }

    public string DepartmentName { get; set; }

    public string Email { get; set; }

    public bool EmailVerified { get; set; }

    public bool AgreementSet { get; set; }

    public bool Blocked { get; set; }

    public OrganizationDto Org { get; set; }

    public UserDto User { get; set; }

    public GlobalAttribute[] GlobalAttributes { get; set; }
}
