using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons
{
    public class TStatementCommons_v0_1
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/TStatementCommons";

        public static readonly XmlQualifiedName QualifiedName = new XmlQualifiedName("stCom", NAMESPACE);

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        public class TEGRNRequestHeader
        {
            [XmlElement("actionCode")]
            public Dictionary.DActionCode_v0_1.DActionCode? ActionCode { get; set; }
            [XmlIgnore]
            public bool ActionCodeSpecified => ActionCode.HasValue;

            [XmlElement("statementType")]
            public string StatementType { get; set; }

            [XmlElement("creationDate")]
            public DateTime CreationDate { get; set; }

            [XmlElement("accessKey")]
            public string AccessKey { get; set; }
            [XmlIgnore]
            public bool AccessKeySpecified => !string.IsNullOrWhiteSpace(AccessKey);
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        public class TEGRNRequestDeliveryDetails
        {
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        public class TEGRNRequestAgreements : EgrnStatementCommons.IBasicStatementAgreements<DAgreements_v0_1.DPersDataAgreements, DAgreements_v0_1.DActualDataAgreements, DAgreements_v0_1.DQualityOfServiceAgreements>
        {
            [XmlElement("persDataProcessingAgreement")]
            public DAgreements_v0_1.DPersDataAgreements? PersDataProcessingAgreement { get; set; }
            [XmlIgnore]
            public bool PersDataProcessingAgreementSpecified => PersDataProcessingAgreement.HasValue;

            [XmlElement("actualDataAgreement")]
            public DAgreements_v0_1.DActualDataAgreements? ActualDataAgreement { get; set; }
            [XmlIgnore]
            public bool ActualDataAgreementSpecified => ActualDataAgreement.HasValue;

            [XmlElement("qualityOfServiceAgreement")]
            public DAgreements_v0_1.DQualityOfServiceAgreements? QualityOfServiceAgreement { get; set; }
            [XmlIgnore]
            public bool QualityOfServiceAgreementSpecified => QualityOfServiceAgreement.HasValue;

            [XmlElement("qualityOfServiceTelephoneNumber")]
            public string QualityOfServiceTelephoneNumber { get; set; }
            [XmlIgnore]
            public bool QualityOfServiceTelephoneNumberSpecified => !string.IsNullOrWhiteSpace(QualityOfServiceTelephoneNumber);
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        public class TStatementObjects
        {
            [XmlElement("object")]
            public List<TObject_v0_1.TObject> Object { get; set; }
        }
    }
}
