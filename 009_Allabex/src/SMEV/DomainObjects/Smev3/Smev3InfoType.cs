namespace Allabex.SMEV.DomainObjects.Smev3
{
    /// <summary>
    /// Values identify message kinds and their schema versions, so keep the numbers unchanged. Zero
    /// means the kind was not recognised.
    /// </summary>
    [Serializable]
    public enum Smev3InfoType
    {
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

        ExtractSnilsByAdditionalData_v1_0_9 = 43
    }
}
