/*
 * Response wrapper holding the product list built by GetBugzillaProducts.
 */
using System.Collections.Generic;

namespace Allabex.WebNext.Bugzilla.Controllers.Dto;

public class GetBugzillaProductsDto
{
    public List<BugzillaProduct> products { get; set; }
}
