/*
 * Maps a column description dictionary to a one-letter type code: N for integers, Y for floating
 * or decimal numbers, D for dates, B for booleans and C for anything else. A non-empty DataType
 * entry decides on its own. Only when DataType is missing, null or empty are the xtype entry, and
 * for number columns the format entry, consulted.
 */
using Allabex.Json.Converters;

namespace Allabex.WebNext.GZ.Models.Utils
{
    public static class UtilsGz
    {
        public static string XTypeChar(this Dictionary<string, object> column)
        {
            string inputType = column.ContainsKey("DataType") ? column["DataType"]?.ToString() : "";
            
            if (!string.IsNullOrEmpty(inputType))
            {
                // DataType is parsed case-insensitively as an ExpandedTypeCode. If parsing fails,
                // the result is the final C, and xtype is not checked at all.
                if (Enum.TryParse(typeof(ExpandedTypeCode), inputType, true, out object parseExpCode))
                {
                    switch ((ExpandedTypeCode)parseExpCode)
                    {
                        case ExpandedTypeCode.SByte:
                        case ExpandedTypeCode.Byte:
                        case ExpandedTypeCode.Int16:
                        case ExpandedTypeCode.UInt16:
                        case ExpandedTypeCode.Int32:
                        case ExpandedTypeCode.UInt32:
                        case ExpandedTypeCode.Int64:
                        case ExpandedTypeCode.UInt64:
                            return "N";
                        case ExpandedTypeCode.Boolean:
                            return "B";
                        case ExpandedTypeCode.DateTime:
                            return "D";
                        case ExpandedTypeCode.Double:
                        case ExpandedTypeCode.Decimal:
                            return "Y";
                        // Any other parsed code gives C.
                        default:
                            return "C";
                    }
                }
            }
            else
            {
                string xType = column.ContainsKey("xtype") ? column["xtype"]?.ToString() : "";

                // The match ignores case. A missing or null xtype gives C.
                switch (xType?.ToLower())
                {
                    case "numbercolumn":
                        // A number column counts as an integer only when it has a non-empty format
                        // containing neither a comma nor a dot. So 0 or 000 give N, while 0.00,
                        // 0,000 or no format at all give Y.
                        string colFormat = column.ContainsKey("format") ? column["format"]?.ToString() : "";
                        if (!string.IsNullOrEmpty(colFormat))
                        {
                            // Если в формате отсутствуют запятые и точки, то это INT,
                            // в остальных случаях - это Float
                            if (!colFormat.Contains(',') && !colFormat.Contains('.'))
                                return "N";
                        }

                        return "Y";
                    case "system.int":
                        return "N";
                    case "datecolumn":
                        return "D";
                    case "checkcolumn":
                        return "B";
                    default:
                        return "C";
                }
            }

            return "C";
        }
    }
}
