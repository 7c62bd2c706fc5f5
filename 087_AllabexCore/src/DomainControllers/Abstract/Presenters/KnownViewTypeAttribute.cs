using System;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// The view interface a presenter shows; the view provider gives the presenter a view of this type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class KnownViewTypeAttribute : Attribute
    {
        public KnownViewTypeAttribute(Type viewType)
        {
            ViewType = viewType;
        }

        public Type ViewType { get; private set; }
    }
}
