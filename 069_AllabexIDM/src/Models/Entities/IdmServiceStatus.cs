using System.Collections.Generic;

namespace Allabex.IDM.Models.Entities;

/// <summary>
/// State of the IDM service and the count of pool events by their status.
/// </summary>
public class IdmServiceStatus
{
    public bool Enabled { get; set; }

    public bool Initialized { get; set; }

    public string HealthStatus { get; set; }

    /// <summary>
    /// What is wrong, when the service is not healthy.
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Status name (RequestStatus; "none" for waiting events) to count.
    /// </summary>
    public Dictionary<string, int> Events { get; set; }
}
