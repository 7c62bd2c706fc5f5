/*
 * Holds a plain list of database function names returned to the client.
 */
using System.Collections.Generic;
using Allabex.DbAdmin.DomainObjects;
using Allabex.WebNext.Core;

namespace Allabex.WebNext.DbAdmin.Dto
{
    public class LoadDbObjectsFunctionsNamesDto
    {
        public List<string> names;
    }
}
