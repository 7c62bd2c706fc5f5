/*
 * Carries a link, an object code, a loadUsers flag and a list of EcardUserAcces entries.
 */
using System.Collections.Generic;

using Allabex.WebNext.FileArchive.Models;
namespace Allabex.WebNext.FileArchive.Dto
{
    public class EcardAccessRulesRequestDto
    {
        public int link;
        public string objCode;
        public bool loadUsers;
        public List<EcardUserAcces> users;
    }
}
