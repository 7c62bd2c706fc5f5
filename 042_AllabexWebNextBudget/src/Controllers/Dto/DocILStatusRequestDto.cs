/*
 * Request body made of a list of links, one code and a list of dictReasons.
 */
using System.Collections.Generic;

namespace Allabex.WebNext.Budget.Controllers.Dto;

public class DocILStatusRequestDto
{
    public List<string> links { get; set; }

    public string code { get; set; }

    public List<string> dictReasons { get; set; }
}
