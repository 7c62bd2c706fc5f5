namespace Allabex.Core.Serialization
{
    /// <summary>
    /// XML serialization as extension methods (see <see cref="Serializer"/>).
    /// </summary>
    public static class XmlSerializationExtensions
    {
        /// <summary>
        /// The object the XML text holds.
        /// </summary>
        public static T XmlDeserialize<T>(this string xml)
        {
            return Serializer.XmlDeserialize<T>(xml);
        }
    }
}
