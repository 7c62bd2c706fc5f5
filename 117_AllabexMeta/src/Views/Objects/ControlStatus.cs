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
        Ok,
        OK = Ok,
        Valid,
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
        Indeterminated
    }
}
