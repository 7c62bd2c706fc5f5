/*
 * Rewrites a list or dictionary request so that its filter data names a real stored procedure and
 * carries that procedure's parameters. AdjustCustomServProc maps a short alias in
 * FilterData.SPName to a procedure name and input parameters, often moving values out of the
 * identifier's ObjectParameters or LinkVar so they travel only as procedure inputs. Unrecognised
 * names are either resolved through DictionaryAdapter or sent to a generic service-mode procedure.
 * AdjustListParametersByBUserefNastr turns a flag set into extra entries in ObjectParameters and
 * never replaces keys already there. Both methods change the identifier passed in and return
 * nothing.
 */
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeFilters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using System;
using System.Collections.Generic;

namespace Allabex.WebNext.Core.List
{
    public static class DictHelper
    {
        /// <summary>
        /// The alias is matched case-insensitively because the switch runs on the lowercased name,
        /// and di.FilterData is changed in place. Several cases cast di to DocumentListIdentifier
        /// and dereference the result, so those cases require di to be one. userSession is read
        /// only by the admin_jobs case and the default branch.
        /// </summary>
        public static void AdjustCustomServProc(DictionaryIdentifier di, UserSession userSession)
        {
            // With no filter data or no procedure name there is nothing to map, and the identifier
            // is left unchanged.
            if (string.IsNullOrEmpty(di.FilterData?.SPName)) return;

            string key;

            switch (di.FilterData.SPName.ToLower())
            {
                case "adminotbor":
                    di.FilterData.SPName = "dbo.admin_otbor_show";
                    // A null ObjectCode is sent as an empty value.
                    di.FilterData.SPInputParams = Utils.StringDictionaryBySv("@cObjCode", di.ObjectCode ?? "");
                    break;
                case "armotbor":
                    di.FilterData.SPName = "dbo.dict_arm_list";
                    di.FilterData.SPInputParams = Utils.StringDictionaryBySv("@cMode", "otbor");
                    break;
                case "gsufv":
                    di.FilterData.SPName = "dbo.navigator_manage";
                    di.FilterData.SPInputParams = new Allabex.Core.Collections.SerializableStringDictionary();
                    di.FilterData.SPInputParams.Add("@cMode", "get_squery_user_filter_variant");
                    // LinkVar is moved, not copied: it becomes @nLinkNode and is then cleared on
                    // the identifier.
                    di.FilterData.SPInputParams.Add("@nLinkNode", (di as DocumentListIdentifier).LinkVar);
                    (di as DocumentListIdentifier).LinkVar = null;
                    break;
                case "gsuv":
                    di.FilterData.SPName = "dbo.navigator_manage";
                    di.FilterData.SPInputParams = Utils.StringDictionaryBySv("@cMode", "get_squery_user_variant");
                    break;
                case "squery_list":
                    di.FilterData.SPName = "dbo.report_eds_manage";
                    di.FilterData.SPInputParams = Utils.StringDictionaryBySv("@cMode,@PVariant_Codes", "squery_list,@nOtborSq");
                    break;
                case "union_squerys":
                    di.FilterData.SPName = "dbo.union_report_select_squery_variant";
                    di.FilterData.SPInputParams = new Allabex.Core.Collections.SerializableStringDictionary();
                    // Unlike gsufv, LinkVar is copied here and stays set on the identifier.
                    di.FilterData.SPInputParams.Add("@Otbor_link", (di as DocumentListIdentifier).LinkVar);
                    break;
                case "dict_doc_real_restrict":
                    di.FilterData.SPName = "dbo.Dict_Doc_Real_Restrict";
                    di.FilterData.SPInputParams = Utils.StringDictionaryBySv("@cObjList", "");
                    // If the caller put @cDocCode in ObjectParameters, it is moved into the input
                    // params and removed from ObjectParameters, so it is carried only once. When
                    // it is absent, only @cObjList is sent.
                    key = "@cDocCode";
                    if ((di as DocumentListIdentifier).ObjectParameters?.Dictionary?.ContainsKey(key) == true)
                    {
                        (di as DocumentListIdentifier).ObjectParameters.Dictionary.TryGetValue(key, out object cDocCodeValue);
                        di.FilterData.SPInputParams.Add(key, cDocCodeValue);
                        (di as DocumentListIdentifier).ObjectParameters.Dictionary.Remove(key);
                    }
                    break;
                case "maket_manage":
                    di.FilterData.SPName = "dbo.maket_manage";
                    // ObjectCode is placed inside the value text, so a null ObjectCode
                    // interpolates as an empty value.
                    di.FilterData.SPInputParams = Utils.StringDictionaryBySv("@cMode, @maket_code", $"get_all_variants_units, {di.ObjectCode}");
                    break;
                case "fullreportlist":
                    di.FilterData.SPName = "dbo.select_dict_varcalc";
                    di.FilterData.SPInputParams = Utils.StringDictionaryBySv("@nMode", 2.ToString());
                    break;
                case "admin_jobs":
                    // For a non-admin nothing is changed, so SPName stays the alias admin_jobs and
                    // SPInputParams is left as it was. For an admin, the job id is taken from
                    // GridKey and interpolated as text.
                    if (userSession.ConnectionSettings.UserIsSysAdmin)
                    {
                        di.FilterData.SPName = "dbo.admin_jobs";
                        di.FilterData.SPInputParams = Utils.StringDictionaryBySv("@nMode, @uJob_Id", $"8, {(di as DocumentListIdentifier).GridKey}");
                    }
                    break;
                case "bpms_router_object_list":
                    di.FilterData.SPName = "dbo.bpms_router_object_list";
                    // The same ObjectParameters instance becomes the input params, and then the
                    // identifier's reference is cleared, so only FilterData holds it afterwards.
                    di.FilterData.SPInputParams = (di as DocumentListIdentifier).ObjectParameters;
                    (di as DocumentListIdentifier).ObjectParameters = null;
                    break;
                // These names, compared after lowercasing, keep their name and parameters
                // unchanged. Listing them keeps them out of the default branch, where a dbo. name
                // would be passed through DictionaryAdapter.AssertSpName.
                case "dbo.bpms_router_create_doc_list":
                    break;
                case "dbo.bpms_router_task_move_list":
                    break;
                case "dbo.fa_dict_comm_attr_list":
                case "fa_get_folders":
                case "dbo.fa_get_folders":
                    break;
                case "fa_get_ecardlist":
                case "fa_folder_controller":
                case "dbo.fa_folder_controller":
                    // SPName is kept as given, and only the parameters are taken over from
                    // ObjectParameters, as in the bpms_router_object_list case.
                    di.FilterData.SPInputParams = (di as DocumentListIdentifier).ObjectParameters;
                    (di as DocumentListIdentifier).ObjectParameters = null;
                    break;
                default:
                    // The prefix test runs on the original casing, not the lowercased one, so an
                    // unlisted DBO.x goes to the service-mode branch. The name returned by
                    // AssertSpName replaces SPName, and the input params are left untouched.
                    if (di.FilterData.SPName?.StartsWith("dbo.") == true)
                    {
                        var spName = DictionaryAdapter.AssertSpName(CoreManager.CreateCommandArguments(userSession), di);
                        di.FilterData.SPName = spName;
                    }
                    else
                    {
                        // Any other name is treated as a service mode: the procedure receives the
                        // filter's DocCode and CustomQueryMode, an @Result output seeded with 0,
                        // and RefCursors is set to 5.
                        di.FilterData.SPName = "dbo.EXECUTE_SERVICE_MODES";
                        di.FilterData.SPInputParams = Utils.StringDictionaryBySv("@cDocCode,@cModeCode", $"{di.FilterData.DocCode},{di.FilterData.CustomQueryMode}" );
                        di.FilterData.SPOutputParams = Utils.StringDictionaryBySv("@Result", "0");
                        di.FilterData.RefCursors = 5;
                    }
                    break;
            }
        }

        /// <summary>
        /// Each flag test is guarded by ContainsKey, so a key the caller already set is never
        /// overwritten. When several flags target the same key, the first test in code order wins.
        /// </summary>
        public static void AdjustListParametersByBUserefNastr(DictionaryIdentifier identifier, int? bUseRefNastr)
        {
            if (!bUseRefNastr.HasValue) return;

            (identifier as DocumentListIdentifier).ObjectParameters = (identifier as DocumentListIdentifier).ObjectParameters?.Dictionary == null ? new Allabex.Core.Collections.SerializableStringDictionary() : (identifier as DocumentListIdentifier).ObjectParameters;
            var SPInputParams = (identifier as DocumentListIdentifier).ObjectParameters;

            // Any positive value, flagged or not, adds @used_doc_code from FilterData.DocCode.
            // Zero or negative values skip this step, but their bits are still tested below.
            if (bUseRefNastr > 0 && !SPInputParams.Dictionary.ContainsKey("@used_doc_code"))
            {
                SPInputParams.Dictionary.Add("@used_doc_code", identifier.FilterData.DocCode);
            }
            // Order matters for @used_corr_type_code. For example, if both the UseCorrTypeSender
            // and UseTypeCorrPost bits are set, this test adds USE_CORR_TYPE_SENDER and the later
            // test is skipped.
            if ((bUseRefNastr & (int)ListFilterRefNastr.UseCorrTypeSender) == (int)ListFilterRefNastr.UseCorrTypeSender && !SPInputParams.Dictionary.ContainsKey("@used_corr_type_code"))
            {
                SPInputParams.Dictionary.Add("@used_corr_type_code", "USE_CORR_TYPE_SENDER");
            }
            // @used_account_type_code follows the same first-wins rule across this test,
            // UseTypeAcc and UseTypeAccUchr.
            if ((bUseRefNastr & (int)ListFilterRefNastr.UseCorrTypeSenderAccount) == (int)ListFilterRefNastr.UseCorrTypeSenderAccount && !SPInputParams.Dictionary.ContainsKey("@used_account_type_code"))
            {
                SPInputParams.Dictionary.Add("@used_account_type_code", "USED_ACC_TYPE_SENDER");
            }
            if ((bUseRefNastr & (int)ListFilterRefNastr.UseTypeCorr) == (int)ListFilterRefNastr.UseTypeCorr && !SPInputParams.Dictionary.ContainsKey("@used_corr_type_code"))
            {
                SPInputParams.Dictionary.Add("@used_corr_type_code", "USE_TYPE_CORR");
            }
            if ((bUseRefNastr & (int)ListFilterRefNastr.UseTypeAcc) == (int)ListFilterRefNastr.UseTypeAcc && !SPInputParams.Dictionary.ContainsKey("@used_account_type_code"))
            {
                SPInputParams.Dictionary.Add("@used_account_type_code", "USED_ACC_TYPE");
            }
            // @OtborOper is stored as the string 16, not as a number.
            if ((bUseRefNastr & (int)ListFilterRefNastr.UseOtborOper) == (int)ListFilterRefNastr.UseOtborOper && !SPInputParams.Dictionary.ContainsKey("@OtborOper"))
            {
                SPInputParams.Dictionary.Add("@OtborOper", "16");
            }
            if ((bUseRefNastr & (int)ListFilterRefNastr.UseTypeAccUchr) == (int)ListFilterRefNastr.UseTypeAccUchr && !SPInputParams.Dictionary.ContainsKey("@used_account_type_code"))
            {
                SPInputParams.Dictionary.Add("@used_account_type_code", "USE_TYPE_ACC_UCHR");
            }
            if ((bUseRefNastr & (int)ListFilterRefNastr.UseTypeCorrPost) == (int)ListFilterRefNastr.UseTypeCorrPost && !SPInputParams.Dictionary.ContainsKey("@used_corr_type_code"))
            {
                SPInputParams.Dictionary.Add("@used_corr_type_code", "USE_TYPE_CORR_POST");
            }
            if ((bUseRefNastr & (int)ListFilterRefNastr.UseTypeCorrUchr) == (int)ListFilterRefNastr.UseTypeCorrUchr && !SPInputParams.Dictionary.ContainsKey("@used_corr_type_code"))
            {
                SPInputParams.Dictionary.Add("@used_corr_type_code", "USE_TYPE_CORR_UCHR");
            }
            if ((bUseRefNastr & (int)ListFilterRefNastr.UseTypeCorrGzBuy) == (int)ListFilterRefNastr.UseTypeCorrGzBuy && !SPInputParams.Dictionary.ContainsKey("@used_corr_type_code"))
            {
                SPInputParams.Dictionary.Add("@used_corr_type_code", "USE_TYPE_CORR_GZ_BUY");
            }
            if ((bUseRefNastr & (int)ListFilterRefNastr.UseTypeCorrGzOrg) == (int)ListFilterRefNastr.UseTypeCorrGzOrg && !SPInputParams.Dictionary.ContainsKey("@used_corr_type_code"))
            {
                SPInputParams.Dictionary.Add("@used_corr_type_code", "USE_TYPE_CORR_GZ_ORG");
            }
            if ((bUseRefNastr & (int)ListFilterRefNastr.UseTypeCorrGzCoor) == (int)ListFilterRefNastr.UseTypeCorrGzCoor && !SPInputParams.Dictionary.ContainsKey("@used_corr_type_code"))
            {
                SPInputParams.Dictionary.Add("@used_corr_type_code", "USE_TYPE_CORR_GZ_COOR");
            }
            if ((bUseRefNastr & (int)ListFilterRefNastr.UseTypeCorrGzRecev) == (int)ListFilterRefNastr.UseTypeCorrGzRecev && !SPInputParams.Dictionary.ContainsKey("@used_corr_type_code"))
            {
                SPInputParams.Dictionary.Add("@used_corr_type_code", "USE_TYPE_CORR_GZ_RECEIVE");
            }
            if ((bUseRefNastr & (int)ListFilterRefNastr.UseTypeCorrDict) == (int)ListFilterRefNastr.UseTypeCorrDict && !SPInputParams.Dictionary.ContainsKey("@used_corr_type_code"))
            {
                SPInputParams.Dictionary.Add("@used_corr_type_code", "USE_TYPE_CORR_DICT");
            }
            // The value stored is the flag's own integer, boxed as an int rather than a string.
            // With both bits set, UseSpsr's value wins over UseDirSpsr's.
            if ((bUseRefNastr & (int)ListFilterRefNastr.UseSpsr) == (int)ListFilterRefNastr.UseSpsr && !SPInputParams.Dictionary.ContainsKey("@used_sumkind_code"))
            {
                SPInputParams.Dictionary.Add("@used_sumkind_code", (int)ListFilterRefNastr.UseSpsr);
            }
            if ((bUseRefNastr & (int)ListFilterRefNastr.UseDirSpsr) == (int)ListFilterRefNastr.UseDirSpsr && !SPInputParams.Dictionary.ContainsKey("@used_sumkind_code"))
            {
                SPInputParams.Dictionary.Add("@used_sumkind_code", (int)ListFilterRefNastr.UseDirSpsr);
            }
        }
    }
}
