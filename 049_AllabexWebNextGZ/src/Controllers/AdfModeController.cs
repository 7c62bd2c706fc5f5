/*
 * Builds a fill-rule configuration for an object code and corr value from rows returned by
 * AdfModeAdapter. GetAdfConfig first compares the caller's stamp with the stored stamp. On a match
 * it returns an empty AdfConfig flagged IsNotModified and loads no rows. Otherwise it reads the
 * first table of the config DataSet and groups its rows by trigger_field_data into AdfTriggerRule
 * entries. Each entry holds fill rules keyed by trigger key and value, plus a default list for
 * rows whose trigger key is "any", and each row becomes one AdfFillRule.
 */
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using Allabex.WebNext.GZ.Models.Adapters;

namespace Allabex.WebNext.GZ.Controllers
{
    /// <summary>
    /// One dependent-field action built from a single config row: FieldKey and FieldData come from
    /// depend_field_key and depend_field_data, and FillKey and FillValue come from fill_key and
    /// fill_value.
    /// </summary>
    public class AdfFillRule
    {
        public string FieldKey = null!;
        public string FieldData = null!;
        public string FillKey = null!;
        public string FillValue = null!;
        public bool NeedLock = false;
        public bool FillNonEmpty = false;
    }

    public class AdfTriggerRule
    {
        //htmlname
        public string FieldKey = null!;
        //идишники контролов
        public string FieldData = null!;
        /// <summary>
        /// Keyed by trigger_key and trigger_value joined with '#', so key A and value 1 give "A#1";
        /// rows that share a key are appended in row order.
        /// </summary>
        public Dictionary<string /*Ключ#Значение*/, List<AdfFillRule>> AdfFillRules = null!;
        /// <summary>
        /// Rows whose trigger_key equals "any" in any letter case land here, so their trigger_value
        /// plays no part in lookup.
        /// </summary>
        public List<AdfFillRule> DefaultAdfFillRules = null!;
    }

    public class AdfConfig
    {
        /// <summary>
        /// Set only when the caller's stamp matches the stored one; AdfRules is then left empty.
        /// </summary>
        public bool IsNotModified = false;
        /// <summary>
        /// Stays null when the config table has no rows, even though a stored stamp was read.
        /// </summary>
        public string? Stamp = null;
        public Dictionary<string /*Идишник контрола*/, AdfTriggerRule> AdfRules;

        public AdfConfig()
        {
            AdfRules = new Dictionary<string, AdfTriggerRule>();
        }
    }
    public class AdfModeController : BaseController
    {
        private readonly AdfModeAdapter _adfModeAdapter;
        
        public AdfModeController(BaseControllerDeps deps, AdfModeAdapter adfModeAdapter) : base(deps)
        {
            _adfModeAdapter = adfModeAdapter;
        }

        public async Task<AdfConfig> GetAdfConfig(string objCode, int corr, string adfStamp, CancellationToken token = default)
        {
            var result = new AdfConfig();

            string dbAdfStamp = await _adfModeAdapter.GetAdfConfigStampAsync(objCode, corr, token);
            // A null stamp from the caller always forces a full load; the comparison is ordinal
            // and case-sensitive.
            if (adfStamp != null && adfStamp.Equals(dbAdfStamp))
            {
                result.IsNotModified = true;
                result.Stamp = dbAdfStamp;

                return result;
            }

            var dbAdfConfig = await _adfModeAdapter.GetAdfConfigAsync(objCode, corr, token);

            if (dbAdfConfig.Tables.Count > 0 && dbAdfConfig.Tables[0].Rows.Count > 0)
            {
                result.Stamp = dbAdfStamp;
                
                foreach (DataRow row in dbAdfConfig.Tables[0].Rows)
                {
                    if (row == null)
                    {
                        continue;
                    }
                    string triggerFieldData = row["trigger_field_data"].ToString();
                    string triggerFieldKey = row["trigger_field_key"].ToString();
                    string triggerKey = row["trigger_key"].ToString();
                    string triggerValue = row["trigger_value"].ToString();

                    if (triggerFieldData == null)
                    {
                        continue;
                    }

                    // The first row seen for a trigger field fixes its FieldKey; later rows with
                    // the same trigger_field_data only add fill rules.
                    if (!result.AdfRules.ContainsKey(triggerFieldData))
                    {
                        result.AdfRules[triggerFieldData] = new AdfTriggerRule()
                        {
                            FieldKey = triggerFieldKey,
                            FieldData = triggerFieldData,
                            AdfFillRules = new Dictionary<string, List<AdfFillRule>>(),
                            DefaultAdfFillRules = new List<AdfFillRule>(),
                        };
                    }

                    var defaultAdfFillRules = result.AdfRules[triggerFieldData].DefaultAdfFillRules;
                    var adfFillRules = result.AdfRules[triggerFieldData].AdfFillRules;
                    
                    var keyStr = triggerKey + "#" + triggerValue;

                    var fillRule = new AdfFillRule()
                    {
                        FieldKey = row["depend_field_key"].ToString(),
                        FieldData = row["depend_field_data"].ToString(),
                        FillKey = row["fill_key"].ToString(),
                        FillValue = row["fill_value"].ToString(),
                        NeedLock = Allabex.Utilities.BoolConvertUtils.ConvertToBool(row["depend_field_lock"]),
                        FillNonEmpty = Allabex.Utilities.BoolConvertUtils.ConvertToBool(row["fill_non_empty_field"]),
                    };
                    if (triggerKey != null && triggerKey.Equals("any", System.StringComparison.OrdinalIgnoreCase))
                    {
                        defaultAdfFillRules.Add(fillRule);
                    }
                    else
                    {
                        if (!adfFillRules.ContainsKey(keyStr))
                        {
                            adfFillRules[keyStr] = new List<AdfFillRule>();
                        }
                        adfFillRules[keyStr].Add(fillRule);
                    }


                }
            }

            return result;
        }
    }
}
