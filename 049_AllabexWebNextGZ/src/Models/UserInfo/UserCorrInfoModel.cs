/*
 * Fetches user data through the base model's GetDataAsync with a null identifier, then copies four
 * optional columns from the first row of the first table into a UserCorrInfoOutcome.
 */
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.GZ.Models.UserInfo
{
    public class UserCorrInfoModel: AsyncAdapterModel<UserInfoAdapter, EmptyIdentifier, UserInfoOutcome>
    {
        public UserCorrInfoModel(AdapterModelDeps<UserInfoAdapter, EmptyIdentifier, UserInfoOutcome> deps) : base(deps)
        {
        }

        public async Task<UserCorrInfoOutcome> GetUserCorrInfoAsync(CancellationToken cancellationToken)
        {
            var outcome = await GetDataAsync(null, cancellationToken);

            var userInfoTable = outcome.Data.Tables[0];
            // With no rows, every property of the result stays null. On the row path, by contrast,
            // a missing column gives an empty string.
            if (userInfoTable.Rows.Count == 0)
            {
               return new UserCorrInfoOutcome();
            }

            var userInfoRow = userInfoTable.Rows[0];

            var account = string.Empty;
            var caccount = string.Empty;
            var ccorr = string.Empty;
            var corr_n = string.Empty;

            // Each column is copied only if it exists, and a DBNull value becomes an empty string.
            // Name, UserName and UserPost are never filled here.
            if (userInfoTable.Columns.Contains("account"))
            {
                account = userInfoRow["account"].ToString();
            }
            if (userInfoTable.Columns.Contains("caccount"))
            {
                caccount = userInfoRow["caccount"].ToString();
            }
            if (userInfoTable.Columns.Contains("ccorr"))
            {
                ccorr = userInfoRow["ccorr"].ToString();
            }
            if (userInfoTable.Columns.Contains("corr_n"))
            {
                corr_n = userInfoRow["corr_n"].ToString();
            }

            var result = new UserCorrInfoOutcome()
            {
                Account = account,
                Caccount = caccount,
                Corr = ccorr,
                CorrName = corr_n
            };

            return result;
        }
    }
}
