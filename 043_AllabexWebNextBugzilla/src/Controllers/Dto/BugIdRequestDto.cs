/*
 * Request body carrying the single bug id for the bug lookups.
 */
using System.ComponentModel.DataAnnotations;

namespace Allabex.WebNext.Bugzilla.Controllers.Dto;

public class BugIdRequestDto
{
    public int bugId { get; set; }
}
