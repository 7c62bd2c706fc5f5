using System;

namespace Allabex.Core.Data
{
    /// <summary>
    /// How an outcome code is shown (its appearance, e.g. "document").
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class AppearanceAttribute : Attribute
    {
        public AppearanceAttribute(string appearance)
        {
            Appearance = appearance;
        }

        public string Appearance { get; }
    }
}
