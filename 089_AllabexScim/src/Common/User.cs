namespace Allabex.Scim.Common;

/// <summary>
/// A user of the application as the SCIM services see it.
/// </summary>
public class User
{
    /// <summary>
    /// Id the identity manager knows the user by (its current login).
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// Account name at the identity manager.
    /// </summary>
    public string IdAccountName { get; set; }

    public string Login { get; set; }

    /// <summary>
    /// Plain password, given only when an account is created or changed.
    /// </summary>
    public string Password { get; set; }

    public string PasswordHash { get; set; }

    /// <summary>
    /// Full name.
    /// </summary>
    public string FIO { get; set; }

    /// <summary>
    /// The account is locked; null when not told.
    /// </summary>
    public bool? IsLocked { get; set; }

    /// <summary>
    /// Post (job title).
    /// </summary>
    public string Post { get; set; }

    public string Phone { get; set; }

    public string Email { get; set; }

    public IEnumerable<Group> Groups { get; set; }

    public string Note { get; set; }

    /// <summary>
    /// Serial number of the user's certificate.
    /// </summary>
    public string CertId { get; set; }

    public string CertIssuer { get; set; }

    /// <summary>
    /// Id of the application complex the user belongs to.
    /// </summary>
    public int? ComplexId { get; set; }

    public string Avatar { get; set; }
}
