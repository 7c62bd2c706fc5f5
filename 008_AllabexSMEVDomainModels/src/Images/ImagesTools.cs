using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.SMEV.DomainObjects.Images;

namespace Allabex.SMEV.DomainModels.Images
{
    /// <summary>
    /// Инструменты для работы с изображениями
    /// </summary>
    public class ImagesTools
    {
        private readonly ImagesLoader m_imagesLoader;

        /// <inheritdoc />
        public ImagesTools(ImagesLoader imagesLoader)
        {
            m_imagesLoader = imagesLoader;
        }

        /// <summary>
        /// Скачать файлы асинхронно
        /// </summary>
        /// <param name="dataSource">Источник файлов</param>
        /// <param name="imagesData">Данные о изображениях</param>
        /// <param name="cancellationToken">Токен отмены</param>
        /// <returns>Задача</returns>
        public async Task DownloadFilesAsync(DataSource dataSource, List<ImageData> imagesData,
            CancellationToken cancellationToken)
        {
            // A null or empty list returns before any loader is requested, so the data source is
            // never touched.
            if(imagesData==null || imagesData.Count==0)
                return;

            // One loader serves every item. The prefix is null here, unlike in uploads.
            var fileLoader = await m_imagesLoader.GetAsync(dataSource, null, cancellationToken)
                .ConfigureAwait(false);


            foreach (var imageData in imagesData)
            {
                // Items download one after another. If one fails, earlier items keep their
                // LocalFile and later ones stay unset.
                var (localFile, _, _) = await fileLoader.DownloadAsync(imageData.Path, null, null, false, cancellationToken)
                    .ConfigureAwait(false);
                imageData.LocalFile = localFile;
            }
        }
        /// <summary>
        /// Закачать файл асинхронно
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="localFile">Локальный файл</param>
        /// <param name="prefix">Префикс папки</param>
        /// <param name="cancellationToken">Токен отмены</param>
        public async Task<string> UploadFileAsync(DataSource dataSource, string localFile,string prefix,
            CancellationToken cancellationToken)
        {
            var fileLoader = await m_imagesLoader.GetAsync(dataSource, prefix, cancellationToken)
                .ConfigureAwait(false);

            string uploadedFile = await fileLoader.UploadAsync(localFile, cancellationToken);

            return
                uploadedFile; // Здесь может быть другая ссылка на закачанное изображение, нежели ссылка фронта. Так возвращаем ссылку для последующего обновления метаданных( кода)
        }


        /// <summary>
        /// Удалить локальные файлы
        /// </summary>
        /// <param name="imagesData">Данные об изображениях</param>
        public static void DeleteLocalFiles(List<ImageData> imagesData)
        {
            if(imagesData==null)
                return;

            foreach (var i in imagesData)
            {
                // Items with no local path, or whose file is already gone, are skipped.
                if (i.LocalFile == null || !File.Exists(i.LocalFile))
                    continue;

                // Clearing attributes first lets File.Delete remove read-only files, which would
                // otherwise throw UnauthorizedAccessException.
                File.SetAttributes(i.LocalFile, FileAttributes.Normal);
                File.Delete(i.LocalFile);
                // Null marks the item as cleaned, so calling this again skips it.
                i.LocalFile = null;
            }
        }
    }
}
