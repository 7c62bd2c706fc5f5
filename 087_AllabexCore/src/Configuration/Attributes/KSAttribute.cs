using System;

namespace Allabex.Core.Configuration.Attributes
{
    /// <summary>
    /// How a setting of a configuration section is offered to the user: a setting that is not
    /// Visible is hidden and kept at its default by the login screen, one that is not Browsable
    /// is left out of the settings grids.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class KSAttribute : Attribute
    {
        public KSAttribute()
        {
            Visible = true;
            Browsable = true;
        }

        public bool Visible { get; set; }

        public bool Browsable { get; set; }
    }
}
