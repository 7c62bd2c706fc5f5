using System.ComponentModel.DataAnnotations;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Controllers.Lists.Dto;

namespace Allabex.WebNext.GZ.Dto.Request;

/// <summary>
/// Request to open a plain document list: the list request with the list's identifier (its object code).
/// </summary>
public class GzListInitRequestDto : ListInitBaseRequestDto
{
    [Required]
    public DocumentListIdentifier identifier { get; set; }
}
