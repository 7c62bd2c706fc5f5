/*
 * Classes that XmlSerializer maps to the statement and request header of an extract. Both
 * statement classes reach the same GroupTopRequisites, which carries the registering body,
 * formation date and registration number. Classes without members accept their element but keep
 * none of its content.
 */
using System;
using System.Xml.Serialization;

#pragma warning disable 1591

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    /// <summary>
    /// Statement and request details of the extract schemas (missing from the generated set).
    /// </summary>
    public class TDetailsStatementV02
    {
        [Serializable]
        public class DetailsStatementRealty
        {
            [XmlElement("group_top_requisites")]
            public GroupTopRequisites GroupTopRequisites { get; set; }
        }

        [Serializable]
        public class DetailsStatement
        {
            [XmlElement("group_top_requisites")]
            public GroupTopRequisites GroupTopRequisites { get; set; }
        }

        [Serializable]
        public class GroupTopRequisites
        {
            [XmlElement("organ_registr_rights")]
            public string OrganRegistrRights { get; set; }

            /// <summary>
            /// DataType "date" reads and writes this as xs:date, with no time part. Because the
            /// DateTime is not nullable, a missing element leaves DateTime.MinValue.
            /// </summary>
            [XmlElement("date_formation", DataType = "date")]
            public DateTime DateFormation { get; set; }

            [XmlElement("registration_number")]
            public string RegistrationNumber { get; set; }
        }

        [Serializable]
        public class DetailsRequest
        {
        }

        [Serializable]
        public class DetailsRequestPeriod
        {
        }

        [Serializable]
        public class PeriodStartEndAvailable
        {
        }
    }
}
