namespace Allabex.SMEV.Utils.Exceptions;

/// <summary>
/// A value the code does not expect at this point.
/// </summary>
public class UnexpectedValueException : Exception
{
    public UnexpectedValueException(string message) : base(message)
    {
    }

    public UnexpectedValueException(object value) : base($"Неожиданное значение: {value}.")
    {
    }
}
