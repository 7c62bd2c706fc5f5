/*
 * Request on a tree node carrying a list of mail messages from the mail-service library.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    using Allabex.MailService.Common;
    using System.Collections.Generic;

    public class DbMailListRequestDto : DbListNodeBranchDataRequestDto
    {
        public List<MailData> messages { get; set; }
    }
}
