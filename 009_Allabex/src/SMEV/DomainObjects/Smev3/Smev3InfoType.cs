/*
 * Information types for SMEV 3 messages, each with an explicit integer from 0 to 101 with no gaps
 * and no aliases, so each name has its own number. Versions of one message are separate members,
 * such as StoveHeating_v1_0_0 = 1 and StoveHeating_v1_0_1 = 2. Members from 44 on use a different
 * naming style, and some resemble earlier names while carrying different numbers.
 */
namespace Allabex.SMEV.DomainObjects.Smev3
{
    [Serializable]
    public enum Smev3InfoType
    {
        /// <summary>
        /// Zero, and therefore the default of the type. It is distinct from None, which is 44.
        /// </summary>
        UnknownInfoType = 0,

        StoveHeating_v1_0_0 = 1,

        StoveHeating_v1_0_1 = 2,

        IssuanceDocuments_v_1_0_0 = 3,

        IssuanceDocuments_v_2_0_0 = 4,

        SocialCommercialContracts_v1_0_0 = 5,

        SocialCommercialContracts_v1_0_2 = 6,

        ExtractPropertyRegister_v1_0_2 = 7,

        EgrnStatement_v1_1_2 = 8,

        EgrnStatement_v1_2_2 = 9,

        /// <summary>
        /// Similar names recur later, where VipUl_4_0_2 is 98 and VipIp_4_0_2 is 95. A lookup by
        /// name must use the exact spelling to get 10 or 15.
        /// </summary>
        VipUL_v4_0_2 = 10,

        VipUL_v4_0_6 = 11,

        FnsOgrSvEgrip_v4_0_0 = 12,

        FnsOtSvEgrip_v4_0_0 = 13,

        FnsZakSvEgrip_v4_0_0 = 14,

        VipIP_v4_0_2 = 15,

        VipIP_v4_0_5 = 16,

        VipIP_v4_0_6 = 17,

        FnsOgrSvEgrul_v4_0_0 = 18,

        FnsOtSvEgrul_v4_0_0 = 19,

        FnsZakSvEgrul_v4_0_0 = 20,

        FnsZpvipegr_v4_0_1 = 21,

        NDFL3_v4_0_5 = 22,

        FNSInnGroup_v4_0_1 = 23,

        FNSInnSingular_v4_0_1 = 24,

        FNSZadorg_v4_0_4 = 25,

        IDERN_v1_0_0 = 26,

        MvdGismuExportLivingPlaceRegistration_v1_2_0 = 27,

        MvdGismuExportStayingPlaceRegistration_v1_2_0 = 28,

        MvdGismuEsflPassportFullByPersonDoc_v1_0_0 = 29,

        ZagsBrakRastInf_v4_0_0 = 30,

        ZagsBrakZakInf_v4_0_0 = 31,

        ZagsFatalInf_v4_0_1 = 32,

        ZagsNalZapAkt_v4_0_0 = 33,

        ZagsParentInf_v4_0_0 = 34,

        ZagsPerNameInf_v4_0_0 = 35,

        ZagsRogdInf_v4_0_1 = 36,

        BapForPeriod_v1_0_1 = 37,

        BenefitsCareForPeriod_v1_0_1 = 38,

        BenefitsForPeriod_v1_0_1 = 39,

        BenefitsOnDate_v1_0_1 = 40,

        PensionsForPeriod_v1_0_1 = 41,

        PensionsOnDate_v1_0_1 = 42,

        ExtractSnilsByAdditionalData_v1_0_9 = 43,

        None = 44,

        BrakRastInfResponse_v4_0_0 = 45,

        BrakZakInfResponse_v4_0_0 = 46,

        FGIS06032 = 47,

        FNS_EGRIP_OGRSVEGRIP = 48,

        FNS_EGRIP_OTSVEGRIP = 49,

        FNS_EGRIP_ZAKSVEGRIP = 50,

        FNS_EGRUL_OGRSVEGRUL = 51,

        FNS_EGRUL_OTSVEGRUL = 52,

        FNS_EGRUL_ZAKSVEGRUL = 53,

        FNS_IDERN = 54,

        FNS_INN_Group = 55,

        FNS_INN_Singular = 56,

        FNS_NDFL = 57,

        FNS_ZPVIPEGR = 58,

        FNS_Zadorg = 59,

        FatalInfResponse_v4_0_1 = 60,

        FnsEgripIp220522RequestResponse = 61,

        FnsEgripIp231130RequestResponse = 62,

        FnsEgripIp240731RequestResponse = 63,

        FnsEgrul220522RequestResponse = 64,

        FnsEgrul240731RequestResponse = 65,

        FnsZpvipegr_4_0_1 = 66,

        MSTR_USER_PROGRAM_ADM = 67,

        MSTR_USER_PROGRAM_ADM_2 = 68,

        MVD_USER_PCG_WORKER = 69,

        NalZapAktResponse_v4_0_0 = 70,

        OtherSys = 71,

        ParentInfResponse_v4_0_0 = 72,

        PerNameInfResponse_v4_0_0 = 73,

        PfrBapForPeriod = 74,

        PfrBenefitsCareForPeriod = 75,

        PfrBenefitsForPeriod = 76,

        PfrBenefitsOnDate = 77,

        RESP_FOR_PERIOD = 78,

        RESP_ON_DATE = 79,

        RESP_SNILS = 80,

        Request = 81,

        Response = 82,

        RogdInfResponse_v4_0_1 = 83,

        Rr2Zpv111 = 84,

        Rr2Zpv122 = 85,

        SocialCommercialContracts_1_0_0 = 86,

        SocialCommercialContracts_1_0_2 = 87,

        SvEgripRequest_4_0_1 = 88,

        SvEgripRequest_4_0_2 = 89,

        SvEgripRequest_4_0_6 = 90,

        SvEgrulRequest_4_0_1 = 91,

        SvEgrulRequest_4_0_2 = 92,

        SvEgrulRequest_4_0_6 = 93,

        Test = 94,

        VipIp_4_0_2 = 95,

        VipIp_4_0_5 = 96,

        VipIp_4_0_6 = 97,

        VipUl_4_0_2 = 98,

        VipUl_4_0_6 = 99,

        /// <summary>
        /// Identifiers 100 and 101 use Cyrillic letters, which C# allows. Any matching by name must
        /// use the same characters.
        /// </summary>
        ИДЕНТИФ = 100,

        ИДЕНТИФ_ГУ = 101
    }
}
