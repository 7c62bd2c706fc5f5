/*
 * Abstract base for an update target. It holds identity, display text, application name, update
 * source, a disabled flag and a checking period, all serialized to XML, plus Deleted and Info,
 * which stay in memory only. Subclasses supply IconName and Clone and pass themselves to the copy
 * constructor, which copies every property, with Source and Info shared by reference.
 */
using System;
using System.Xml.Serialization;

namespace Allabex.ApplicationUpdate.Mono
{
    [Serializable()]
    [System.Diagnostics.DebuggerDisplay("Name={Name}")]
    public abstract class ApplicationUpdateTarget : ICloneable
    {
        private string m_id;
        /// <summary>
        /// Zero until set, so a target read from XML without a checkPeriod element has a zero
        /// period.
        /// </summary>
        private TimeSpan m_checkingPeriod = TimeSpan.Zero;

        protected ApplicationUpdateTarget() { }

        protected ApplicationUpdateTarget(ApplicationUpdateTarget other)
        {
            ID = other.ID;
            Name = other.Name;
            Description = other.Description;
            ApplicationName = other.ApplicationName;
            Source = other.Source;
            Disabled = other.Disabled;
            Deleted = other.Deleted;
            Info = other.Info;
            CheckingPeriod = other.CheckingPeriod;
        }

        [XmlAttribute("id")]
        public string ID
        {
            get { return m_id; }
            // Surrounding whitespace is trimmed, so an ID read from XML with padding still
            // matches. Null stays null.
            set { m_id = value == null ? null : value.Trim(); }
        }

        [XmlElement("name")]
        public string Name { get; set; }

        [XmlElement("description")]
        public string Description { get; set; }

        [XmlElement("application")]
        public virtual string ApplicationName { get; set; }

        [XmlElement("source")]
        public ApplicationUpdateSource Source { get; set; }

        [XmlAttribute("disabled")]
        public bool Disabled { get; set; }

        [XmlIgnore]
        public bool Deleted { get; set; }

        [XmlIgnore]
        public AppInfo Info { get; set; }

        [XmlElement("checkPeriod")]
        public TimeSpan CheckingPeriod
        {
            get { return m_checkingPeriod; }
            set { m_checkingPeriod = value; }
        }

        /// <summary>
        /// Имя иконки
        /// </summary>
        [XmlIgnore]
        public abstract string IconName { get; }
        public abstract object Clone();
    }
}
