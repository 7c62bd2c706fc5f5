/*
 * Request to create a message server under a tree node, giving its name, path, check interval and
 * message lifetime.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    public class CreateMessageServerRequestDto : DbListNodeBranchDataRequestDto
    {
        public string name { get; set; }

        public string path { get; set; }

        public int checkMessagesInterval { get; set; }

        public int messageLifeTime { get; set; }
    }
}
