using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Allabex.Svod.DomainModels.Options
{
    /// <summary>
    /// Reads the values of options (the CODE, VALUE table the option loaders give) as
    /// <see cref="SvodOptionsModel"/> does.
    /// </summary>
    public static class SvodOptionsDataExtensions
    {
        /// <summary>The value of the option (null when it has none).</summary>
        public static string GetStringValue(this DataTable options, string code)
        {
            return SvodOptionsModel.GetStringValue(options, code);
        }

        /// <summary>The numeric value of the option (0 when it has none).</summary>
        public static decimal GetNumericValue(this DataTable options, string code)
        {
            return SvodOptionsModel.GetNumericValue(options, code, 0);
        }

        /// <summary>The fields the option lists (its value, separated by commas or semicolons).</summary>
        public static List<string> GetCheckedFields(this DataTable options, string code)
        {
            return (SvodOptionsModel.GetString(options, code) ?? string.Empty)
                .Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(field => field.Trim())
                .Where(field => field.Length > 0)
                .ToList();
        }
    }
}
