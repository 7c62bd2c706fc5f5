/*
 * Holds the text of one database object script.
 */
using Allabex.DbAdmin.DomainObjects;
using Allabex.WebNext.Core;

namespace Allabex.WebNext.DbAdmin.Dto
{
    public class DbObjectScriptDto
    {
        public string script;
    }
}
