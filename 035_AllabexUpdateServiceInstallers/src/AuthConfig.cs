/*
 * Holds one setting, OpenHomePage, a flag that defaults to false.
 */
namespace Allabex.UpdateService.Installers
{
    public class AuthConfig
    {
        public AuthConfig()
        {
        }

        public bool OpenHomePage { get; set; }
    }
}
