/*
 * Product entry returned by GetBugzillaProducts, mapped from service products.
 */
namespace Allabex.WebNext.Bugzilla.Controllers.Dto;

public class BugzillaProduct
{
    public string name { get; set; }
    public short id { get; set; }
    public string description { get; set; }
}
