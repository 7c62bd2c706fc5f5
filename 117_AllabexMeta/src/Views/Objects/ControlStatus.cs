namespace Allabex.Meta.Views.Objects
{
    /// <summary>
    /// State of a control's value after a check (valid, empty where a value is required, too long...).
    /// </summary>
    public enum ControlStatus
    {
        None,
        Undefined,
        Normal,
        Standard,
        Invalid,
        NotValid,
        InvalidText,
        Wrong,
        Error,
        ERROR = Error,
        Empty,
        NotEmpty,
        Requiered,
        REQUIRED = Requiered,
        FirstRequiredFieldEmpty,
        TextLengthError,
        NullValueException,
        Pending,
        Indeterminated,

        // The controls name a valid value differently (the form's check looks for Normal).
        Ok = Normal,
        OK = Normal,
        Valid = Normal
    }
}
