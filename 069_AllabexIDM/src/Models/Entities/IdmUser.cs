using System.Collections.Generic;
using Allabex.Scim.Common;

namespace Allabex.IDM.Models.Entities;

/// <summary>
/// A user of the application as the IDM pool holds it.
/// </summary>
public class IdmUser
{
    public string Login { get; set; }

    /// <summary>
    /// New login when the account is renamed; empty otherwise.
    /// </summary>
    public string LoginNew { get; set; }

    public string IdAccountName { get; set; }

    public string Password { get; set; }

    public string PasswordHash { get; set; }

    /// <summary>
    /// Full name.
    /// </summary>
    public string FIO { get; set; }

    public string Name { get; set; }

    public string Surname { get; set; }

    public string Patronymic { get; set; }

    /// <summary>
    /// The account is locked; null when not told.
    /// </summary>
    public bool? IsLocked { get; set; }

    public string Post { get; set; }

    public string Phone { get; set; }

    public string Email { get; set; }

    public IEnumerable<Group> Groups { get; set; }

    public string Note { get; set; }

    public string CertId { get; set; }

    public string CertIssuer { get; set; }

    public string Avatar { get; set; }

    public bool TwoFactorEnabled { get; set; }

    /// <summary>
    /// Ways of entry allowed to the user (flags); 0 or less: none set.
    /// </summary>
    public int MaskEntry { get; set; }
}
