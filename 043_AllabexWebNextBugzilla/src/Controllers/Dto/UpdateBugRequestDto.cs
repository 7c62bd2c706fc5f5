/*
 * Request body for UpdateBug; bugId must be at least 1, and the other values go into one private
 * comment on that bug.
 */
using System.Collections.Generic;
using Allabex.Core.WebNext.Attributes;

namespace Allabex.WebNext.Bugzilla.Controllers.Dto;

public class UpdateBugRequestDto
{
    public int? bugId { get; set; }
    public string comment { get; set; }
    public int assignee { get; set; }
    public int componentId { get; set; }
    public string version { get; set; }

    [ComplexTypeProperty]
    public List<string> attachFiles { get; set; }
}
