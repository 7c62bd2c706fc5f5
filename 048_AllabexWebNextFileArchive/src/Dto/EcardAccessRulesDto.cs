/*
 * Pairs an access rule outcome with a DataSet of users.
 */
using System.Data;

using Allabex.FileArchive.DomainObjects;

namespace Allabex.WebNext.FileArchive.Dto
{
    public class EcardAccessRulesDto
    {
        public AccessRuleOutcome Rules;
        public DataSet Users;
    }
}
