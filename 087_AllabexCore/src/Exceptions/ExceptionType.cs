using System.ComponentModel;

namespace Allabex.Core.Exceptions
{
    /// <summary>
    /// How grave an error is; the description is the word that opens a message of that kind.
    /// </summary>
    public enum ExceptionType
    {
        [Description("Ошибка")]
        Error = 0,

        [Description("Предупреждение")]
        Soft = 1,

        [Description("Критическая ошибка")]
        Critical = 2
    }
}
