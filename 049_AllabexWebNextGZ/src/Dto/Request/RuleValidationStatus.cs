using System.ComponentModel;

namespace Allabex.WebNext.GZ.Dto.Request;

/// <summary> Статус выполнения правила валидации связи документов. </summary>
public enum RuleValidationStatus
{
    /// <summary> Правило не выполнено. </summary>
    [Description("Правило не выполнено")]
    Failed = 0,

    /// <summary> Правило выполнено. </summary>
    [Description("Правило выполнено")]
    Passed = 1,

    /// <summary> Требуется внимание. </summary>
    [Description("Требуется внимание")]
    Warning = 2
}
