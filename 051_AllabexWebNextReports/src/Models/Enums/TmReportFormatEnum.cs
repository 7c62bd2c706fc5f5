/*
 * Report output formats, each with a Description text; the numeric values 0, 4 and 5 are set
 * explicitly.
 */
using System;
using System.ComponentModel;

namespace Allabex.WebNext.Reports.Models.Enums
{
    [Serializable]
    public enum TmReportFormatEnum
    {
        [Description("Согласно шаблону")]
        Shablon = 0,

        [Description("Pdf")]
        Pdf = 4,

        [Description("Rtf")]
        Rtf = 5,
    }
}
