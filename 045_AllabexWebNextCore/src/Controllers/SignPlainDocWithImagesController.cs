using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mime;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Meta.DomainObjects.Adapters;
using Allabex.Security.Signing;
using Allabex.WCF.UploadService.Common;
using Allabex.WebNext.Core.Controllers.Dto;
using Allabex.WebNext.Core.Controllers.Sign;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Models.Providers.ImageListProviders;
using Allabex.WebNext.Core.WebSigner;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// Контроллер подписи западающих в таблицах: верхний уровень образует куча информации и нижний уровень - изображения из таблицы. Для каждой записи из верхнего уровня подписываются соответствующие записи из нижнего уровня.
    /// </summary>
    public class SignPlainDocWithImagesController : SignController<SignPlainDocWithImagesController>
    {
        private readonly IImagesListProvider m_imagesListProvider;

        /// <inheritdoc />
        public SignPlainDocWithImagesController(ServiceModuleAdapter serviceModuleAdapter, IImagesListProvider imagesListProvider, SignAdapter signAdapter, SettingsAdapter settingsAdapter, CryptoAdapter cryptoAdapter, ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor, CryptoProDssService dssCryptoService)
            : base(serviceModuleAdapter, imagesListProvider, signAdapter, settingsAdapter, cryptoAdapter, loggerFactory, userSessionAccessor, dssCryptoService)
        {
            // Name is set to the controller class name for use by the base SignController.
            Name = nameof(SignPlainDocWithImagesController);
            m_imagesListProvider = imagesListProvider;
        }

        /// <summary>
        /// Подготовка данных для визуализации и для подсчета хеша.
        /// </summary>
        /// <param name="requestDto">запрос</param>
        /// <param name="cancellationToken">токен отмены операции</param>
        /// <returns>информацию о необходимости подписи и её параметры (только в случае несоответствия с сигнатурным регламентом)</returns>
        public async Task<object> PrepareDataForShowAndHash([FromBody] SignWithOptsRequestDto requestDto, CancellationToken cancellationToken = default)
        {
            // Preparation is shared with the plain signing flow. TuneResult then adjusts the
            // result before it is returned.
            var result = await SignControllerUtils.PrepareDataForShowAndHashPlain(CryptoAdapter, UserSession, SigningDbTextEncoding, requestDto.data, requestDto.objCode, cancellationToken);
            return TuneResult(result);
        }
        
        /// <summary>
        /// Получение хеша, по которому будет выполняться подпись.
        /// Для записей с ID сущности образа хеш вычисляется по файлу образа.
        /// </summary>
        /// <param name="requestDto">параметры запроса</param>
        public async Task<List<DataForSign>> DownloadHash([FromBody] SignAlgRequestDto requestDto)
        {
            var data = requestDto.data;
            // The request list is changed in place and the same list is returned. Records without
            // IsOD pass through untouched.
            foreach (var datum in data)
            {
                // получаем хеш документа только у записей с ID сущности образа
                if (datum.IsOD)
                {
                    try
                    {
                        // Data holds the input for the hash lookup. After a successful call it is
                        // overwritten with the hash, and File gets the transferred file name.
                        var (hash, transferFileInfo) = await m_imagesListProvider.GetFileHashAsync(datum.Data, requestDto.hashAlgOid);
                        datum.File = transferFileInfo.FileName;
                        datum.Data = hash;
                    }
                    catch (Exception e) when (((e as ArgumentNullException)?.ParamName?.Equals("text") == true || (e as ArgumentNullException)?.ParamName?.Equals("data") == true) || e is FileNotFoundException)
                    {
                        // The record keeps its original Data and carries the error text instead.
                        // The loop goes on with the remaining records.
                        datum.Error = "Нет данных для подписи";
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// сохранение данных в БД с расчетом маркера при необходимости
        /// </summary>
        /// <param name="requestDto">информация о подписываемых данных</param>
        /// <param name="cancellationToken">токен отмены операции</param>
        /// <returns>результат сохранения</returns>
        public async Task<object> SaveSignaturesToDb([FromBody] SignCommonRequestDto requestDto, CancellationToken cancellationToken)
        {
            // Saving, including any marker calculation, is done entirely in DataCommon. The image
            // provider and DB text encoding are passed on so that it uses the same sources as
            // hashing.
            return await DataCommon.SaveSignaturesToDb(requestDto.data, requestDto.objCode, requestDto.objParamsForSave, UserSession, m_imagesListProvider, SigningDbTextEncoding, SignAdapter, cancellationToken);
        }
    }
}
