/*
 * Two settable strings holding a login and password pair.
 */
namespace Allabex.WebNext.GZ.Models
{
    public class PortalSettings
    {
        public string UserRegisterLogin { get; set; }
        public string UserRegisterPass { get; set; }
    }
}
