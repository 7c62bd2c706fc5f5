/*
 * Validates or saves a file record linked to a document through two remote adapters. Check and
 * Save both call GetIdentifierAsync, which loads an edit outcome for "DOCUMENT_MODE_PRIMARY_IMAGE"
 * through the document edit proxy, writes the file fields into the first row of its first table,
 * and wraps that outcome in a DocumentSaveIdentifier. Check passes the identifier to
 * ControlDocumentAsync and Save passes it to SaveDocumentAsync, both on the images list save
 * proxy. Each call builds fresh command arguments from the user session captured in the
 * constructor. SetGetPrimaryImageOrder makes a separate load call with an identifier from the
 * caller and returns nothing from it.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeFilters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.WebNext.Core.Dto;
using Allabex.Core.WebNext.Dto;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Models.Providers.ImageListProviders
{
    public class ImagesSaveProvider : IImagesSaveProvider
    {
        /// <summary>
        /// Адаптер сохраниения
        /// </summary>
        private readonly IProxy<ImagesListSaveAdapter> m_imagesListSaveProxy;

        /// <summary>
        /// Адаптер получения параметров
        /// </summary>
        private readonly IProxy<DocumentEditAdapter> m_documentEditProxy;
        /// <summary>
        /// Read once from the accessor when the provider is built, then reused by every call to
        /// build command arguments, so all requests made by one instance run under the same
        /// session.
        /// </summary>
        private readonly UserSession m_userSession;

        public ImagesSaveProvider(
            IProxy<ImagesListSaveAdapter> imagesListSaveProxy,
            IProxy<DocumentEditAdapter> documentEditProxy,
            ILoggerFactory loggerFactory,
            IUserSessionAccessor userSessionAccessor)
        {
            this.m_imagesListSaveProxy = imagesListSaveProxy;
            this.m_documentEditProxy = documentEditProxy;
            m_userSession = userSessionAccessor.UserSession;
            Logger = loggerFactory.CreateLogger<ImagesListProvider>();
        }

        protected ILogger<ImagesListProvider> Logger { get; }

        /// <summary>
        /// Контроль Добавления/редактирования примечания
        /// </summary>
        /// <param name="objCode"></param>
        /// <param name="docLink"></param>
        /// <param name="filesDesc"></param>
        /// <param name="objectParameters"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<object> Check(
            string objCode,
            long docLink,
            FilesDescription filesDesc,
            SerializableStringDictionary objectParameters,
            CancellationToken cancellationToken = default)
        {
            // Check takes an already built FilesDescription, so here a null size is passed through
            // as given rather than assembled from separate arguments as Save does.
            var identifier =
                await GetIdentifierAsync(objCode, docLink, filesDesc, objectParameters, cancellationToken);
            var controlArgs = CoreManager.CreateCommandArguments(m_userSession);

            // The control result is returned unchanged as object, so callers must know its
            // concrete type.
            var result = await m_imagesListSaveProxy.ExecuteAsync(a => a.ControlDocumentAsync(controlArgs, identifier, cancellationToken));

            return result;
        }

        /// <summary>
        /// Добавление/редактирование примечания
        /// </summary>
        /// <param name="objCode">Код объекта</param>
        /// <param name="docLink"></param>
        /// <param name="link">Линк документа общих файлов</param>
        /// <param name="path">Путь к файлу</param>
        /// <param name="fileName">Имя файла</param>
        /// <param name="note">Примечание</param>
        /// <param name="orders"></param>
        /// <param name="size">Размер файла</param>
        /// <param name="objectParameters">параметры вызывающего документа</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<HtmlResult> Save(
            string objCode,
            long docLink,
            string link,
            string path,
            string fileName,
            string note,
            long orders,
            long? size,
            SerializableStringDictionary objectParameters = null,
            CancellationToken cancellationToken = default)
        {
            // Gathers the separate arguments into the same shape Check receives, so both paths
            // share GetIdentifierAsync.
            var filesDesc = new FilesDescription
            {
                filename = fileName,
                link = link,
                note = note,
                orders = orders,
                path = path,
                size = size
            };
            var identifier =
                await GetIdentifierAsync(objCode, docLink, filesDesc, objectParameters, cancellationToken);
            var args = CoreManager.CreateCommandArguments(m_userSession);
            var result = await m_imagesListSaveProxy.ExecuteAsync(a => a.SaveDocumentAsync(args, identifier, cancellationToken));
            return result;
        }

        private async Task<DocumentSaveIdentifier> GetIdentifierAsync(
            string objCode,
            long docLink,
            FilesDescription filesDesc,
            SerializableStringDictionary objectParameters,
            CancellationToken cancellationToken)
        {
            // The edit outcome supplies the table schema and any existing row, so the columns
            // written below must exist in what the adapter loads.
            var deo = await GetEditOutcomeAsync("DOCUMENT_MODE_PRIMARY_IMAGE", objectParameters, cancellationToken);
            DataRow row;
            // Reuses the loaded row when the first table has one; if the table is empty, a new
            // detached row is made from the table schema and is only attached further down.
            row = deo.Data.Tables[0].Rows.Count > 0
            ? deo.Data.Tables[0].Rows[0]
            : deo.Data.Tables[0].NewRow();
            row["link"] = filesDesc.link;
            row["link_up"] = docLink;
            row["path"] = filesDesc.path;
            row["filename"] = filesDesc.filename;
            // When size is null the column is left alone, keeping whatever value the loaded or new
            // row already holds.
            if(filesDesc.size != null)
            {
                row["size"] = filesDesc.size;
            }
            row["note"] = filesDesc.note;
            row["orders"] = filesDesc.orders;
            // A row from NewRow is not part of the table until added; the count is still zero only
            // in that case, so a reused row is never added twice.
            if (deo.Data.Tables[0].Rows.Count == 0)
                deo.Data.Tables[0].Rows.Add(row);

            // The file link becomes the key of the save identifier, and a new Guid in Rid makes
            // each built identifier distinct even for the same file; UseAllScripts is set on every
            // save and control call.
            var identifier = new DocumentSaveIdentifier("DOCUMENT_MODE_PRIMARY_IMAGE", filesDesc.link)
            {
                FilterData = { DocCode = objCode, Rid = Guid.NewGuid() },
                DocumentEditOutcome = deo,
                UseAllScripts = true
            };
            return identifier;
        }

        private async Task<DocumentEditOutcome> GetEditOutcomeAsync(
            string documentCode, 
            SerializableStringDictionary objectParameters,
            CancellationToken cancellationToken)
        {
            // The object parameters travel in the filter data, so the loaded outcome depends on
            // the calling document's parameters rather than only on the document code.
            var identifier =
                new DocumentEditIdentifier(documentCode, (-1).ToString())
                {
                    FilterData = {ObjectParameters = objectParameters}
                };
            var arguments = CoreManager.CreateCommandArguments(m_userSession);
            var deo = await m_documentEditProxy.ExecuteAsync(a => a.LoadOutcomeAsync(arguments, identifier, cancellationToken));
            return deo;
        }

        /// <summary>
        /// SET-GET основного фото
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task SetGetPrimaryImageOrder(ImagesListIdentifier identifier,
             
            CancellationToken cancellationToken)
        {
            var args = CoreManager.CreateCommandArguments(m_userSession);
            // The loaded outcome is not returned; the method only completes once the adapter call
            // has finished.
            await m_documentEditProxy.ExecuteAsync(a => a.LoadOutcomeAsync(args, identifier, cancellationToken));
            
        }

    }
}
