using Allabex.WebNext.Core;

namespace Allabex.Revizor.WebLight_core.Models
{
    /// <summary>
    /// The application context of the audit web application.
    /// </summary>
    public class RWebApplicationContext : WebApplicationContext
    {
    }
}
