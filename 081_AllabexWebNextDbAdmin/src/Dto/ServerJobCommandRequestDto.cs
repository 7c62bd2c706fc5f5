/*
 * Request carrying one command string for a server job.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    public class ServerJobCommandRequestDto
    {
        public string command { get; set; }
    }
}
