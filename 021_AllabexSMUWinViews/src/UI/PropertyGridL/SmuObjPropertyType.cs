/*
 * Holds the string codes for property data types. They are matched against the upper-cased "Type"
 * column that SmuObjDiscr reads.
 */
using System;

namespace Allabex.SMU.WinViews.UI.PropertyGridL
{
    public class SmuObjPropertyType
    {
        public const String VARCHAR = "VARCHAR";
        public const String INT = "INT";
        public const String NUMERIC = "NUMERIC";
        public const String SMALLINT = "SMALLINT";
        public const String BIT = "BIT";
        public const String DATETIME = "DATETIME";
        public const String CASE = "CASE";
        public const String COMBO = "COMBO";
        public const String MCASE = "MCASE";
        public const String DIRPATH = "DIRPATH";
        public const String REFER = "REFER";
        public const String SINGLE_REFER = "SINGLE_REFER";
        public const String REFER_01 = "REFER_01";
        public const String REFER_02 = "REFER_02";
        public const String FMT_PRIM = "FMT_PRIM";
        public const String OPERATION = "OPERATION";
        /// <summary>
        /// The stored value ends with an underscore, unlike the constant's name, so exact
        /// comparisons need that form.
        /// </summary>
        public const String AUTOMAT = "AUTOMAT_";
        public const String ADRESS = "ADRESS";
    }
}
