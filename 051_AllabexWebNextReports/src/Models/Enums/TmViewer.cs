/*
 * Where a report opens, each value with a Description text; values are implicit, 0 through 3.
 */
using System.ComponentModel;

namespace Allabex.WebNext.Reports.Models.Enums
{
    [Serializable]
    public enum TmViewer
    {
        /// <summary>
        /// None is 0, the default value of an uninitialized field of this type.
        /// </summary>
        [Description("Не задано")]
        None,

        [Description("Внутренний редактор")]
        InsideEditor,

        [Description("Внутренний просмоторщик")]
        InsideViewer,

        [Description("Внешнее приложение")]
        OutsideEditor,
    }
}
