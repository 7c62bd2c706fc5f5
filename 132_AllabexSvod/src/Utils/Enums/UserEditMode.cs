namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// Who edits a user's card: the user himself (his own card, opened from the menu).
    /// </summary>
    public enum UserEditMode
    {
        Own
    }
}
