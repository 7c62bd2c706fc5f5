/*
 * Lists the SMEV 3 transformations as numbered members. Because every member carries an explicit
 * number, moving a line changes nothing, while changing a number changes the member that an
 * integer maps to. The numbers run from 0 to 58 without gaps or repeats, so a new member would
 * take 59. Members whose names differ only in their version suffix, such as the two StoveHeating
 * members, are separate values.
 */
namespace Allabex.SMU.DomainObjects.Smev3
{
    using System;

    /// <summary> Список доступных трансформаций для СМЭВ 3 </summary>
    [Serializable]
    public enum Smev3InfoType
    {
        /// <summary>
        /// Zero, so an unset field of this type reads as UnknownInfoType.
        /// </summary>
        UnknownInfoType = 0,
        ExcerptFromTheHouseholdBook_v1_0_0 = 1,
        EpguHubGetdata_v3_1_1 = 2,
        EpguHubEqueue_v3_1_0 = 3,
        EpguHubApartment_v3_1_2 = 4,
        EpguHubAdvertising_v3_1_3 = 5,
        StoveHeating_v1_0_0 = 6,
        StoveHeating_v1_0_1 = 7,
        IssuanceDocuments_v_1_0_0 = 8,
        IssuanceDocuments_v_2_0_0 = 9,
        EgrnStatement_v1_1_2 = 10,
        MKRFLicInfo_v1_0_1 = 11,
        BapForPeriod_v1_0_1 = 12,
        BenefitsCareForPeriod_v1_0_1 = 13,
        BenefitsForPeriod_v1_0_1 = 14,
        BenefitsOnDate_v1_0_1 = 15,
        PensionsForPeriod_v1_0_1 = 16,
        PensionsOnDate_v1_0_1 = 17,
        SnilsByData_v1_1_2 = 18,
        SnilsByAdditionalData_v1_0_1 = 19,
        VipUL_v4_0_2 = 20,
        VipUL_v4_0_6 = 21,
        VipIP_v4_0_2 = 22,
        VipIP_v4_0_5 = 23,
        VipIP_v4_0_6 = 24,
        NDFL3_v4_0_5 = 25,
        FNSInnGroup_v4_0_1 = 26,
        FNSInnSingular_v4_0_1 = 27,
        FNSZadorg_v4_0_4 = 28,
        Ndfl3Doh_v4_0_0 = 29,
        /// <summary>
        /// From here to 886 the names carry no version suffix, unlike most of the members before
        /// and after.
        /// </summary>
        FnsGetDebts = 30,
        MsuFnsInnFl = 31,
        MsuFnsInnGr = 32,
        MsuFnsNdfl = 33,
        MsuMonumentLicence = 34,
        MsuPfrBap = 35,
        MsuPfrSsn = 36,
        MsuUsrExtract = 37,
        LkOrderEventSCVDEV_v3_1_0 = 38,
        LkOrderEventPROD_v3_1_0 = 39,
        LkOrderEvent_v3_1_1 = 40,
        LkEqueue_v3_1_0 = 41,
        EpguEqueue_v3_1_0 = 42,
        EpguElkOrder_v3_1_0 = 43,
        EpguElkOrder_v3_2_0 = 44,
        EpguElkStatus_v1_0_2 = 45,
        ZagsInform_v4_0_4 = 46,
        ZagsBrakRastInf_v4_0_0 = 47,
        ZagsBrakZakInf_v4_0_0 = 48,
        ZagsFatalInf_v4_0_1 = 49,
        ZagsNalZapAkt_v4_0_0 = 50,
        ZagsParentInf_v4_0_0 = 51,
        ZagsPerNameInf_v4_0_0 = 52,
        ZagsRogdInf_v4_0_1 = 53,
        MvdGuvmPassportDossier_v1_0_0 = 54,
        MvdGuvmPassportValidity_v1_1_0 = 55,
        MvdGismuExportLivingPlaceRegistration_v1_2_0 = 56,
        MvdGismuExportStayingPlaceRegistration_v1_2_0 = 57,
        /// <summary>
        /// The highest number in use. Any other integer cast to this type is accepted by the
        /// language but matches no named member.
        /// </summary>
        MvdGismuEsflPassportFullByPersonDoc_v1_0_0 = 58
    }
}
