using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Allabex.Smeta.DomainObjects.Items
{
    /// <summary>
    /// Numbers skip 3, so sell=1, sellReturn=2, buy=4, buyReturn=5, and they must not be
    /// renumbered. This enum has no StringEnumConverter, so Json.NET writes it as its number.
    /// </summary>
    public enum CheckType
    {
        //sell
        sell = 1,

        //sell return
        sellReturn = 2,

        //buy
        buy = 4,

        //buy return
        buyReturn = 5
    }

    public enum PayType
    {
        //cash payment
        cash = 0,

        //electronic payment
        electronically = 1,

        //prepayment (balance down)
        prepaid = 2,

        //postpayment (credit)
        credit = 3,

        //another payment type
        other = 4
    }

    /// <summary>
    /// A plain rate uses its percent, while a fractional rate uses 100 plus the percent: vat20 is
    /// 20, and vat120 is 120 for 20/120. none is 1, not a rate. vat0 is the default value.
    /// </summary>
    public enum TaxType
    {
        //VAT rate 0%
        vat0 = 0,

        //VAT rate 10%
        vat10 = 10,

        //VAT rate 10/110
        vat110 = 110,

        //VAT rate 18%
        vat18 = 18,

        //VAT rate 18/118
        vat118 = 118,

        //VAT rate 20%
        vat20 = 20,

        //VAT rate 20/120
        vat120 = 120,

        //VAT rate 5%
        vat5 = 5,

        //VAT rate 5/105
        vat105 = 105,

        //VAT rate 7%
        vat7 = 7,

        //VAT rate 7/107
        vat107 = 107,

        //VAT rate 22%
        vat22 = 22,

        //VAT rate 22/122
        vat122 = 122,

        //VAT rate without taxation
        none = 1
    }

    /// <summary>
    /// Numbering starts at 1, so default(PaymentMethod), which is 0, is not a named member.
    /// </summary>
    public enum PaymentMethod
    {
        //Полная оплата, в том числе с учетом аванса (предварительной оплаты) в момент передачи предмета расчета
        fullPayment = 1,

        fullPrepayment = 2,

        creditPayment = 3,

        //Полная оплата в кредит
        credit = 4,

        prepayment = 5,

        advance = 6,

        partialPayment = 7
    }

    /// <summary>
    /// Power-of-two values combine as flags. StringEnumConverter writes a combination as
    /// comma-separated names, so bankPayingAgent | payingAgent becomes "bankPayingAgent,
    /// payingAgent".
    /// </summary>
    [Flags, JsonConverter(typeof(StringEnumConverter))]
    public enum Agents
    {
        none = 0,

        //банковский платежный агент
        bankPayingAgent = 1,

        //банковский платежный субагент,
        bankPayingSubagent = 2,

        //платежный агент,
        payingAgent = 4,

        //платежный субагент,
        payingSubagent = 8,

        //поверенный,
        attorney = 16,

        //комиссионер
        commissionAgent = 32,

        //иной агент
        another = 64
    }

    /// <summary>
    /// Flags with no zero member, so an empty set has no name.
    /// </summary>
    [Flags, JsonConverter(typeof(StringEnumConverter))]
    public enum TaxationTypes
    {
        //общая система налогообложения
        osn = 1,

        //усн «доходы»
        usnIncome = 2,

        //усн «доходы минус расходы»
        usnIncomeOutcome = 4,

        //единый налог на вмененный доход
        envd = 8,

        //единый сельскохозяйственный налог
        esn = 16,

        //патентная система налогообложения
        patent = 32
    }
}
