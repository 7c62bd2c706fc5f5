using System.Data;
using Allabex.Core.Collections;

namespace Allabex.Svod.Utils.Structures.Dictionary.SystemDictions
{
    /// <summary>
    /// The dictionary of the task attributes by the link of the attribute, read from its table (LINK_ATTRIBUTE, ...) as
    /// <see cref="AttributeUtils.GetAttributesDictionary"/> reads it.
    /// </summary>
    public class AttributesDictionary : SerializableDictionary<int, AttributeDescription>
    {
        public AttributesDictionary(DataTable attributesDictionary)
            : base(AttributeUtils.GetAttributesDictionary(attributesDictionary))
        {
        }
    }
}
