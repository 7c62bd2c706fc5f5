/*
 * Describes a role by id, label, technical name and owning system, along with its manual interval
 * and its lists of account-attribute and job-combination intervals.
 */
namespace Allabex.Poib.Connector.Dto;

public class RoleDto
{
    public string Id { get; set; }
    public string Label { get; set; }
    public string TechName { get; set; }
    public SystemDto System { get; set; }

    public ManualRoleInterval ManualRoleInterval { get; set; }
    public AccountGlobalAttributeInterval[] AccountGlobalAttributeIntervalList { get; set; }
    public JobCombinationInterval[] JobCombinationIntervalList { get; set; }
}

public class SystemDto
{
    public string Label { get; set; }
    public string TechName { get; set; }
}

public class ManualRoleInterval
{
    /// <summary>
    /// Both dates are nullable, so an interval may carry no start date, no expiration date or
    /// neither.
    /// </summary>
    public DateTime? StartedDate { get; set; }
    public DateTime? ExpirationDate { get; set; }

    public bool Actual { get; set; }
    public bool Access { get; set; }
}
