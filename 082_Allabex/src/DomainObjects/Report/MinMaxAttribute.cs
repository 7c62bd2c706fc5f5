using System;

namespace Allabex.Reports.DomainObjects.Report
{
    /// <summary>
    /// The smallest and greatest value the layout designer takes for a property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MinMaxAttribute : Attribute
    {
        public MinMaxAttribute(double min, double max)
        {
            Min = min;
            Max = max;
        }

        public double Min { get; }

        public double Max { get; }
    }
}
