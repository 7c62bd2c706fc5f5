/*
 * Reports whether the database mail server is turned on.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    public class DbMailServerStateDto
    {
        public bool isTurnOn;
    }
}
