/*
 * String codes that identify settings objects and their properties. SmevSettingsAdapter passes an
 * ObjCodeID and an ObjPropID together to read or write one stored value. Each constant's value
 * equals its name letter for letter, so changing a value changes which stored setting is
 * addressed. The object codes are grouped into filter request codes and information codes. The
 * property codes include parallel test and production sets.
 */
namespace Allabex.SMEV.DomainObjects.Constants
{
    public static class ObjCodeID
    {
        /// <summary>
        /// Object code under which every setting in SmevSettingsAdapter is read or written.
        /// </summary>
        public const string NASTR_SMEV = "NASTR_SMEV";
        public const string NASTR_DATA_GROUP_FILTER = "NASTR_DATA_GROUP_FILTER";
        public const string SMEV_DATA_GROUP = "SMEV_DATA_GROUP";
        #region ФИЛЬТР
        public const string EGRN_STATEMENT_REQ = "EGRN_STATEMENT_REQ";
        public const string FNS_EGRIP_REQ = "FNS_EGRIP_REQ";
        public const string FNS_EGRUL_REQ = "FNS_EGRUL_REQ";
        public const string FNS_ZPVIPEGRIP_REQ = "FNS_ZPVIPEGRIP_REQ";
        public const string FNS_ZPVIPEGRUL_REQ = "FNS_ZPVIPEGRUL_REQ";
        public const string FNS_NDFL3 = "FNS_NDFL3";
        /// <summary>
        /// These three values match their mixed-case names, not an upper-case form like their
        /// neighbours.
        /// </summary>
        public const string MsuFnsInnGr = "MsuFnsInnGr";
        public const string MsuFnsInnFl = "MsuFnsInnFl";
        public const string FnsGetDebts = "FnsGetDebts";
        public const string FNS_IDERN_REQ = "FNS_IDERN_REQ";
        public const string MVD_LIVING_PLACE_REG_REQ = "MVD_LIVING_PLACE_REG_REQ";
        public const string MVD_STAYING_PLACE_REG_REQ = "MVD_STAYING_PLACE_REG_REQ";
        public const string MVD_PASS_FULL_BY_PERS_DOC = "MVD_PASS_FULL_BY_PERS_DOC";
        public const string ZAGS_BRAKRASTINF_REQ = "ZAGS_BRAKRASTINF_REQ";
        public const string ZAGS_BRAKZAKINF_REQ = "ZAGS_BRAKZAKINF_REQ";
        public const string ZAGS_FATALINF_REQ = "ZAGS_FATALINF_REQ";
        public const string ZAGS_NALZAPAKT_REQ = "ZAGS_NALZAPAKT_REQ";
        public const string ZAGS_PARENTINF_REQ = "ZAGS_PARENTINF_REQ";
        public const string ZAGS_PERNAMEINF_REQ = "ZAGS_PERNAMEINF_REQ";
        public const string ZAGS_ROGDINF_REQ = "ZAGS_ROGDINF_REQ";
        public const string SMEV_PFR_BAP = "SMEV_PFR_BAP";
        public const string SMEV_PFR_SNILS_AD = "SMEV_PFR_SNILS_AD";
        #endregion ФИЛЬТР

        #region ИНФОРМАЦИЯ
        public const string STOVE_HEATING_3 = "STOVE_HEATING_3";
        public const string STOVE_HEATING_3_RESP = "STOVE_HEATING_3_RESP";
        public const string ISSUANCE_DOCS_3 = "ISSUANCE_DOCS_3";
        public const string ISSUANCE_DOCS_3_RESP = "ISSUANCE_DOCS_3_RESP";
        public const string SOCIAL_CONTRACT_RESP = "SOCIAL_CONTRACT_RESP";
        public const string EXTRACT_PROP_REG_RESP = "EXTRACT_PROP_REG_RESP";
        #endregion ИНФОРМАЦИЯ
        public const string DICTIONARY_DATASOURCE = "DICTIONARY_DATASOURCE";
        public const string PROJECT = "PROJECT";
    }

    /// <summary>
    /// Property codes read under an object code. In SmevSettingsAdapter, NASTR_PERS_CERT and
    /// NASTR_PERS_CERT_SEL_TYPE are per user, and the other certificate and SMEV3 codes are common
    /// to all.
    /// </summary>
    public static class ObjPropID
    {
        public const string NASTR_INFO_SYS_CERTIFICATE = "NASTR_INFO_SYS_CERTIFICATE";
        public const string NASTR_PERS_CERT = "NASTR_PERS_CERT";
        public const string NASTR_PERS_CERT_SEL_TYPE = "NASTR_PERS_CERT_SEL_TYPE";
        public const string NASTR_PERS_CERT_USE_IS_WEB = "NASTR_PERS_CERT_USE_IS_WEB";
        /// <summary>
        /// The TEST block mirrors the PROD block entry for entry, and
        /// LoadSmev3ConnectionSettingsAsync picks one block by mode. A property added to only one
        /// block is missing in the other mode.
        /// </summary>
        public const string NASTR_SMEV3_TEST_SRV_ADR = "NASTR_SMEV3_TEST_SRV_ADR";
        public const string NASTR_SMEV3_TEST_FS_TYPE = "NASTR_SMEV3_TEST_FS_TYPE";
        public const string NASTR_SMEV3_TEST_FTP_ADR = "NASTR_SMEV3_TEST_FTP_ADR";
        public const string NASTR_SMEV3_TEST_FTP_LOGIN = "NASTR_SMEV3_TEST_FTP_LOGIN";
        public const string NASTR_SMEV3_TEST_FTP_PASSWORD = "NASTR_SMEV3_TEST_FTP_PASSWORD";
        public const string NASTR_SMEV3_TEST_S3_ADR = "NASTR_SMEV3_TEST_S3_ADR";
        public const string NASTR_SMEV3_TEST_S3_LOGIN = "NASTR_SMEV3_TEST_S3_LOGIN";
        public const string NASTR_SMEV3_TEST_S3_PASSWORD = "NASTR_SMEV3_TEST_S3_PASSWORD";
        public const string NASTR_SMEV3_PROD_SRV_ADR = "NASTR_SMEV3_PROD_SRV_ADR";
        public const string NASTR_SMEV3_PROD_FS_TYPE = "NASTR_SMEV3_PROD_FS_TYPE";
        public const string NASTR_SMEV3_PROD_FTP_ADR = "NASTR_SMEV3_PROD_FTP_ADR";
        public const string NASTR_SMEV3_PROD_FTP_LOGIN = "NASTR_SMEV3_PROD_FTP_LOGIN";
        public const string NASTR_SMEV3_PROD_FTP_PASSWORD = "NASTR_SMEV3_PROD_FTP_PASSWORD";
        public const string NASTR_SMEV3_PROD_S3_ADR = "NASTR_SMEV3_PROD_S3_ADR";
        public const string NASTR_SMEV3_PROD_S3_LOGIN = "NASTR_SMEV3_PROD_S3_LOGIN";
        public const string NASTR_SMEV3_PROD_S3_PASSWORD = "NASTR_SMEV3_PROD_S3_PASSWORD";
        public const string NASTR_DATA_GROUP_FILTER_DG = "NASTR_DATA_GROUP_FILTER_DG";
        public const string NASTR_SMEV_MAIN_DATASOURCE = "NASTR_SMEV_MAIN_DATASOURCE";
        public const string DB_MARKER = "DB_MARKER";
    }
}
