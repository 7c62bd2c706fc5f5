/*
 * Declares string codes for entity kinds, grouped into regions, and extension methods that convert
 * between these codes and EntityIdentifier. A code is wrapped with EntityIdentifier() and read
 * back through GetObjCode() or IsVirtualEntityID(). Each EntityIdentifier overload reads Value and
 * passes it to the string overload.
 */
using Allabex.Core.Identifiers;

namespace Allabex.SMU.DomainObjects.Constants
{
	/// <summary>
	/// The class is static and not nested, which C# requires for the extension methods declared in
	/// it.
	/// </summary>
	public static class EntityID
	{
		#region SMEV
		/// <summary>
		/// НАСТР_СМЭВ
		/// </summary>
		public const string NASTR_SMEV = "NASTR_SMEV";
		#endregion

		#region
		#region МВД
		public const string MVD_PASSPORT_VALIDITY_REQ		 = "MVD_PASSPORT_VALIDITY_REQ";
		public const string MVD_PASSPORT_DOSSIER_REQ		 = "MVD_PASSPORT_DOSSIER_REQ";
		public const string MVD_LIVING_PLACE_REG_REQ		 = "MVD_LIVING_PLACE_REG_REQ";
		public const string MVD_STAYING_PLACE_REG_REQ		 = "MVD_STAYING_PLACE_REG_REQ";
		public const string MVD_PASS_FULL_BY_PERS_DOC		 = "MVD_PASS_FULL_BY_PERS_DOC";
		#endregion


		#region ЗАГС
		public const string ZAGS_INFORM_REQ					 = "ZAGS_INFORM_REQ";
		public const string ZAGS_BRAKRASTINF_REQ			 = "ZAGS_BRAKRASTINF_REQ";
		public const string ZAGS_BRAKZAKINF_REQ				 = "ZAGS_BRAKZAKINF_REQ";
		public const string ZAGS_FATALINF_REQ				 = "ZAGS_FATALINF_REQ";
		public const string ZAGS_NALZAPAKT_REQ				 = "ZAGS_NALZAPAKT_REQ";
		public const string ZAGS_PARENTINF_REQ				 = "ZAGS_PARENTINF_REQ";
		public const string ZAGS_PERNAMEINF_REQ				 = "ZAGS_PERNAMEINF_REQ";
		public const string ZAGS_ROGDINF_REQ				 = "ZAGS_ROGDINF_REQ";
		#endregion

		#region МСУ
		/// <summary>
		/// Several values in this region differ from their constant names, for example
		/// MSU_USR_EXTRACT holds "MsuUsrExtract". Callers must compare against the constant and not
		/// against its spelled-out name.
		/// </summary>
		public const string MSU_USR_EXTRACT					 = "MsuUsrExtract";
		public const string MSU_FNS_INN_FL					 = "MsuFnsInnFl";
		public const string MSU_FNS_INN_GR					 = "MsuFnsInnGr";
		public const string FNS_GET_DEBTS					 = "FnsGetDebts";
		public const string MSU_FNS_NDFL					 = "MsuFnsNdfl";
		public const string NDFL3_DOH_REQ					 = "NDFL3_DOH_REQ";
		public const string MSU_PFR_SSN						 = "MsuPfrSsn";
		public const string PFR_SNILS_ADD_DATA				 = "MsuPfrSnilsByAdditionalData";
		public const string MSU_PFR_BAP						 = "MsuPfrBap";
		public const string MSU_EGRP_OBJ_DOS				 = "MsuEgrpObjDos";
		public const string EGRP_OBJ_PER_DOC				 = "EgrpObjPerDoc";
		public const string MSU_EGRP_SUB_HIST_DOC			 = "MsuEgrpSubHistDoc";
		public const string MSU_EXTRACT_SUBJECT				 = "MSU_EXTRACT_SUBJECT";
		public const string EGRP_SPR_PRAV_DOC				 = "EgrpSprPravDoc";
		public const string MSU_GKN_ZU_KP					 = "MsuGknZuKp";
		public const string GKN_KV							 = "GknKv";
		public const string GKN_KS_ZU_KS					 = "GknKsZuKs";
		public const string GKN_KPT							 = "GknKpt";
		public const string MSU_OBJECT_INFO					 = "MsuObjectInfo";
		public const string KAIS_TO_GKN						 = "KaisToGkn";
		public const string MSU_OBJECT_INFO_PORTAL			 = "MsuObjectInfoPortal";
		public const string LAND_COST_INFO					 = "LandCostInfo";
		public const string EGRN_STATEMENT_REQ				 = "EGRN_STATEMENT_REQ";
		public const string FMS_GET_ADR						 = "FmsGetAdr";
		public const string FMS_CHECK_ADR					 = "FmsCheckAdr";
		public const string MSU_MONUMENT_LICENCE			 = "MsuMonumentLicence";
		#endregion


		#region Печь
		/// <summary>
		/// Request codes are paired with a code that carries the _RESP suffix.
		/// </summary>
		public const string STOVE_HEATING_3					 = "STOVE_HEATING_3";
		public const string STOVE_HEATING_3_RESP			 = "STOVE_HEATING_3_RESP";
		#endregion

		/// <summary>
		/// These two constants sit only in the outer unnamed region, not in a named subregion.
		/// </summary>
		public const string ISSUANCE_DOCS_3					 = "ISSUANCE_DOCS_3";
		public const string ISSUANCE_DOCS_3_RESP			 = "ISSUANCE_DOCS_3_RESP";
		#endregion

		#region Methods
		/// <summary>
		/// Builds a new EntityIdentifier from the string, with no check on the value here.
		/// </summary>
		public static EntityIdentifier EntityIdentifier(this string entityID)
		{
			return new EntityIdentifier(entityID);
		}

		/// <summary>
		/// Reads Value and passes it to the string overload. The object code therefore equals the
		/// identifier's Value unchanged.
		/// </summary>
		public static string GetObjCode(this EntityIdentifier entityID)
		{
			return entityID.Value.GetObjCode();
		}
		/// <summary>
		/// Returns the input as it is, so null or empty input comes back the same.
		/// </summary>
		public static string GetObjCode(this string entityID)
		{
			return entityID;
		}

		/// <summary>
		/// Reads Value and passes it to the string overload. The result is therefore false for any
		/// identifier whose Value can be read.
		/// </summary>
		public static bool IsVirtualEntityID(this EntityIdentifier entityID)
		{
			return entityID.Value.IsVirtualEntityID();
		}
		/// <summary>
		/// Returns false for every input, including null and empty strings.
		/// </summary>
		public static bool IsVirtualEntityID(this string entityID)
		{
			return false;
		}
		#endregion
	}
}
