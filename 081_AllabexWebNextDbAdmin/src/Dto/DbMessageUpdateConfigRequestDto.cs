/*
 * Request on a tree node with new check-interval and message-lifetime values.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    public class DbMessageUpdateConfigRequestDto : DbListNodeBranchDataRequestDto
    {
        public int checkMessagesInterval { get; set; }

        public int messageLifeTime { get; set; }
    }
}
