/*
 * Holds a name and the string values collected under it, in insertion order; ToString returns only
 * the name, which may be null.
 */
using System.Collections.Generic;

namespace Allabex.SMU.ROI.RealEstate
{
    public class REUnknownField
    {
        public string Name { get; set; }
        public readonly List<string> Values = new List<string>();

        public REUnknownField()
        { }

        public REUnknownField(string name)
        {
            Name = name;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
