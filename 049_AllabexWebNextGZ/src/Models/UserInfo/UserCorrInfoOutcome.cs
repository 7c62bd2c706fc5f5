/*
 * Settable string properties. UserCorrInfoModel fills only Account, Caccount, Corr and CorrName
 * and leaves the rest null.
 */
namespace Allabex.WebNext.GZ.Models.UserInfo
{
    public class UserCorrInfoOutcome
    {
        public string Name { get; set; }
        public string Account { get; set; }
        public string Caccount { get; set; }
        public string Corr { get; set; }
        public string CorrName { get; set; }
        public string UserName { get; set; }
        public string UserPost { get; set; }
    }
}
