namespace Allabex.IDM.Models.Entities;

/// <summary>
/// Random words for passwords and link tokens: lower and upper case letters always, digits,
/// special characters and spaces as asked.
/// </summary>
public static class PasswordGenerator
{
    /// <summary>
    /// A word of the given length holding at least one character of each kind asked for, with no
    /// character three times in a row.
    /// </summary>
    public static string GenerateRandomWord(bool includeNumeric, bool includeSpecial, bool includeSpaces, int lengthOfWord, string specialCharacters = null)
    {
        return Allabex.IDM.Model.PasswordGenerator.GenerateRandomWord(true, true, includeNumeric, includeSpecial, includeSpaces, lengthOfWord, specialCharacters);
    }
}
