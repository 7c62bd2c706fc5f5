/*
 * Signing endpoints for plain documents whose items may refer to files. PrepareDataForShowAndHash
 * asks the sign data provider for plain-text display data and passes it through TuneResult.
 * DownloadHash replaces the data of IsOD items with a file hash computed by the image-list
 * provider. SaveSignaturesToDb hands the items back to the provider for storage. Each action
 * returns ModelStateError when model binding fails.
 */
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.DbClient;
using Allabex.Security.Signing;
using Allabex.Services.Common.Proxy;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Controllers.Sign;
using Allabex.WebNext.Core.Models.Providers.ImageListProviders;
using Allabex.Core.WebNext.Models.Providers.ImageListProviders;
using IImagesListProvider = Allabex.Core.WebNext.Models.Providers.ImageListProviders.IImagesListProvider;
using Allabex.WebNext.Crypto.Controllers.Dto;
using Allabex.WebNext.Crypto.WebSigner;
using Allabex.WebNext.Crypto.WebSigner.Providers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net.Security;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.Controllers
{
    public class SignPlainDocWithImagesController : SignController<SignPlainDocWithImagesController>
    {
        /// <summary>
        /// Used only by DownloadHash, to turn an item's file reference into a hash and a file name.
        /// </summary>
        private readonly IImagesListProvider m_imagesListProvider;

        public SignPlainDocWithImagesController(IImagesListProvider imagesListProvider
            , SignAdapter signAdapter
            , SettingsAdapter settingsAdapter
            , ILoggerFactory loggerFactory
            , IUserSessionAccessor userSessionAccessor
            , CryptoProDssService dssCryptoService
            , ISignDataProvider signDataProvider
            , ProxyProvider proxyProvider
            ):base(signAdapter
                    , settingsAdapter
                    , loggerFactory
                    , userSessionAccessor
                    , dssCryptoService
                    , signDataProvider
                    , proxyProvider)
        {
            Name = "SignPlainDocWithImagesController";
            m_imagesListProvider = imagesListProvider;
        }

        public async Task<object> PrepareDataForShowAndHash([FromBody] SignWithOptsRequestDto requestDto, CancellationToken cancellationToken = default)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }
            // SigningDbTextEncoding comes from the base and is the same encoding that
            // SaveSignaturesToDb passes back to the provider.
            var signdoc = await SignDataProvider.PrepareDataForShowAndHashPlain(SigningDbTextEncoding,requestDto.data, requestDto.objCode, cancellationToken);
            // The provider's result goes through TuneResult here, whereas SaveSignaturesToDb
            // returns the provider's result as it is.
            var result = TuneResult(signdoc);
            return result;
        }

        public async Task<ActionResult<List<DataForSign>>> DownloadHash([FromBody] SignAlgRequestDto requestDto)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }
            var data = requestDto.data;
            foreach (var d in data)
            {
                // Items without IsOD pass through untouched and keep their original Data.
                if (d.IsOD)
                {
                    try
                    {
                        // On entry d.Data identifies the file; it is hashed with the requested
                        // algorithm OID, and then Data is overwritten with that hash.
                        var (hash, fileInfo) = await m_imagesListProvider.GetFileHashAsync(d.Data, requestDto.hashAlgOid);
                        d.File = fileInfo.FileName;
                        d.Data = hash;
                    }
                    catch (Exception e)
                    {
                        // Only an ArgumentNullException whose ParamName is "text" or "data", or a
                        // FileNotFoundException, counts as missing data. For example, an
                        // ArgumentNullException for a parameter named "path" is rethrown.
                        if ((e is ArgumentNullException argException
                                && argException.ParamName is not null
                                && (argException.ParamName.Equals("text") || argException.ParamName.Equals("data")))
                            || e is System.IO.FileNotFoundException)
                        {
                            // The error ("no data to sign") is recorded on the item and the loop
                            // moves on, so one missing file does not fail the whole batch.
                            d.Error = "Нет данных для подписи";
                        }
                        else
                        {
                            // Rethrowing aborts the request, and items already hashed are not
                            // returned.
                            throw;
                        }
                    }
                }
            }
            // The list that came in is returned, mutated in place.
            return data;
        }

        public async Task<object> SaveSignaturesToDb([FromBody] SignCommonRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }
            // The cancellation token is passed through here, unlike the parameterless-token call
            // in SignXmlDocController.SaveSignaturesToDb.
            return await SignDataProvider.SaveSignaturesToDb(requestDto.data, requestDto.objCode, requestDto.objParamsForSave ,SigningDbTextEncoding, cancellationToken);
        }
    }
}
