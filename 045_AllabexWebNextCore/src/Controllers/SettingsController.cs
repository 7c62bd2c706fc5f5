/*
 * Serves HTTP actions that read and write per-user setting values, reference links,
 * business-period choices, auto-numbering settings and KBK names. Most actions first check
 * ModelState and return ModelStateError when it is invalid. They then call UsersSettings helpers
 * or the settings adapter through AdapterProxy. Period data comes from the injected
 * BusinessPeriodProvider, which supplies the selectable period list and also stores the chosen
 * period. GetKBKSNames writes into the static KBKObject.KBK_NAMES, so its results are shared
 * across requests. ClearCaches empties the UsersSettings cache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.DomainModels.SQLAdmin;
using Allabex.Core.Utils;
using Allabex.DbClient.Interfaces;
using Allabex.Utilities.Serialization;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.Services;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;
using Serilog;

namespace Allabex.WebNext.Core.Controllers
{
    public class SettingsController : BaseController<SettingsAdapter>
    {
        /// <summary>
        /// Used only by the two period actions: it lists the selectable periods, saves the chosen
        /// period, and returns the current period DTO.
        /// </summary>
        private readonly BusinessPeriodProvider m_businessPeriodProvider;

        public SettingsController(IProxy<SettingsAdapter> adapterProxy,
            BusinessPeriodProvider businessPeriodProvider, ILoggerFactory loggerFactory,
            IUserSessionAccessor userSessionAccessor)
            : base(adapterProxy, loggerFactory, userSessionAccessor)
        {
            m_businessPeriodProvider = businessPeriodProvider;
        }

        /// <summary>
        /// Returns one setting value for objCode/propCode. CheckUserId's result replaces the
        /// request id before CheckPermission runs, so the permission check and the read use the
        /// same resolved user.
        /// </summary>
        public async Task<ActionResult<string>> GetNastrValue([FromBody] UserSettingsRequestDto requestDto,
            CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            var userId = UsersSettings.CheckUserId(UserSession, requestDto.userId);
            UsersSettings.CheckPermission(UserSession, userId);

            var res = await UsersSettings.GetObjPropValueAsync(UserSession, AdapterProxy,
                requestDto.objCode, requestDto.propCode, userId, cancellationToken);
            return res;
        }

        public async Task<object> GetReferLinks([FromBody] UserSettingsRequestDto requestDto,
            CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            return await GetUserReferLinks(requestDto.objCode, requestDto.propCode, requestDto.userId, cancellationToken);
        }

        /// <summary>
        /// Resolves the user and checks permission in the same order as GetNastrValue. The
        /// arguments from CreateCommandArguments are captured by the lambda that
        /// AdapterProxy.ExecuteAsync runs against the adapter.
        /// </summary>
        private async Task<ReferLinks> GetUserReferLinks(string objCode, string propCode, int userId,
            CancellationToken cancellationToken)
        {
            userId = UsersSettings.CheckUserId(UserSession, userId);
            UsersSettings.CheckPermission(UserSession, userId);
            var args = CreateCommandArguments();

            var result = await AdapterProxy.ExecuteAsync(a =>
                a.GetReferLinks2Async(args, objCode, propCode, userId, cancellationToken),
                cancellationToken);
            return result;
        }

        public async Task<object> SetSettingValue([FromBody] UserSettingsSaveRequestDto requestDto,
            CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // Stores value under objCode/propCode for requestDto.userId through UsersSettings; the
            // awaited save is the only work this action does.
            await UsersSettings.SetValueAsync(UserSession, AdapterProxy, requestDto.objCode, requestDto.propCode,
                requestDto.value, requestDto.userId, cancellationToken);
            return Task.FromResult(0);
        }

        public async Task<UserSettingsPeriodDataDto> UserSettingsPeriodData(CancellationToken cancellationToken)
        {
            var selectedList = await m_businessPeriodProvider.GetSelectedList(cancellationToken);

            var periodVariants = new List<UserDatePeriodVariantDto>();

            // These keys are listed first, in this order, when present. Each key that is found is
            // removed, so the second loop adds only the remaining entries, in dictionary order.
            // For example, keys {1, 2, 4} give variants ordered 2, 1, 4.
            int[] keyOrder = { 3, 2, 1, 5, 6 };
            foreach (var key in keyOrder)
            {
                if (selectedList.TryGetValue(key, out var value))
                {
                    periodVariants.Add(new UserDatePeriodVariantDto()
                    {
                        name = value,
                        value = (SelectListPeriod)key
                    });
                    selectedList.Remove(key);
                }
            }

            // Deconstructing a KeyValuePair gives (Key, Value), so here "value" is the numeric key
            // that is cast to SelectListPeriod, and "name" is the display text.
            foreach (var (value, name) in selectedList)
            {
                periodVariants.Add(new UserDatePeriodVariantDto()
                {
                    name = name, value = (SelectListPeriod)value
                });
            }


            // The period dates are fetched separately from the variant list and placed beside it
            // in the response.
            return new UserSettingsPeriodDataDto()
            {
                dates = await m_businessPeriodProvider.GetBusinessPeriodDtoAsync(cancellationToken),
                periodVariants = periodVariants
            };
        }

        public async Task<ActionResult<BuisnessPeriodDataDto>> SaveUserSettingsPeriodData(
            [FromBody] BuisnessPeriodDataDto periodData,
            CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // This second validation runs after the ModelState check, and it sends its message as
            // the body of a 400 response.
            if (!CheckModelState(out var message))
            {
                return BadRequest(message);
            }

            // After saving, the action reads the period back, so the response shows the period as
            // the provider now returns it, not as the client sent it.
            await m_businessPeriodProvider.SaveBuisnessPeriod(periodData.Current, periodData.Begin, periodData.End, null,
                periodData.SelectedPeriod, cancellationToken);
            var result = await m_businessPeriodProvider.GetBusinessPeriodDtoAsync(cancellationToken);
            return result;
        }

        public async Task<IActionResult> AutoNumNastrGetNastr([FromBody] UserSettingsRequestDto requestDto,
            CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
                return ModelStateError();

            var objCode = requestDto.objCode;
            var propCode = requestDto.propCode;
            var docCode = requestDto.dictCode;

            // When objCode and propCode are both non-empty, they take priority over dictCode.
            // Otherwise dictCode is required and its NASTR_AUTO_NUMBER property is read. User id 0
            // is passed in both cases. With neither, the result is 400.
            if (!string.IsNullOrEmpty(objCode) && !string.IsNullOrEmpty(propCode))
                return Json(await UsersSettings.GetObjPropValueAsync(UserSession, AdapterProxy, objCode, propCode, 0,
                    cancellationToken));

            if (string.IsNullOrEmpty(docCode)) return BadRequest();

            return Json(await UsersSettings.GetObjPropValueAsync(UserSession, AdapterProxy, docCode,
                "NASTR_AUTO_NUMBER", 0, cancellationToken));
        }

        public async Task<bool[]> InitAccOthersGetAccess(CancellationToken cancellationToken)
        {
            var args = CreateCommandArguments();

            var allowedPersDicts = await AdapterProxy.ExecuteAsync(
                a => a.GetAccessAsync(args, "DICTIONARY_CALC_ACCOUNT", false, cancellationToken),
                cancellationToken);
            
            // Only bit value 2 of the access mask matters. For example, Result 6 gives 6 & 2 = 2,
            // which is true, and Result 5 gives 0, which is false. The returned array is
            // [calc-account flag, personal-account flag].
            var merge = (allowedPersDicts.Result & 2) > 0;

            var allowedPerDicts = await AdapterProxy.ExecuteAsync(
                a => a.GetAccessAsync(args, "DICTIONARY_PERSONAL_ACCOUNT",
                    false, cancellationToken),
                cancellationToken);

            return new[] {merge, (allowedPerDicts.Result & 2) > 0};
        }


        public async Task<ActionResult<string[]>> DOC_INCOME_INIT(string code, string cObjAccess)
        {
            if (!ModelState.IsValid)
                return ModelStateError();

            // There are two dependent reads. The default document code is read only when
            // cObjAccess is non-empty, and its SNAME is read only when that code is non-empty.
            // Each skipped step yields an empty string in the [defDoc, defDocSName] result.
            var defDoc = string.IsNullOrEmpty(cObjAccess) ? "" : await UsersSettings.GetObjPropValueAsync(UserSession, AdapterProxy, code, "nastr_default_doc_eks", 0);


            var defDocSName = string.IsNullOrEmpty(defDoc) ? "" : await UsersSettings.GetObjPropValueAsync(UserSession, AdapterProxy, defDoc, "SNAME");

            return new[] { defDoc, defDocSName };
        }

        public async Task<object> GetAutomatDictionary([FromBody] UserSettingsRequestDto requestDto)
        {
            if (!ModelState.IsValid)
                return ModelStateError();

            // The value is read for the session's own user id, not for a user id supplied in the
            // request.
            return await UsersSettings.GetObjPropValueAsync(UserSession, AdapterProxy, requestDto.objCode,
                "AUTOMAT_DICTIONARY", UserSession.Id);
        }

        public async Task<object> GetKBKSNames(CancellationToken cancellationToken)
        {
            var arguments = CreateCommandArguments(DataSource);
            // Each KBK_SP key yields one SNAME lookup, and the result is stored in KBK_NAMES under
            // the same key. If one lookup fails, the error is logged and the loop continues, so
            // KBK_NAMES keeps its earlier entry for that key, if it had one.
            foreach (var key in KBKObject.KBK_SP.Keys)
            {
                try
                {
                    KBKObject.KBK_NAMES[key] = await UsersSettings.GetObjPropValueAsync(AdapterProxy, arguments,
                        KBKObject.KBK_SP[key], "SNAME", 0, cancellationToken: cancellationToken);
                }
                catch (Exception e)
                {
                    await ErrorManager.LogError(UserSession, e, Logger, "Ошибка чтения наименования БК");
                }
            }

            // The anonymous object holds the shared static collections themselves, so the response
            // shows their state at the moment of serialization.
            return new
            {
                Dictionary = KBKObject.KBK_NAMES,
                Array = KBKObject.KBK_FIELDS_WITH_TYPES
            };
        }

        public ActionResult ClearCaches()
        {
            // Clears the UsersSettings cache, then returns 200 with no body.
            UsersSettings.ClearCache();

            return Ok();
        }
    }
}
