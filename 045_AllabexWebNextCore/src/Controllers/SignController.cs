/*
 * Two signing controllers built on a shared generic base. SignUfebsController only sets its Name.
 * SignXmlDocController runs an XML flow in three steps: PrepareDataForShowAndHash builds the data
 * to show and hash, PutHashToSignedInfo writes the caller's hashes back and sets each item's
 * signed-info type, and SaveSignaturesToDb stores the result.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Meta.DomainObjects.Adapters;
using Allabex.Security.Signing;
using Allabex.WebNext.Core.Controllers.Types;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Models.Providers.ImageListProviders;
using Allabex.WebNext.Core.WebSigner;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Allabex.WebNext.Core.Controllers.Dto;

namespace Allabex.WebNext.Core.Controllers
{
  /// <summary>
  /// Adds no behavior; only the Name differs from the base.
  /// </summary>
  public class SignUfebsController : Sign.SignController<SignUfebsController>
  {
    public SignUfebsController(ServiceModuleAdapter serviceModuleAdapter, IImagesListProvider imagesListProvider, SignAdapter signAdapter, SettingsAdapter settingsAdapter, CryptoAdapter cryptoAdapter, ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor, CryptoProDssService dssCryptoService)
      : base(serviceModuleAdapter, imagesListProvider, signAdapter, settingsAdapter, cryptoAdapter, loggerFactory, userSessionAccessor, dssCryptoService)
    {
      Name = nameof(SignUfebsController);
    }
  }

  public class SignXmlDocController : Sign.SignController<SignXmlDocController>
  {
    /// <summary>
    /// Held here because SaveSignaturesToDb hands it to DataCommon.
    /// </summary>
    private readonly IImagesListProvider m_imagesListProvider;

    public SignXmlDocController(ServiceModuleAdapter serviceModuleAdapter, IImagesListProvider imagesListProvider, SignAdapter signAdapter, SettingsAdapter settingsAdapter, CryptoAdapter cryptoAdapter, ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor, CryptoProDssService dssCryptoService)
      : base(serviceModuleAdapter, imagesListProvider, signAdapter, settingsAdapter, cryptoAdapter, loggerFactory, userSessionAccessor, dssCryptoService)
    {
      Name = nameof(SignXmlDocController);
      m_imagesListProvider = imagesListProvider;
    }

    /// <summary>
    /// The crypto adapter, session and database text encoding come from the base, and TuneResult
    /// shapes the prepared data for the response.
    /// </summary>
    public async Task<object> PrepareDataForShowAndHash([FromBody] SignCommonRequestDto requestDto, CancellationToken cancellationToken = default)
    {
      var signingDataDto = await SignControllerUtils.PrepareDataForShowAndHashXml(CryptoAdapter, UserSession, SigningDbTextEncoding, requestDto.data, requestDto.objCode, cancellationToken);

      return TuneResult(signingDataDto);
    }

    /// <summary>
    /// Rewrites the request items in place and echoes them back; nothing is awaited, so the result
    /// is wrapped in a completed task.
    /// </summary>
    public Task<object> PutHashToSignedInfo([FromBody] SignCommonRequestDto requestDto)
    {
      foreach (var dataForSign in requestDto.data)
      {
        if (!dataForSign.XmlSign)
        {
          // No crypto service is passed, and the hash already supplied in Hash is set directly
          // instead of being computed.
          var signedInfo = new SignedInfo(dataForSign.SignedInfo, dataForSign.Certificate.PubkeyAlgOid, false, (ICryptoService)null)
          {
            HashValueB64 = dataForSign.Hash
          };
          // Overwrites Data with the Base64 of the UTF-8 text of the filled SignedInfo.
          dataForSign.Data = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(signedInfo.GetString()));
          dataForSign.SignedInfoType = signedInfo.TypeForDb;
        }
        else
        {
          // Items flagged XmlSign keep their Data; only the type is derived from the certificate's
          // signature OID.
          dataForSign.SignedInfoType = SignedInfo.SignatureOidToTypeDb(dataForSign.Certificate.SignatureAlgOid);
        }
      }

      var respDto = new Dictionary<string, object>
      {
        {"data", requestDto.data},
        {"objCode", requestDto.objCode}
      };

      // TuneResult also gets the names SignSimple and SaveSignaturesToDb, the latter being the
      // action that saves these items.
      return Task.FromResult<object>(TuneResult(respDto, "SignSimple", "SaveSignaturesToDb"));
    }

    public async Task<object> SaveSignaturesToDb([FromBody] SignCommonRequestDto requestDto)
    {
      // A default token is passed, so the save does not observe request cancellation.
      var result = await DataCommon.SaveSignaturesToDb(requestDto.data, requestDto.objCode, requestDto.objParamsForSave, UserSession, m_imagesListProvider, SigningDbTextEncoding, SignAdapter, default(CancellationToken));
      return result;
    }
  }
}
