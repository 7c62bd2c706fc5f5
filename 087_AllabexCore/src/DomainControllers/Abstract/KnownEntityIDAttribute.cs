using System;

namespace Allabex.Core.DomainControllers.Abstract
{
    /// <summary>
    /// The entity a model stands for; presenters and models are found by it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public class KnownEntityIDAttribute : Attribute
    {
        public KnownEntityIDAttribute(string entityID)
        {
            EntityID = entityID;
        }

        public string EntityID { get; private set; }
    }
}
