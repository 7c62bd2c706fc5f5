using Microsoft.AspNetCore.Mvc;

namespace Allabex.WebNext.Budget.Controllers.Attrs;

/// <summary>
/// Puts a controller under the route of a subsystem: its actions are reached at
/// "{subsystem}/{controller}/{action route}" (for example "ocpb/RegExpTest/ParseTemplate").
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class SubsysAttribute : RouteAttribute
{
    public SubsysAttribute(string subsys) : base(subsys + "/[controller]")
    {
        Subsys = subsys;
    }

    /// <summary>
    /// Code of the subsystem.
    /// </summary>
    public string Subsys { get; }
}
