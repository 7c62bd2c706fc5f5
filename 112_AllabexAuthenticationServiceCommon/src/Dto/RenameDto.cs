namespace Allabex.AuthenticationService.Common.Dto;

/// <summary>
/// New login for an account.
/// </summary>
public class RenameDto
{
    public string CurrentName { get; set; }

    public string NewName { get; set; }
}
