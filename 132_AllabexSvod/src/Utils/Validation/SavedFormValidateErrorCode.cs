namespace Allabex.Svod.Utils.Validation
{
    /// <summary>
    /// What the validation of a saved form found: nothing (<see cref="SUCCESS"/>, <see cref="None"/>),
    /// errors of the control sums (<see cref="EXISTS_ERRORS"/>) or none of them (<see cref="NO_ERRORS"/>),
    /// a cell without its analytics or explanation, empty rows.
    /// </summary>
    public enum SavedFormValidateErrorCode
    {
        SUCCESS = 0,
        None = SUCCESS,
        EXISTS_ERRORS,
        NO_ERRORS,
        NO_ANALITICS,
        NO_EXPLANATORY,
        EMPTY_ROWS_EXISTS
    }
}
