/*
 * Builds the list of signing certificates for a document by reusing the inherited document-list
 * query. GetCertInfoAsync first decides the stamp mode: a call from the button forces Always, and
 * otherwise the mode is parsed from a document setting. It then hands over to
 * GetCertInfoListAsync. That method queries the document list, reads a separate setting that
 * decides whether the date appears in the stamp, and turns each row that has a user name into a
 * CertInfo. ParseInsertMode maps the position chosen in the setting's list of options to a stamp
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.Core.DomainObjects.Graphics;
using Allabex.Core.DomainObjects.OutcomeFilters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Utilities;

namespace Allabex.WebNext.GZ.Models.Adapters;

/// <summary>
/// Адаптер реализующий список документов И получение списка сертификатов
/// </summary>
public class SignAdapter : DocumentListAdapter
{
    public SignAdapter(IAdapterContext context,
        SettingsAdapter settingsAdapter, HtmlReportAdapter htmlReportAdapter,
        ObjectsAdapter objectsAdapter, Allabex.Core.DomainObjects.Adapters.ListQueries.ListQuery listQuery = null)
        : base(context, settingsAdapter, htmlReportAdapter, objectsAdapter, listQuery)
    {
    }
    
    /// <summary>
    /// Получение списка сертификатов.
    /// </summary>
    /// <param name="resportSignParam">Параметры подписи</param>
    /// <param name="fromButton">Признак запуска из кнопки на ленте или с контекстного меню.</param>
    /// <param name="connection">Подключение к БД.</param>
    /// <param name="token">Отмена операции.</param>
    /// <returns>Результат выполнения операции.</returns>
    public async Task<CertInfoListResult> GetCertInfoAsync(ResportSignParam resportSignParam, bool fromButton, DbConnection connection = null, CancellationToken token = default(CancellationToken))
    {
        // The button path skips the settings lookup entirely and always asks for a stamp.
        if (fromButton)
            return await GetCertInfoListAsync(resportSignParam, CertInfo.InsertEPStampMode.Always, connection, token);
        // Falls back to DocCode when no separate settings code is given; resportSignParam must be
        // non-null on this path, because it is dereferenced here.
        string docNastrCode = string.IsNullOrEmpty(resportSignParam.DocNastrCode) ? resportSignParam.DocCode : resportSignParam.DocNastrCode;
        ObjProperty ecpMode = await this.SettingsAdapter.GetValue1Async(connection: null, docNastrCode, resportSignParam.NastrCode, new int?(0), token).ConfigureAwait(false);
        CertInfo.InsertEPStampMode insertMode = ParseInsertMode(ecpMode);
        return await GetCertInfoListAsync(resportSignParam, insertMode, connection, token);
    }

    /// <summary>
    /// Получение списка сертификатов.
    /// </summary>
    /// <param name="rsp">Параметры подписи</param>
    /// <param name="connection">Подключение к БД.</param>
    /// <param name="token">Отмена операции.</param>
    /// <returns>Результат выполнения операции.</returns>

    public async Task<CertInfoListResult> GetCertInfoListAsync(
        ResportSignParam rsp, CertInfo.InsertEPStampMode insertMode,
        DbConnection connection = null, CancellationToken token = default)
    {
        CertInfoListResult certResult = new()
        {
            CertInfoList = new List<CertInfo>()
        };
        
        //если подпись не нужна
        if (rsp is null || insertMode is CertInfo.InsertEPStampMode.Never || insertMode is CertInfo.InsertEPStampMode.None)
        {
            return certResult;
        }

        //группы УЦ не выбранны
        string ucGroups = "1";
        
        if (string.IsNullOrEmpty(ucGroups))
            return certResult;

        // The certificate rows come from the inherited list query, filtered by object code, links
        // and document code.
        DocumentListOutcome outcome = await GetListAsync(new DocumentListIdentifier
        {
            ObjectCode = rsp.ObjCode,
            Links = rsp.Links,
            FilterData = new DocumentListFilterData
            {
                DocCode = rsp.DocCode
            }
        }, connection, token).ConfigureAwait(false);

        if (outcome != null)
        {
            // The date-in-stamp setting is stored in outcome.ID as a string, so the comparison
            // below is against the text "1".
            int outcomeId = await SettingsAdapter.GetCaseValueAsync(connection, "NASTR_EDS_DATE_IN_STAMP", "CASE_VALUE", new int?(0), token).ConfigureAwait(false);
            outcome.ID = Utils.ConvertToString((object) outcomeId);
        }
        DataSet ds = outcome?.Data;
        // An empty result at any level (no data set, no table or no rows) returns the empty list.
        if (!(ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0))
            return certResult;

        // Dates are shown in the stamp only when the setting's value converts to exactly "1".
        bool showDateInStamp = outcome != null && outcome.ID == "1";

        DataTable dt = ds.Tables[0];
        foreach (DataRow dr in dt.Rows)
        {
            string fio = dr["user_name"].ToString();
            // Rows without a user name are dropped without a placeholder entry.
            if (string.IsNullOrEmpty(fio)) continue;

            // Level stays -1 when none of the sources below yields a number.
            int intLevel = -1;
            // A numeric "lev" column is preferred, then "level_num"; only when both are missing is
            // the number taken from the "level" text.
            if (dt.Columns.Contains("lev"))
            {
                intLevel = Utils.ConvertToInt(dr["lev"]);
            }
            else if(dt.Columns.Contains("level_num"))
            {
                intLevel = Utils.ConvertToInt(dr["level_num"]);
            }
            else
            {
                string level = Convert.ToString(dr["level"]);

                // Takes the first run of digits in the text; for example "Level 12" gives 12, and
                // text without digits keeps -1.
                Regex regexLevel = new Regex(@"\d{1,}");
                var m = regexLevel.Match(level ?? throw new InvalidOperationException());
                if (m.Success)
                {
                    // извлечь из неё уровень
                    intLevel = Convert.ToInt16(m.Value);
                }
            }

            // Optional columns that are absent become empty strings, and GerbImage is null when
            // its column is missing or empty. In Period, each of the "с" and "по" parts is left
            // out when its date is empty, and each part ends with a space.
            certResult.CertInfoList.Add(new CertInfo
            {
                EdsLink = Utils.ConvertToInt(dr["link"]),
                UserState = dt.Columns.Contains("userdol") ? Convert.ToString(dr["userdol"]): "",
                State = dt.Columns.Contains("SubjectDol") ? Convert.ToString(dr["SubjectDol"]) : "",
                Level = intLevel,
                LevelName = dr["level"].ToString(),
                Cert = dr["serial"].ToString(),
                Period = (!string.IsNullOrEmpty(dr["notbefore"].ToString()) ?
                    $"с {Utils.ConvertToDateTime(dr["notbefore"]):dd.MM.yyyy} " : "") +
                         (!string.IsNullOrEmpty(dr["notafter"].ToString()) ?  
                             $"по {Utils.ConvertToDateTime(dr["notafter"]):dd.MM.yyyy} " : ""),
                DateBegin = dr["notbefore"].ToString(),
                DateEnd = dr["notafter"].ToString(),
                Fio = fio,
                Login = dt.Columns.Contains("login_name") ? Convert.ToString(dr["login_name"]) : "",
                Date = dr["date"].ToString(),
                GerbImage = dt.Columns.Contains("eds_emblem") && !string.IsNullOrEmpty(dr["eds_emblem"].ToString()) ? ImageDescription.LoadFrom(dr["eds_emblem"].ToString()).Data : null,
                ShowDateInStamp = showDateInStamp,
                Note = Convert.ToString(dr["note"]),
                InsertEPStamp = insertMode
            });
        }

        return certResult;
    }

    /// <summary>
    /// Получение режима постановки подписи.
    /// </summary>
    /// <param name="obj">Объект режима постановки подписи.</param>
    private CertInfo.InsertEPStampMode ParseInsertMode(ObjProperty obj)
    {
        if (obj?.Value != null)
        {
            // The out value is discarded; only the option list and the selected index are used.
            var values = CaseList.GetValuesList(obj.Value, out var _);
            
            switch (values.List.Count)
            {
                // Lists of five to seven options share one mapping, in which indexes 4, 6 and 7
                // all mean Never and index 5 means OnlyNewSignature.
                case 5:
                case 6:
                case 7:
                    switch (values.Index)
                    {
                        case 1:
                            return CertInfo.InsertEPStampMode.AfterSign;
                        case 2:
                            return CertInfo.InsertEPStampMode.AlwaysAtRight;
                        case 3:
                            return CertInfo.InsertEPStampMode.Always;
                        case 4:
                        case 6:
                        case 7:
                            return CertInfo.InsertEPStampMode.Never;
                        case 5:
                            return CertInfo.InsertEPStampMode.OnlyNewSignature;
                    }
                    // An index with no case here falls through to the final None return.
                    break;
                case 4:
                    switch (values.Index)
                    {
                        case 1:
                            return CertInfo.InsertEPStampMode.AfterSign;
                        case 2:
                            return CertInfo.InsertEPStampMode.AlwaysAtRight;
                        case 3:
                            return CertInfo.InsertEPStampMode.Always;
                        case 4:
                            return CertInfo.InsertEPStampMode.Never;
                    }
                    break;
                // A three-option list swaps the first two meanings: index 1 gives AlwaysAtRight,
                // whereas in a four-option list index 1 gives AfterSign.
                case 3:
                    switch (values.Index)
                    {
                        case 1:
                            return CertInfo.InsertEPStampMode.AlwaysAtRight;
                        case 2:
                            return CertInfo.InsertEPStampMode.AfterSign;
                        case 3:
                            return CertInfo.InsertEPStampMode.Never;
                    }
                    break;
                // With no option list, the raw value decides: "1" gives AlwaysAtRight and anything
                // else gives Never.
                case 0:
                    return obj.Value == "1" ? CertInfo.InsertEPStampMode.AlwaysAtRight : CertInfo.InsertEPStampMode.Never;
                // Lists of one, two or eight or more options give None, which GetCertInfoListAsync
                // treats as no stamp.
                default:
                    return CertInfo.InsertEPStampMode.None;
            }
        }
        return CertInfo.InsertEPStampMode.None;
    }
}
