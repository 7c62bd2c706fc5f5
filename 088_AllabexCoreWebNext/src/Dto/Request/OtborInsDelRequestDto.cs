namespace Allabex.Core.WebNext.Dto.Request;

/// <summary>
/// Request to change a selection (otbor) of the users: the users, the records to add to it and the
/// records to take out of it, for the object.
/// </summary>
public class OtborInsDelRequestDto
{
    public List<string> userLinks { get; set; }

    public List<string> insLinks { get; set; }

    public List<string> delLinks { get; set; }

    public string objCode { get; set; }
}
