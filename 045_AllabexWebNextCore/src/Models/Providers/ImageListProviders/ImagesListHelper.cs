/*
 * Builds an image-scan validator and a conversion way from upload settings, then checks an
 * uploaded scan against that validator. ResolveImageScanValidator and ResolveConversionWay produce
 * values of the same types as the validator and way parameters of InternalValidateAsync.
 * InternalValidateAsync identifies the file and validates it as a whole and page by page. When the
 * way is Reduce, it asks TryReduceFileSize to rescale oversize pages. It then fills the output
 * stream with the reduced data or the rewound original and finally checks colour modes. Problems
 * are appended as text lines to the caller's StringBuilder rather than thrown, and the input
 * stream is read by Identify and later rewound, so it must be seekable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.ImageDrawing.Abstract;
using Allabex.Images.FileLoader.Settings;
using Allabex.WCF.UploadService.Common;
using Allabex.Images.FileLoader.FilesUtilities;

namespace Allabex.WebNext.Core.Models.Providers.ImageListProviders
{

    /// <summary>
    /// Набор методов для работы с изображениями.
    /// </summary>
    public class ImagesListHelper
    {

        #region Защищённые константы

        /// <summary>
        /// Код объекта главного изображения.
        /// </summary>
        public const string MAIN_OBJECT_CODE = "DOCUMENT_MODE_PRIMARY_IMAGE";

        #endregion

        #region Служебные методы

        /// <summary>
        /// Подобрать валидатор сканов.
        /// </summary>
        /// <param name="validatorFactory">Фабрика валидаторов сканов.</param>
        /// <param name="settings">Настройки конвертации.</param>
        /// <returns>Валидатор сканов.</returns>
        public static IImageScanValidator ResolveImageScanValidator(
            Func<ValidatorParameters, BaseImageScanValidator> validatorFactory,
            ImagesSettings settings)
        {
            // A missing factory means no validator at all, and this check happens before settings
            // are read.
            if (validatorFactory == null)
            {

                return null;

            }

            // A non-positive FileMaxSize means no global size limit, shown by null, which later
            // becomes the fallback for every format without its own limit.
            long? globalMaximumFileSize = settings.FileMaxSize > 0 ? settings.FileMaxSize : (long?)null;
            // The keys are extension strings and the values are per-extension size limits, read by
            // ResolveFormats and ResolveMaximumFileSizes.
            Dictionary<string, int> extensionSettings = Utils.GetFilesFilter(settings);
            // Only the codes 1, 3 and 7 narrow the allowed colour modes; any other code allows all
            // modes.
            ImageScanColorMode globalValidColorModes = settings.FileColorMode switch
            {
                1 => ImageScanColorMode.Indexed,
                3 => ImageScanColorMode.Grayscale,
                7 => ImageScanColorMode.Rgb,
                _ => ImageScanColorMode.All
            };
            // A validator is built only if there is something to enforce: a DPI cap strictly
            // between 0 and short.MaxValue, a quality cap strictly between 0 and 100, or a colour
            // mode other than Rgb. For example, FileMaxDpi 0, FileMaxQuality 100 and FileColorMode
            // 7 make this false, so null is returned. The default All mode alone makes it true.
            bool isConvertable = (settings.FileMaxDpi > 0 && settings.FileMaxDpi < short.MaxValue)
                || (settings.FileMaxQuality > 0 && settings.FileMaxQuality < 100)
                || globalValidColorModes != ImageScanColorMode.Rgb;

            // Empty results from the two resolvers fall back to all five formats, each capped by
            // the global size.
            return isConvertable
                ?
                (
                    validatorFactory(
                        new ValidatorParameters
                        {
                            ValidFormats = ResolveFormats(extensionSettings) ?? (ImageScanFormat.Tiff
                                | ImageScanFormat.Jpeg
                                | ImageScanFormat.Png
                                | ImageScanFormat.Bmp
                                | ImageScanFormat.Gif),
                            MaximumFileSizes = ResolveMaximumFileSizes(extensionSettings, globalMaximumFileSize) ??
                                new Dictionary<ImageScanFormat, long?>
                                {
                                    { ImageScanFormat.Tiff, globalMaximumFileSize },
                                    { ImageScanFormat.Jpeg, globalMaximumFileSize },
                                    { ImageScanFormat.Png, globalMaximumFileSize },
                                    { ImageScanFormat.Gif, globalMaximumFileSize },
                                    { ImageScanFormat.Bmp, globalMaximumFileSize },
                                },
                            ValidColorModes = globalValidColorModes,
                            MaximumDpiX = (uint?)settings.FileMaxDpi,
                            MaximumDpiY = (uint?)settings.FileMaxDpi,
                            MaximumQuality = settings.FileMaxQuality
                        }
                    )
                )
                : null;

        }

        /// <summary>
        /// Combines every extension key that resolves to a known format into one flags value, or
        /// returns null when none does, so the caller falls back to all five formats.
        /// </summary>
        private static ImageScanFormat? ResolveFormats(
            Dictionary<string, int> extensionSettings)
        {

            // Empty keys and keys that resolve to Unknown are dropped before the OR, so
            // unrecognised extensions never widen the allowed set.
            ImageScanFormat formatStrings = extensionSettings.Keys
                .Where(key => !String.IsNullOrEmpty(key))
                .Select(BaseImageScanValidator.ResolveFormat)
                .Where(format => format != ImageScanFormat.Unknown)
                .Aggregate(ImageScanFormat.Unknown, (current, format) => (current | format));

            return formatStrings == ImageScanFormat.Unknown ? (ImageScanFormat?)null : formatStrings;

        }

        /// <summary>
        /// Maps each recognised format to its size limit, using the extension's own positive value
        /// or else the global limit, and returns null when no key resolves.
        /// </summary>
        private static Dictionary<ImageScanFormat, long?> ResolveMaximumFileSizes(
            Dictionary<string, int> extensionSettings,
            long? globalMaximumFileSize)
        {

            Dictionary<ImageScanFormat, long?> maximumFileSizes = new Dictionary<ImageScanFormat, long?>();

            // Empty keys are skipped, just as in ResolveFormats, so both resolvers see the same
            // set of extensions.
            foreach (string key in extensionSettings.Keys.Where(key => !String.IsNullOrEmpty(key)))
            {

                ImageScanFormat format = BaseImageScanValidator.ResolveFormat(key);

                if (format == ImageScanFormat.Unknown)
                {

                    // Unrecognised extensions get no entry, so they add no size limit.
                    continue;

                }

                // A value of 0 or less defers to the global limit, which may itself be null,
                // meaning unlimited. TryAdd keeps the first extension seen for a format, so a
                // later extension resolving to the same format cannot overwrite it.
                maximumFileSizes.TryAdd(format, extensionSettings[key] > 0 ? extensionSettings[key] : globalMaximumFileSize);

            }

            // An empty map is turned into null so the caller builds the five-format default
            // instead.
            return maximumFileSizes.Any() ? maximumFileSizes : null;

        }

        /// <summary>
        /// Определить способ конвертации.
        /// </summary>
        /// <param name="settings">Настройки конвертации.</param>
        /// <param name="isAutoConversion">Автоматическая конвертация включена.</param>
        /// <returns>Способ конвертации.</returns>
        public static GraphicCopyConversionWay ResolveConversionWay(
            ImagesSettings settings,
            bool isAutoConversion)
        {

            // Code 0 always gives Reduce and code 3 gives Reduce only when automatic conversion is
            // on. Every other code, including 3 without auto-conversion, gives Raise.
            return settings.FileConversionWay switch
            {
                0 => GraphicCopyConversionWay.Reduce,
                3 => isAutoConversion
                    ? GraphicCopyConversionWay.Reduce
                    : GraphicCopyConversionWay.Raise,
                _ => GraphicCopyConversionWay.Raise
            };

        }

        /// <summary>
        /// Outcome of TryReduceFileSize. The numeric order matters: the caller treats every value
        /// up to UnknownReason as success, so Reduced and UnknownReason pass while InvalidFormat
        /// and OutOfRange fail.
        /// </summary>
        private enum SizeReductionResult
        {

            /// <summary>
            /// Нормализация выполнена успешно.
            /// </summary>
            Reduced = 0,

            /// <summary>
            /// По неопознанной причине.
            /// </summary>
            UnknownReason = 1,

            /// <summary>
            /// Недопустимый формат изображения.
            /// </summary>
            InvalidFormat = 2,

            /// <summary>
            /// Скан выходит за пределы допустимого размера.
            /// </summary>
            OutOfRange = 3,

        }

        #endregion

        #region Методы для работы со сканами

        /// <summary>
        /// Проверить скан и предпринять попытку уменьшить размер за счёт снижения требуемых показателей.
        /// </summary>
        /// <param name="fileInfo">Информация о файле.</param>
        /// <param name="inputStream">Входной поток данных с образом скана.</param>
        /// <param name="imageScanProcessor">Процессор сканов.</param>
        /// <param name="imageScanValidator">Валидатор сканов.</param>
        /// <param name="conversionWay">Способ обработки.</param>
        /// <param name="msg">Журнал ошибок валидации.</param>
        /// <param name="needImage">Файл обязан быть сканом.</param>
        /// <param name="cancellationToken">Токен обработки отмены асинхронной операции.</param>
        /// <returns>Журнал ошибок валидации и выходной поток данных со сканом.</returns>
        public static async Task<(StringBuilder Messages, Stream OutputStream)> InternalValidateAsync(
            TransferFileInfo fileInfo,
            Stream inputStream,
            IImageScanProcessor imageScanProcessor,
            IImageScanValidator imageScanValidator,
            GraphicCopyConversionWay? conversionWay,
            StringBuilder msg,
            bool needImage,
            CancellationToken cancellationToken)
        {

            // Stays true unless a format or size error is recorded. It is not returned; it only
            // decides whether the colour-mode check runs.
            bool success = true;
            string fileName = fileInfo.FileName;

            // Gets either the reduced scan or, when nothing is written into it, a copy of the
            // original input.
            Stream outputStream = new MemoryStream();

            // Identify consumes the input stream, which is why it is rewound before the original
            // is copied.
            ImageScanInfo imageScanInfo = imageScanProcessor.Identify(inputStream, out ImageScanPageInfo[] imageScanPageInfos);
            int pageCount = imageScanPageInfos.Length;

            // A file with no pages is rejected only when a scan is required. In that branch
            // nothing is copied, so the returned output stream is empty.
            if (pageCount == 0 && needImage)
            {

                msg.Append($"Файл {fileName} не является сканом документа.").AppendLine();

            }
            else
            {

                // The whole-file result carries format and file-size flags. The per-page results
                // follow the page order, so index i in each array refers to the same page.
                ImageScanInvalidity validity = imageScanValidator.Validate(imageScanInfo);
                ImageScanInvalidity[] pageInvalidities = ValidatePages(imageScanPageInfos, imageScanValidator);

                // A bad format stops further checks, and no conversion is attempted.
                if (validity.HasFlag(ImageScanInvalidity.Format))
                {

                    msg.Append($"Формат файла {fileName} не допустим ({String.Format(imageScanValidator.GetImageFormatRestriction(), BaseImageScanValidator.FormatImageFormat(imageScanInfo))}).").AppendLine();
                    success = false;

                }
                else if (pageInvalidities.Any(pi => !pi.Equals(ImageScanInvalidity.Success)))
                {

                    // Under Raise, page problems are not reported page by page; only a whole-file
                    // size violation produces a message. If conversionWay is null, neither branch
                    // runs and success stays true.
                    if (conversionWay.Equals(GraphicCopyConversionWay.Raise))
                    {

                        if (validity.HasFlag(ImageScanInvalidity.FileSizeLow) || validity.HasFlag(ImageScanInvalidity.FileSizeHigh))
                        {

                            string fileSizeRestriction = imageScanValidator
                                .GetFileSizeRestriction(imageScanInfo.Format);
                            string formatFileSize = BaseImageScanValidator.FormatFileSize(imageScanInfo);

                            msg.Append($"Размер файла {fileName} выходит за границы диапазона ({String.Format(fileSizeRestriction, formatFileSize)}).").AppendLine();
                            success = false;

                        }

                    }
                    else if (conversionWay.Equals(GraphicCopyConversionWay.Reduce))
                    {

                        // Only JPEG and GIF take a quality setting, so a high quality on other
                        // formats cannot trigger conversion.
                        bool qualitySupports = imageScanInfo.Format switch
                        {
                            ImageScanFormat.Jpeg => true,
                            ImageScanFormat.Gif => true,
                            _ => false
                        };
                        // Conversion is attempted only for over-limit width or height flags, or
                        // for high quality on a format that supports it. Low values cannot be
                        // fixed by shrinking.
                        bool requireNormalize = pageInvalidities.Any(
                            pi => (pi.HasFlag(ImageScanInvalidity.WidthHigh) || pi.HasFlag(ImageScanInvalidity.HeightHigh))
                                || (qualitySupports
                                    && pi.HasFlag(ImageScanInvalidity.QualityHigh)));

                        if (requireNormalize)
                        {

                            (SizeReductionResult status, Stream stream) = TryReduceFileSize(inputStream, outputStream, imageScanInfo, imageScanPageInfos, pageInvalidities, imageScanProcessor, imageScanValidator);

                            // TryReduceFileSize returns the caller's own output stream, so after a
                            // successful resize the reduced data is already there.
                            switch (status)
                            {

                                // The resize did not make the file smaller, but this outcome still
                                // counts as success under the enum ordering.
                                case SizeReductionResult.UnknownReason:

                                    msg.Append($"Не удалось сконвертировать файл {fileName}. Будет сохранён исходный файл. Обратитесь к разработчику.").AppendLine();

                                    break;

                                case SizeReductionResult.InvalidFormat:

                                    msg.Append($"Формат файла {fileName} не допустим.").AppendLine();

                                    break;

                                // The file was shrunk but is still at or above the format's limit.
                                case SizeReductionResult.OutOfRange:

                                    string fileSizeRestriction = imageScanValidator.GetFileSizeRestriction(imageScanInfo.Format);
                                    string formatFileSize = BaseImageScanValidator.FormatFileSize(imageScanInfo);

                                    msg.Append($"Размер файла {fileName} выходит за границы диапазона ({String.Format(fileSizeRestriction, formatFileSize)}), \nно конвертирование за счёт нормализации разрешения и/или качества не позволяет привести размеры файла к допустимому диапазону.").AppendLine();

                                    break;

                                case SizeReductionResult.Reduced:

                                    await stream.CopyToAsync(outputStream, cancellationToken).ConfigureAwait(false);

                                    break;

                            }

                            // Every outcome other than Reduced also adds a message for the first
                            // page with a problem.
                            if (status != SizeReductionResult.Reduced)
                            {

                                // The returned builder is the same instance that was passed in, so
                                // the reassignment keeps msg pointing at the same log.
                                msg = CollectPageInvalidityMessages(imageScanPageInfos, pageInvalidities, imageScanValidator, fileName, msg);

                            }

                            // Relies on the enum order: Reduced is 0 and UnknownReason is 1.
                            success = status <= SizeReductionResult.UnknownReason;

                        }

                    }

                }
                else
                {

                    // All pages passed, but the file as a whole may still be outside the size
                    // range. The message is identical for Raise and Reduce, since there is nothing
                    // page-level to shrink.
                    if (validity.HasFlag(ImageScanInvalidity.FileSizeLow) || validity.HasFlag(ImageScanInvalidity.FileSizeHigh))
                    {

                        if (conversionWay.Equals(GraphicCopyConversionWay.Raise))
                        {

                            msg.AppendFormat("Размер файла {0} выходит за границы диапазона ({1}).",
                                                fileName,
                                                String.Format(imageScanValidator.GetFileSizeRestriction(imageScanInfo.Format),
                                                    BaseImageScanValidator.FormatFileSize(imageScanInfo)))
                                                .AppendLine();
                            success = false;

                        }
                        else if (conversionWay.Equals(GraphicCopyConversionWay.Reduce))
                        {

                            msg.AppendFormat("Размер файла {0} выходит за границы диапазона ({1}).",
                                                fileName,
                                                String.Format(imageScanValidator.GetFileSizeRestriction(imageScanInfo.Format),
                                                    BaseImageScanValidator.FormatFileSize(imageScanInfo)))
                                                .AppendLine();
                            success = false;

                        }

                    }

                }

                // An empty output means no conversion wrote anything: there was no conversion, the
                // format was invalid, or the pages were already valid. In that case the untouched
                // original is passed on.
                if (outputStream.Length == 0)
                {

                    // Rewinding is needed because Identify already read the input.
                    inputStream.Seek(0, SeekOrigin.Begin);

                    await inputStream.CopyToAsync(outputStream, cancellationToken).ConfigureAwait(false);

                }

                // Colour modes are checked only when the validator restricts them to something
                // other than All or Rgb, and only on output that passed the earlier checks. This
                // check runs on the final output stream, so a converted file is judged as
                // converted.
                if (success && !(imageScanValidator.ValidColorModes.Equals(ImageScanColorMode.All)
                    || imageScanValidator.ValidColorModes.Equals(ImageScanColorMode.Rgb)))
                {

                    IEnumerable<ImageScanColorMode> colorModes = imageScanProcessor.IdentifyColorModes(outputStream);

                    // Each colour mode is paired with its zero-based page index for the message.
                    foreach ((ImageScanColorMode colorMode, int pageIndex) in colorModes.Select((colorMode, pageIndex) => (colorMode, pageIndex)))
                    {

                        validity = imageScanValidator.Validate(colorMode);

                        // Any result other than exactly ColorMode is skipped.
                        if (validity != ImageScanInvalidity.ColorMode)
                        {

                            continue;

                        }

                        // Only the first offending page is reported. The page suffix is added only
                        // for multi-page files, numbered from 1. This message does not change
                        // success.
                        msg.Append($"Цветовой режим файла {fileName}{(pageCount > 1 ? $" на странице {pageIndex + 1}" : String.Empty)} недопустим.").AppendLine();

                        break;

                    }

                }

            }

            // The caller decides acceptance from the messages; a non-empty log signals at least
            // one problem.
            return (msg, outputStream);

        }

        /// <summary>
        /// Проверить страницы.
        /// </summary>
        /// <param name="imageScanPageInfos">Набор информаций о сканах.</param>
        /// <param name="imageScanValidator">Валидатор скана.</param>
        /// <returns>Набор результатов валидации страниц.</returns>
        private static ImageScanInvalidity[] ValidatePages(
            IEnumerable<ImageScanPageInfo> imageScanPageInfos,
            IImageScanValidator imageScanValidator)
        {

            // Results stay in input order, so they line up index by index with the page-info array
            // used by the conversion and message code.
            List<ImageScanInvalidity> pageValidities = new List<ImageScanInvalidity>();

            foreach (ImageScanPageInfo pageInfo in imageScanPageInfos)
            {

                pageValidities.Add(imageScanValidator.Validate(pageInfo));

            }

            return pageValidities.ToArray();

        }

        /// <summary>
        /// Предпринять попытку уменьшить окончательный размер файла за счёт изменения требуемых показателей сканов (разрешение и качество).
        /// </summary>
        /// <param name="inputStream">Входной поток данных.</param>
        /// <param name="outputStream">Выходной поток данных.</param>
        /// <param name="imageScanInfo">Информация о скане.</param>
        /// <param name="imageScanPageInfos">Информация о страницах.</param>
        /// <param name="pageInvalidities">Информация о несоответствиях страниц требованиям валидации.</param>
        /// <param name="imageScanProcessor">Процессор сканов.</param>
        /// <param name="imageScanValidator">Валидатор сканов.</param>
        /// <returns>Статус нормализации размеров скана. </returns>
        private static Tuple<SizeReductionResult, Stream> TryReduceFileSize(
            Stream inputStream,
            Stream outputStream,
            ImageScanInfo imageScanInfo,
            ImageScanPageInfo[] imageScanPageInfos,
            ImageScanInvalidity[] pageInvalidities,
            IImageScanProcessor imageScanProcessor,
            IImageScanValidator imageScanValidator)
        {

            // An unidentified format returns without writing anything, so the caller later copies
            // the original into the output.
            if (imageScanInfo.Format == ImageScanFormat.Unknown)
            {

                return new Tuple<SizeReductionResult, Stream>(SizeReductionResult.InvalidFormat, outputStream);

            }

            uint? maximumDpiX = imageScanValidator.MaximumDpiX;
            uint? maximumDpiY = imageScanValidator.MaximumDpiY;
            int? maximumQuality = imageScanValidator.MaximumQuality;
            // Quality is adjusted only for JPEG and GIF, matching the condition the caller used to
            // decide whether to convert.
            bool qualitySupports = imageScanInfo.Format switch
            {
                ImageScanFormat.Jpeg => true,
                ImageScanFormat.Gif => true,
                _ => false
            };
            int pageCount = imageScanPageInfos.Length;
            List<ImageResizeOption> resizeOptions = new List<ImageResizeOption>();

            for (int i = 0; i < pageCount; i++)
            {

                ImageScanPageInfo pageInfo = imageScanPageInfos[i];
                ImageScanInvalidity pageInvalidity = pageInvalidities[i];

                // Converts the page's resolution to dots per inch so it can be compared with the
                // DPI caps.
                pageInfo.Resolution.TryToInch(out double imageDpiXInches, out double imageDpiYInches);

                // The pixel width is scaled by the ratio of the DPI cap to the current DPI, and 0
                // is passed when the width flag is not set. For example, 2480 px at 300 dpi with a
                // 200 dpi cap gives 2480 × 200 / 300 = 1653 after truncation. The null-forgiving
                // operator assumes the validator has a DPI cap whenever it reports WidthHigh.
                int requiredWidth = pageInvalidity.HasFlag(ImageScanInvalidity.WidthHigh)
                    ? (int)((pageInfo.Width * maximumDpiX!.Value) / imageDpiXInches)
                    : 0;
                // Same scaling on the vertical axis, using the Y cap and the page's vertical DPI.
                int requiredHeight = pageInvalidity.HasFlag(ImageScanInvalidity.HeightHigh)
                    ? (int)((pageInfo.Height * maximumDpiY!.Value) / imageDpiYInches)
                    : 0;
                // Null leaves the page's quality unchanged. Otherwise the validator's cap becomes
                // the target quality.
                int? requiredQuality = qualitySupports && pageInvalidity.HasFlag(ImageScanInvalidity.QualityHigh)
                    ? maximumQuality
                    : null;

                resizeOptions.Add(
                    new ImageResizeOption(
                        requiredWidth,
                        requiredHeight,
                        requiredQuality));

            }

            // True only for TIFF and GIF, and passed unchanged to the processor's Resize.
            bool normalizePageCountToSingle = imageScanInfo.Format switch
            {
                ImageScanFormat.Tiff => true,
                ImageScanFormat.Gif => true,
                _ => false
            };

            // Writes the converted data into the caller's output stream, using one resize option
            // per page in page order.
            imageScanProcessor.Resize(
                inputStream,
                imageScanPageInfos,
                outputStream,
                maximumDpiX,
                maximumDpiY,
                normalizePageCountToSingle,
                resizeOptions.ToArray());

            // When the validator has size entries, the limit for this format is looked up. Without
            // entries, the original input length is the limit. A null entry later means no limit.
            long? maximumFileSize = imageScanValidator.MaximumFileSizes.Count > 0
                ? imageScanValidator.MaximumFileSizes[imageScanInfo.Format]
                : inputStream.Length;
            long size = outputStream.Length;

            // A conversion that did not shrink the file is reported as UnknownReason, whatever the
            // limit.
            if (size >= imageScanInfo.FileSize)
            {

                return new Tuple<SizeReductionResult, Stream>(SizeReductionResult.UnknownReason, outputStream);

            }

            // For example, with an original of 5,000,000 bytes and a limit of 2,000,000, an output
            // of 1,500,000 is Reduced, 2,500,000 is OutOfRange, and 6,000,000 was already caught
            // above as UnknownReason.
            return new Tuple<SizeReductionResult, Stream>(
                size < (maximumFileSize ?? long.MaxValue)
                    ? SizeReductionResult.Reduced
                    : SizeReductionResult.OutOfRange,
                outputStream);

        }

        /// <summary>
        /// Собрать информацию о несоответствиях страниц.
        /// </summary>
        /// <param name="imageScanPageInfos">Информация о страницах.</param>
        /// <param name="pageInvalidities">Несоответствия страниц.</param>
        /// <param name="imageScanValidator">Валидатор скана.</param>
        /// <param name="fileName">Имя файла.</param>
        /// <param name="msg">Журнал сообщений.</param>
        /// <returns>Журнал сообщений.</returns>
        private static StringBuilder CollectPageInvalidityMessages(
            ImageScanPageInfo[] imageScanPageInfos,
            ImageScanInvalidity[] pageInvalidities,
            IImageScanValidator imageScanValidator,
            string fileName,
            StringBuilder msg)
        {

            int pageCount = imageScanPageInfos.Length;

            for (int i = 0; i < pageCount; i++)
            {

                ImageScanPageInfo pageInfo = imageScanPageInfos[i];
                ImageScanInvalidity pageInvalidity = pageInvalidities[i];

                // Pages that passed validation are skipped, so the message goes to the first page
                // with a problem.
                if (pageInvalidity == ImageScanInvalidity.Success)
                {

                    continue;

                }

                // Checks are in priority order: horizontal resolution, then vertical, then
                // quality. Each page gets at most one message, even if several flags are set.
                if (pageInvalidity.HasFlag(ImageScanInvalidity.WidthLow) || pageInvalidity.HasFlag(ImageScanInvalidity.WidthHigh))
                {

                    msg.AppendFormat("Горизонтальное разрешение файла {0}{1} выходит за границы диапазона ({2}).",
                                        fileName,
                                        pageCount > 1 ? $" на странице {i + 1}" : String.Empty,
                                        String.Format(imageScanValidator.GetDpiXRestriction(),
                                            BaseImageScanValidator.FormatDpiX(pageInfo)))
                                        .AppendLine();

                }
                else if (pageInvalidity.HasFlag(ImageScanInvalidity.HeightLow) || pageInvalidity.HasFlag(ImageScanInvalidity.HeightHigh))
                {

                    msg.AppendFormat("Вертикальное разрешение файла {0}{1} выходит за границы диапазона ({2}).",
                                        fileName,
                                        pageCount > 1 ? $" на странице {i + 1}" : String.Empty,
                                        String.Format(imageScanValidator.GetDpiYRestriction(),
                                            BaseImageScanValidator.FormatDpiY(pageInfo)))
                                        .AppendLine();

                }
                else if (pageInvalidity.HasFlag(ImageScanInvalidity.QualityLow) || pageInvalidity.HasFlag(ImageScanInvalidity.QualityHigh))
                {

                    msg.AppendFormat("Качество файла {0}{1} выходит за границы диапазона ({2}).",
                                        fileName,
                                        pageCount > 1 ? $" на странице {i + 1}" : String.Empty,
                                        String.Format(imageScanValidator.GetQualityRestriction(),
                                            BaseImageScanValidator.FormatQuality(pageInfo)))
                                        .AppendLine();

                }

                // The loop stops after the first page that is not Success, whether or not one of
                // the three checks produced a message for it. Later pages are never reported.
                break;

            }

            return msg;

        }

        #endregion

    }

}
