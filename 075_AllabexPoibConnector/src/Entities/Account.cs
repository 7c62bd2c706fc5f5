/*
 * Holds a user account in the form the repository reads and writes, compared field by field
 * through IEquatable.
 */
namespace Allabex.Poib.Connector.Entities;

public class Account : IEquatable<Account>
{
    public string Id { get; set; }
    public string Name { get; set; }
    public string Post { get; set; }
    public string Email { get; set; }
    public string Phone { get; set; }
    public string Note { get; set; }
    public bool Blocked { get; set; }
    public required string[] Groups { get; set; }

    /// <summary>
    /// Id compares case-insensitively, the other strings ordinally, and two nulls match. Groups
    /// must hold equal items in the same order, which holds for arrays sorted as GetAsync sorts
    /// them; a null Groups on either side throws instead of returning false.
    /// </summary>
    public bool Equals(Account other)
    {
        if (other == null) { return false; }

        // Only IEquatable<Account>.Equals is given (object.Equals and GetHashCode keep reference
        // identity), so callers compare with this method directly.
        return
            (Id?.Equals(other.Id, StringComparison.OrdinalIgnoreCase) ?? other.Id == null) &&
            (Name?.Equals(other.Name) ?? other.Name == null) &&
            (Post?.Equals(other.Post) ?? other.Post == null) &&
            (Email?.Equals(other.Email) ?? other.Email == null) &&
            (Phone?.Equals(other.Phone) ?? other.Phone == null) &&
            (Note?.Equals(other.Note) ?? other.Note == null) &&
            Blocked.Equals(other.Blocked) &&
            Groups.SequenceEqual(other.Groups);
    }
}
