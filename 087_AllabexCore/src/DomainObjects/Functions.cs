using System;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// A list of server functions a control or a macro calls, in the order they run.
    /// </summary>
    [Serializable]
    public class Functions
    {
        public FunctionsFunction[] Items { get; set; }

        /// <summary>
        /// The functions of a declaration (the XML of &lt;Functions&gt;, as the desktop reads a control's functions); null when the text is no such declaration.
        /// </summary>
        public static Functions Deserialize(string declaration)
        {
            if (string.IsNullOrWhiteSpace(declaration))
                return null;
            try
            {
                return Allabex.Core.Serialization.Serializer.XmlDeserialize<Functions>(declaration);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }
    }
}
