namespace Allabex.Poib.Connector.Dto;

/// <summary>
/// Period a role is granted through a global credential of the account.
/// </summary>
public class AccountGlobalAttributeInterval
{
    public GlobalAttribute GlobalAttribute { get; set; }

    public DateTime? StartedDate { get; set; }

    public DateTime? ExpirationDate { get; set; }

    public bool Actual { get; set; }

    public bool Access { get; set; }
}
