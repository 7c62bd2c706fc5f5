/*
 * Signing endpoints for XML documents. PrepareDataForShowAndHash gets XML display data and hashes
 * from the sign data provider. PutHashToSignedInfo takes items that already carry a hash; for
 * items that are not XML signatures it builds a SignedInfo around that hash and Base64-encodes its
 * text into Data, and it sets a SignedInfoType on every item. SaveSignaturesToDb stores the items
 * through the provider. Each action returns ModelStateError when model binding fails.
 */
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.DbClient;
using Allabex.Security.Signing;
using Allabex.Services.Common.Proxy;
using Allabex.WebNext.Core.Controllers.Sign;
using Allabex.WebNext.Crypto.Controllers.Dto;
using Allabex.WebNext.Crypto.WebSigner;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.Controllers
{
    public class SignXmlDocController : SignController<SignXmlDocController>
    {
        public SignXmlDocController(SignAdapter signAdapter
            , SettingsAdapter settingsAdapter
            , ILoggerFactory loggerFactory
            , IUserSessionAccessor userSessionAccessor
            , CryptoProDssService dssCryptoService
            , ISignDataProvider signDataProvider
            , ProxyProvider proxyProvider
                                                    ) :
            base(signAdapter
                     , settingsAdapter
                     , loggerFactory
                     , userSessionAccessor
                     , dssCryptoService
                    , signDataProvider
                    , proxyProvider)
        {
            Name = "SignXmlDocController";
        }

        /// <summary>
        /// Получение информации для отображения и хэша для плагина
        /// </summary>
        /// <param name="requestDto"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<object> PrepareDataForShowAndHash([FromBody] SignCommonRequestDto requestDto, CancellationToken cancellationToken = default)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }
            // This is the XML counterpart of the plain-text provider call, using the same
            // encoding, data and objCode arguments.
            var result = await SignDataProvider.PrepareDataForShowAndHashXml(SigningDbTextEncoding, requestDto.data, requestDto.objCode, cancellationToken);
            return TuneResult(result);
        }

        /// <summary>
        /// Для подписей, не являющихся XML-подписью:
        /// 1) Генерируем SignedInfo из переданной информации
        /// 2) Вставляем полученный хэш из плагина в SignedInfo
        /// 3) Получаем данные SignedInfo и кодируем в Base64
        /// </summary>
        /// <param name="requestDto"></param>
        /// <returns></returns>
        public object PutHashToSignedInfo([FromBody] SignCommonRequestDto requestDto)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }
            else
            {
                //на этом этапе в requestDto.data уже содержится Hash, который мы получили из крипто-плагина
                foreach (DataForSign item in requestDto.data)
                {
                    // item.Certificate is dereferenced in both branches, so each item must carry a
                    // certificate.
                    if (!item.XmlSign)
                    {
                        // The SignedInfo is rebuilt from the item's SignedInfo text and the
                        // certificate's public key algorithm OID, and the hash from the plugin is
                        // set as its Base64 hash value.
                        var signedInfo = new SignedInfo(item.SignedInfo, item.Certificate.PubkeyAlgOid, false){ HashValueB64 = item.Hash };
                        //на данном этапе в требуемую структуру вставлен хэш
                        item.Data = Convert.ToBase64String(Encoding.UTF8.GetBytes(signedInfo.GetString()));
                        // Data becomes the SignedInfo text encoded as UTF-8 and then Base64; for
                        // example, the text "AB" gives the bytes 0x41 0x42 and the string "QUI=".
                        // The database type is taken from the same SignedInfo.
                        item.SignedInfoType = signedInfo.TypeForDb;
                    }
                    else
                    {
                        // XML-signature items keep their Data unchanged, and their type is derived
                        // from the certificate's signature algorithm OID instead.
                        item.SignedInfoType = SignedInfo.SignatureOidToTypeDb(item.Certificate.SignatureAlgOid);
                    }
                }
                // The response carries the mutated items and the original objCode.
                var data = new Dictionary<string, object>
                {
                    { "data", requestDto.data },
                    { "objCode", requestDto.objCode }
                };
                // Unlike PrepareDataForShowAndHash, TuneResult here also receives "SignSimple" and
                // "SaveSignaturesToDb" along with the payload.
                return TuneResult(data, "SignSimple", "SaveSignaturesToDb");
            }
        }

        public async Task<object> SaveSignaturesToDb([FromBody] SignCommonRequestDto requestDto)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }
            // No cancellation token is passed here, unlike the plain-document controller's
            // SaveSignaturesToDb.
            return await SignDataProvider.SaveSignaturesToDb(requestDto.data, requestDto.objCode, requestDto.objParamsForSave ,SigningDbTextEncoding);
        }
    }
}
