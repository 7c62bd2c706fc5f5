using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Allabex.SMEV.XML.XML;

namespace Allabex.SMEV.XML.Data.XML.Smev3.PFR.BenefitsCommon;

public class BenefitsCommon_v1_0_0
{
    public const string NAMESPACE = "http://kvs.pfr.com/benefits-common/1.0.0";

    /// <summary>
    ///     Данные запроса об осуществленных выплатах с даты
    /// </summary>
    public interface IRequestOnDateGroup : IBaseRequestDataGroup
    {
        /// <summary>
        ///     Дата запроса
        /// </summary>
        DateTime AppDate { get; set; }
    }

    /// <summary>
    ///     Данные запроса об осуществленных выплатах за период
    /// </summary>
    public interface IRequestOnPeriodGroup : IBaseRequestDataGroup
    {
        /// <summary>
        ///     Дата начала запрашиваемого периода
        /// </summary>
        DateTime BeginPeriod { get; set; }

        /// <summary>
        ///     Количество запрашиваемых месяцев (после даты начала запрашиваемого периода)
        /// </summary>
        int NumberOfMonths { get; set; }
    }

    /// <summary>
    ///     Базовые данные запроса
    /// </summary>
    public interface IBaseRequestDataGroup : SmevSupplementaryCommons_v1_0_1.IPhysicalPersonQualifiedName
    {
        /// <summary>
        ///     СНИЛС
        /// </summary>
        string Snils { get; set; }

        /// <summary>
        ///     Дата рождения
        /// </summary>
        DateTime BirthDate { get; set; }

        /// <summary>
        ///     Пол
        /// </summary>
        SmevSupplementaryCommons_v1_0_1.GenderType Gender { get; set; }
    }

    [GeneratedCode("System.Xml", "4.6.1067.0")]
    [XmlType(Namespace = "http://kvs.pfr.com/benefits-common/1.0.0")]
    [Serializable]
    [DesignerCategory("code")]
    public class MonthlyPaymentType
    {
        [XmlElement("Year", DataType = "gYear")]
        public string Year { get; set; }

        [XmlElement("Month", DataType = "gMonth")]
        public string Month { get; set; }

        [XmlElement("TotalPaymentsSum")]
        public decimal TotalPaymentsSum { get; set; }

        [XmlElement("NumberOfPayments")]
        public int NumberOfPayments { get; set; }

        [XmlArray("Payments")]
        [XmlArrayItem("Payment", IsNullable = false)]
        public List<PaymentType> Payments { get; set; }
    }

    [GeneratedCode("System.Xml", "4.6.1067.0")]
    [XmlType(Namespace = "http://kvs.pfr.com/benefits-common/1.0.0")]
    [Serializable]
    [DesignerCategory("code")]
    public class PaymentType : IPaymentDataGroup
    {
        [XmlElement("Type")]
        public string Type { get; set; }

        [XmlElement("Base")]
        public string Base { get; set; }

        [XmlElement("Sum")]
        public decimal Sum { get; set; }

        [XmlElement("PaymentDetail")]
        public List<PaymentDetailType> PaymentDetail { get; set; }
    }

    public interface IPaymentDataGroup
    {
        string Type { get; set; }

        string Base { get; set; }

        decimal Sum { get; set; }
    }

    [GeneratedCode("System.Xml", "4.6.1067.0")]
    [XmlType(Namespace = "http://kvs.pfr.com/benefits-common/1.0.0")]
    [Serializable]
    [DesignerCategory("code")]
    public class PaymentDetailType : IPaymentDataGroup
    {
        [XmlElement("Type")]
        public string Type { get; set; }

        [XmlElement("Base")]
        public string Base { get; set; }

        [XmlElement("Sum")]
        public decimal Sum { get; set; }
    }
}
