using System;

namespace Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate
{
    /// <summary>
    /// The XML name (local name and namespace) of the transform template element a class stands
    /// for; see <see cref="TransformXContainer.Register"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class NameSpaceAttribute : Attribute
    {
        public NameSpaceAttribute(string name, string nameSpace)
        {
            Name = name;
            NameSpace = nameSpace;
        }

        public string Name { get; private set; }

        public string NameSpace { get; private set; }
    }
}
