using System;

namespace Allabex.Core.DomainControllers.Abstract
{
    /// <summary>
    /// The model type a presenter works with; the presenter provider gives the presenter a model
    /// of this type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class KnownModelTypeAttribute : Attribute
    {
        public KnownModelTypeAttribute(Type modelType)
        {
            ModelType = modelType;
        }

        public Type ModelType { get; private set; }
    }
}
