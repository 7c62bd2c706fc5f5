namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// How the code of an organisation created from a record of the register of budget-process
    /// participants is made: the value is the record's CODE_TYPE byte as the register gives it
    /// (no file names its values).
    /// </summary>
    public enum OrganizationCodeCreationType : byte
    {
    }
}
