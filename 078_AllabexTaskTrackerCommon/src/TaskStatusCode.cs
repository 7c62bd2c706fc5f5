/*
 * Task lifecycle states with fixed numeric values, each tagged with a display text through a
 * Description attribute. Canceling is 7, after the end states, so numeric order does not follow
 * lifecycle order.
 */
using System.ComponentModel;

namespace Allabex.TaskTracker.Common;

public enum TaskStatusCode
{
    [Description("Создана")]
    Created = 0,

    [Description("Добавлена в очередь")]
    Queued = 1,

    [Description("Выполняется")]
    Running = 2,

    [Description("Отменена")]
    Canceled = 3,

    [Description("Завершена с ошибкой")]
    Failed = 4,

    [Description("Завершена")]
    Completed = 5,

    [Description("Удалена")]
    Deleted = 6,

    [Description("Отменяется")]
    Canceling = 7,
}
