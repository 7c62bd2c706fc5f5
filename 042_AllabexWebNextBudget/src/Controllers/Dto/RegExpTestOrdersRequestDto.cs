/*
 * Request body that holds a list of string arrays named templatesData.
 */
using Allabex.Core.DomainObjects;
using System.Collections.Generic;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    public class RegExpTestOrdersRequestDto
    {
        public List<string[]> templatesData { get; set; }
    }
}
