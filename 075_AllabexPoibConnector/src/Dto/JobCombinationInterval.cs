namespace Allabex.Poib.Connector.Dto;

/// <summary>
/// Period a role is granted through a combination of jobs.
/// </summary>
public class JobCombinationInterval
{
    public string JobCombinationId { get; set; }

    public string Label { get; set; }

    public DateTime? StartedDate { get; set; }

    public DateTime? ExpirationDate { get; set; }

    public bool Actual { get; set; }

    public bool Access { get; set; }
}
