namespace Allabex.SMEV.Utils.Exceptions;

/// <summary>
/// A member of the enum TEnum that the code does not handle at this point.
/// </summary>
public class UnexpectedEnumValueException<TEnum> : UnexpectedValueException where TEnum : struct, Enum
{
    public UnexpectedEnumValueException() : base($"Неожиданное значение перечисления {typeof(TEnum).Name}.")
    {
    }

    public UnexpectedEnumValueException(TEnum value) : base($"Неожиданное значение перечисления {typeof(TEnum).Name}: {value}.")
    {
        Value = value;
    }

    /// <summary>
    /// The value that was not expected.
    /// </summary>
    public TEnum? Value { get; }
}
