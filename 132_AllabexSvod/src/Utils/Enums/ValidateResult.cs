namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// Level of the result of a validation: passed (<see cref="SUCCESS"/>, <see cref="Succeed"/>,
    /// <see cref="Valid"/>, the names the screens of different generations use) or with errors.
    /// </summary>
    public enum ValidateResult
    {
        SUCCESS = 0,
        Succeed = SUCCESS,
        Valid = SUCCESS,
        Error = 1
    }
}
