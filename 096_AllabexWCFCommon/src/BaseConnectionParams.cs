/*
 * Holds a server address in a UriBuilder, which may carry a user name and password. ToString
 * leaves those out. The builder is not serialized itself: just before serializing, its text is
 * copied into m_serializedAddress, and after deserializing it is rebuilt from that text. Clone
 * copies the object and then gives the copy a builder of its own.
 */
using System;
using System.Runtime.Serialization;

namespace Allabex.WCF.Common
{
    /// <summary>
    /// The address of a server (with the user name and password it may carry).
    /// </summary>
    [Serializable]
    public class BaseConnectionParams : ICloneable
    {
        /// <summary>
        /// Left out of the serialized form; it travels as text through m_serializedAddress.
        /// </summary>
        [NonSerialized]
        private UriBuilder m_address;
        private string m_serializedAddress;

        public BaseConnectionParams()
        {
            m_address = new UriBuilder();
        }

        public BaseConnectionParams(string address)
        {
            m_address = new UriBuilder(address);
        }

        public UriBuilder Address
        {
            get { return m_address; }
            // Assigning null stores an empty builder, so Address never becomes null through this
            // setter.
            set { m_address = value ?? new UriBuilder(); }
        }

        /// <summary>
        /// The address without user name and password.
        /// </summary>
        public override string ToString()
        {
            return ToString(UriComponents.Scheme | UriComponents.Host | UriComponents.Port | UriComponents.Path);
        }

        public string ToString(UriComponents components)
        {
            return Address.Uri.GetComponents(components, UriFormat.Unescaped);
        }

        public virtual object Clone()
        {
            var clone = (BaseConnectionParams)MemberwiseClone();
            // The clone gets its own builder, so changing the copy's address leaves the original
            // unchanged; the user name and password are copied from the original builder.
            clone.m_address = new UriBuilder(Address.Uri) { UserName = Address.UserName, Password = Address.Password };
            return clone;
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // UriBuilder's text keeps the user name and password, so both survive the round trip.
            m_serializedAddress = Address.ToString();
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            m_address = new UriBuilder(m_serializedAddress);
        }
    }
}
