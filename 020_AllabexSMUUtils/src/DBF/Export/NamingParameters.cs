/*
 * Expands name templates by replacing each {key} with its value. For example, with n = 3, SUM{n}
 * becomes SUM3; placeholders without a key stay as they are.
 */
using System.Collections.Generic;

namespace Allabex.SMU.Utils.DBF.Export
{
    public class NamingParameters : Dictionary<string, string>
    {
        public string ParseName(string formatName)
        {
            string rez = formatName;
            foreach (string key in Keys)
            {
                rez = rez.Replace("{" + key + "}", this[key]);
            }

            return rez;
        }
    }

}
