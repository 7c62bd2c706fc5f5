/*
 * Maps the public_formation element of a right holder. A PublicFormations wrapper holds one
 * PublicFormationType, and its Type carries at most one of five kinds, picked by element name.
 * Three kinds carry the name as a TDictV02.Dict code/value pair and two as plain text, so readers
 * must check Type's runtime class before reading a name.
 */
using System;
using System.Xml.Serialization;

#pragma warning disable 1591

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    /// <summary>
    /// Public formations as right holders (missing from the generated set).
    /// </summary>
    public class TPublicFormationsV02
    {
        [Serializable]
        public class PublicFormations
        {
            [XmlElement("public_formation_type")]
            public PublicFormationType PublicFormationType { get; set; }
        }

        [Serializable]
        public class PublicFormationType
        {
            /// <summary>
            /// On read, XmlSerializer maps each element name to its listed class; on write, it
            /// picks the element name from the runtime class. An element not listed here leaves
            /// Type null.
            /// </summary>
            [XmlElement("foreign_public", typeof(ForeignPublic))]
            [XmlElement("municipality", typeof(Municipality))]
            [XmlElement("russia", typeof(Russia))]
            [XmlElement("subject_of_rf", typeof(SubjectOfRf))]
            [XmlElement("union_state", typeof(UnionState))]
            public object Type { get; set; }
        }

        [Serializable]
        public class ForeignPublic
        {
            [XmlElement("name")]
            public TDictV02.Dict Name { get; set; }
        }

        [Serializable]
        public class Municipality
        {
            [XmlElement("name")]
            public string Name { get; set; }
        }

        [Serializable]
        public class Russia
        {
            [XmlElement("name")]
            public TDictV02.Dict Name { get; set; }
        }

        [Serializable]
        public class SubjectOfRf
        {
            [XmlElement("name")]
            public TDictV02.Dict Name { get; set; }
        }

        [Serializable]
        public class UnionState
        {
            [XmlElement("name")]
            public string Name { get; set; }
        }
    }
}
