/*
 * Builds the outgoing SMEV 3 request that reports application statuses to the EPGU personal
 * account. Every scalar field is read from cell (0, 0) of outData.Data, and the status history
 * comes from its second table. GetRequestXmlAsync is the entry point: it picks the environment,
 * then builds a create or an update order request according to the req_type column, and each order
 * carries one status history entry per row. A row with an images link causes the image records to
 * be loaded and their files downloaded, zipped in a temporary work directory and registered as an
 * attachment whose UUID is written into that entry. An unknown code in any selector column raises
 * UnexpectedValueException.
 */
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.SMEV.DomainModels.Images;
using Allabex.SMEV.DomainModels.Models;
using Allabex.SMEV.DomainObjects.Images;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Utils.Exceptions;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.Utils.Tools;
using static Allabex.SMEV.XML.Data.XML.Smev3.EPGU.ElkStatus.ElkStatus_v1_0_2;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.EPGU
{
    /// <summary>
    ///     Адаптер сервиса передачи статусов заявлений в личный кабинет ЕПГУ
    /// </summary>
    public class EpguElkStatusAdapter : Smev3Adapter
    {
        /// <summary>
        /// Resolved per data source in LoadImagesDataAsync; used only when a status row links
        /// images.
        /// </summary>
        private readonly ModelProvider<ImagesModel> m_imagesModelProvider;
        /// <summary>
        /// Downloads the files of loaded image records so that PackFilesAsync can move them from
        /// their LocalFile paths.
        /// </summary>
        private readonly ImagesTools m_imagesTools;

        public EpguElkStatusAdapter(Smev3AdapterDeps deps, ModelProvider<ImagesModel> imagesModelProvider, ImagesTools imagesTools) : base(deps)
        {
            m_imagesModelProvider = imagesModelProvider;
            m_imagesTools = imagesTools;
        }
        
        /// <summary>
        /// Pairs the built request document with the ElkStatus XSD constant in an XmlValidate.
        /// </summary>
        protected override async Task<XmlValidate> GetRequestXmlAsync(Smev3OutData outData, CancellationToken cancellationToken)
        {
            return new XmlValidate(await GetElkOrderRequestAsync(outData, cancellationToken).ConfigureAwait(false),
                                    global::Allabex.SMEV.XML.Data.XML.Smev3.EPGU.ElkStatus.ElkStatus_v1_0_2.XSD);
        }

        
        #region ElkOrderRequest
        
        /// <summary>
        /// Создать ElkOrderRequest
        /// </summary>
        /// <param name="outData"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        private async Task<global::Allabex.SMEV.XML.XML.Xml> GetElkOrderRequestAsync(Smev3OutData outData, CancellationToken ct)
        {
            
            // The environment is resolved before the request body, so an invalid env_type fails
            // before any image is loaded or downloaded.
            var envType = GetEnvType(outData);
            
            var request = await GetOrdersRequestAsync(outData, ct).ConfigureAwait(false);

            return new ElkOrderRequestType
            {
                Env = envType,
                Request = request
            };
        }
        
        #endregion

        #region EnvType
        
        /// <summary>
        /// Определить тип окружения
        /// </summary>
        /// <param name="outData"></param>
        /// <returns></returns>
        /// <exception cref="UnexpectedValueException"></exception>
        protected static string GetEnvType(Smev3OutData outData) {
            
            // Maps env_type to the environment literal: for example 1 gives "SVCDEV" and 2 gives
            // "EPGU". Any other value, including 0, throws with the offending value.
            var type = outData.Data.GetCellValue(0, 0, "env_type").To<int>();
            
            switch (type) {
                case 1: return "SVCDEV";
                case 2: return "EPGU";
                default:
                    throw new UnexpectedValueException(type);
            }
        }
        
        #endregion

        #region OrdersRequest

        /// <summary>
        /// Создать CreateOrdersRequest или UpdateOrdersRequest
        /// </summary>
        /// <param name="outData"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        /// <exception cref="UnexpectedValueException"></exception>
        private async Task<object?> GetOrdersRequestAsync(Smev3OutData outData, CancellationToken ct)
        {
            // req_type 1 builds a CreateOrdersRequest and 2 builds an UpdateOrdersRequest. The
            // return type is object so the caller can assign either one to Request.
            var type = outData.Data.GetCellValue(0, 0, "req_type").To<int>();

            switch (type)
            {
                case 1: return await CreateOrdersRequestAsync(outData, ct).ConfigureAwait(false);
                case 2: return await UpdateOrdersRequestAsync(outData, ct).ConfigureAwait(false);
                default:
                    throw new UnexpectedValueException(type);
            }
        }
        
        #endregion
        
        #region UpdateOrdersRequest

        /// <summary>
        /// Создать UpdateOrdersRequest
        /// </summary>
        /// <param name="outData"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        private async Task<UpdateOrdersRequestType> UpdateOrdersRequestAsync(Smev3OutData outData, CancellationToken ct)
        {
            return new UpdateOrdersRequestType
            {
                Orders = await UpdateOrdersAsync(outData, ct).ConfigureAwait(false)
            };
        }

        /// <summary>
        /// Создать UpdateOrder
        /// </summary>
        /// <param name="outData"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        private async Task<List<UpdateOrderType>> UpdateOrdersAsync(Smev3OutData outData, CancellationToken ct)
        {
            // The update request always holds exactly one order, built from the single row at (0,
            // 0).
            return new List<UpdateOrderType>
            {
                await UpdateOrderAsync(outData, ct).ConfigureAwait(false)
            };
        }

        /// <summary>
        /// Создать UpdateOrder
        /// </summary>
        /// <param name="outData"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        private async Task<UpdateOrderType> UpdateOrderAsync(Smev3OutData outData, CancellationToken ct)
        {
            // Shares GetSenderKpp and GetStatusHistoryListAsync with CreateOrderAsync, so both
            // request kinds fill KPP and history the same way.
            return new UpdateOrderType
            {
                Item = OrderNumber(outData),
                SenderKpp = GetSenderKpp(outData),
                SenderInn = outData.Data.GetCellValue(0, 0, "sender_inn").To<string>(),
                StatusHistoryList = await GetStatusHistoryListAsync(outData, ct).ConfigureAwait(false)
            };
        }

        /// <summary>
        /// Chooses the order identifier by its runtime type. When elk_order_num converts to a
        /// value, for example 12345, the boxed long 12345 is returned. When it is null, the
        /// order_number string is used instead.
        /// </summary>
        private static object OrderNumber(Smev3OutData outData)
        {
            var elkOrderNum = outData.Data.GetCellValue(0, 0, "elk_order_num").To<long?>();

            if(elkOrderNum != null)
                return elkOrderNum.Value;
            
            return outData.Data.GetCellValue(0, 0, "order_number").To<string>();
        }

        /// <summary>
        /// A null, empty or whitespace-only sender_kpp falls back to the nine-zero literal below,
        /// so the field is never empty.
        /// </summary>
        private static string GetSenderKpp(Smev3OutData outData)
        {
            var senderKpp = outData.Data.GetCellValue(0, 0, "sender_kpp").To<string>();
            
            if (!string.IsNullOrWhiteSpace(senderKpp))
                return senderKpp;

            return "000000000";
        }
        
        #endregion

        #region CreateOrdersRequest
        
        /// <summary>
        /// Создать CreateOrdersRequest
        /// </summary>
        /// <param name="outData"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        private async Task<CreateOrdersRequestType> CreateOrdersRequestAsync(Smev3OutData outData, CancellationToken ct)
        {
            return new CreateOrdersRequestType
            {
                Orders = await CreateOrdersAsync(outData, ct).ConfigureAwait(false)
            };
        }

        /// <summary>
        /// Создать CreateOrder
        /// </summary>
        /// <param name="outData"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        private async Task<List<CreateOrderType>> CreateOrdersAsync(Smev3OutData outData, CancellationToken ct)
        {
            // As with updates, the create request wraps a single order built from row (0, 0).
            return new List<CreateOrderType>
            {
                await CreateOrderAsync(outData, ct).ConfigureAwait(false)
            };
        }

        /// <summary>
        /// Создать CreateOrder
        /// </summary>
        /// <param name="outData"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        private async Task<CreateOrderType> CreateOrderAsync(Smev3OutData outData, CancellationToken ct)
        {
            // The fields below are evaluated in order, so a bad auth_type throws before the status
            // history starts loading images.
            return new CreateOrderType
            {
                Item = GetCreateOrderItem(outData),
                SenderKpp = GetSenderKpp(outData),
                SenderInn = outData.Data.GetCellValue(0, 0, "sender_inn").To<string>(),
                ServiceTargetCode = outData.Data.GetCellValue(0, 0, "service_target_code").To<string>(),
                UserSelectedRegion = outData.Data.GetCellValue(0, 0, "user_selected_region").To<string>(),
                OrderNumber = outData.Data.GetCellValue(0, 0, "order_number").To<string>(),
                RequestDate = outData.Data.GetCellValue(0, 0, "request_date").To<DateTime>(),
                OfficeInfo = GetOfficeInfo(outData),
                StatusHistoryList = await GetStatusHistoryListAsync(outData, ct).ConfigureAwait(false)
            };
        }
        
        /// <summary>
        /// Selects the order's owner element by auth_type. 1 returns the org_id string, 2 returns
        /// an orgType and 4 returns a userType. Value 3 and every other value throw.
        /// </summary>
        private static object GetCreateOrderItem(Smev3OutData outData)
        {
            var type = outData.Data.GetCellValue(0, 0, "auth_type").To<int>();

            switch (type)
            {
                case 1: return outData.Data.GetCellValue(0, 0, "org_id").To<string>();
                case 2: return GetOrgData(outData);
                case 4: return GetUserData(outData);
                default:
                    throw new UnexpectedValueException(type);
            }
        }

        /// <summary>
        /// Wraps the IP or UL identification chosen by org_type in an orgType.
        /// </summary>
        private static object GetOrgData(Smev3OutData outData)
        {
            var item = GetOgrnInn(outData);

            return new orgType
            {
                Item = item
            };
        }

        private static object GetOgrnInn(Smev3OutData outData)
        {
            // org_type 1 gives an individual-entrepreneur block and 2 gives a legal-entity block.
            // Other values throw.
            var type = outData.Data.GetCellValue(0, 0, "org_type").To<int>();

            switch (type)
            {
                case 1: return GetOgrnInnIP(outData);
                case 2: return GetOgrnInnKppUL(outData);
                default:
                    throw new UnexpectedValueException(type);
            }
        }

        private static ogrn_inn_IPType GetOgrnInnIP(Smev3OutData outData)
        {
            // The INN and OGRN come from the same org_inn and org_ogrn columns that the
            // legal-entity branch uses, and the name parts come from the ip_* columns.
            return new ogrn_inn_IPType
            { 
                Inn = outData.Data.GetCellValue(0, 0, "org_inn").To<string>(),
                Ogrn = outData.Data.GetCellValue(0, 0, "org_ogrn").To<string>(),
                LastName = outData.Data.GetCellValue(0, 0, "ip_fm").To<string>(),
                FirstName = outData.Data.GetCellValue(0, 0, "ip_im").To<string>(),
                MiddleName = outData.Data.GetCellValue(0, 0, "ip_ot").To<string>()
            };
        }

        private static ogrn_inn_kpp_ULType GetOgrnInnKppUL(Smev3OutData outData)
        {
            // The legal-entity identifier is resolved first, then paired with the org_name title.
            var item = GetULData(outData);
            
            return new ogrn_inn_kpp_ULType
            { 
                Item = item,
                UlTitle = outData.Data.GetCellValue(0, 0, "org_name").To<string>(),
            };
        }
        
        private static object GetULData(Smev3OutData outData)
        {
            // org_ul_type 1 yields an INN/KPP pair object and 2 yields the bare OGRN string, so
            // Item holds either type.
            var type = outData.Data.GetCellValue(0, 0, "org_ul_type").To<int>();

            switch (type)
            {
                case 1: return new inn_kpp_ULType
                    {
                        Inn = outData.Data.GetCellValue(0, 0, "org_inn").To<string>(),
                        Kpp = outData.Data.GetCellValue(0, 0, "org_kpp").To<string>()
                    };
                case 2: return outData.Data.GetCellValue(0, 0, "org_ogrn").To<string>();
                default:
                    throw new UnexpectedValueException(type);
            }
        }
        
        private static object GetUserData(Smev3OutData outData)
        {
            // The document object and its itemType are produced together by one call. Item and
            // ItemType must stay consistent, so both are taken from the same branch.
            var item = GetUserDataDoc(outData, out var itemType);

            return new userType
            {
                Item = item,
                ItemType = itemType
            };
        }
        
        private static object GetUserDataDoc(Smev3OutData outData, out userTypeItemType itemType)
        {
            // Each branch assigns itemType before returning, which the out parameter requires. For
            // example, user_type 2 returns a userTypeDocSnils with itemType DocSnils.
            var type = outData.Data.GetCellValue(0, 0, "user_type").To<int>();

            switch (type)
            {
                case 1:
                {
                    // Name parts and citizenship are filled by GetUserTypeDoc, and the
                    // document-specific fields are added afterwards.
                    var res = GetUserTypeDoc<userTypePersonalDoc>(outData);
                    res.PersonalDocType = outData.Data.GetCellValue(0, 0, "user_doc_type").To<short>();
                    res.Series = outData.Data.GetCellValue(0, 0, "user_passport_ser").To<string>();
                    res.Number = outData.Data.GetCellValue(0, 0, "user_passport_num").To<string>();
                    // This overwrites the citizenship read from user_citizenship in GetUserTypeDoc
                    // with 0. The same happens in cases 2 and 5, while case 6 keeps the column
                    // value.
                    res.Citizenship = 0;
                    itemType = userTypeItemType.PersonalDoc;
                    return res;
                }
                case 2:
                {
                    var res = GetUserTypeDoc<userTypeDocSnils>(outData);
                    res.Snils = outData.Data.GetCellValue(0, 0, "user_snils").To<string>();
                    res.Citizenship = 0;
                    itemType = userTypeItemType.DocSnils;
                    return res;
                }
                case 3:
                {
                    // ERN id and user id (cases 3 and 4) are sent as plain strings with no name or
                    // citizenship fields.
                    var res = outData.Data.GetCellValue(0, 0, "user_ern_id").To<string>();
                    itemType = userTypeItemType.ErnId;
                    return res;
                }
                case 4:
                {
                    var res = outData.Data.GetCellValue(0, 0, "user_id").To<string>();
                    itemType = userTypeItemType.Uui;
                    return res;
                }
                case 5:
                {
                    var res = GetUserTypeDoc<userTypeDocInn>(outData);
                    res.INN = outData.Data.GetCellValue(0, 0, "user_inn").To<string>();
                    res.Citizenship = 0;
                    itemType = userTypeItemType.DocInn;
                    return res;
                }
                case 6:
                {
                    // Built directly rather than through GetUserTypeDoc, so it carries no name
                    // fields. Citizenship comes from user_citizenship, and BirthDate may be null
                    // when the column is empty.
                    var res = new userTypeDocSnilsBirthDate
                    {
                        Snils = outData.Data.GetCellValue(0, 0, "user_snils").To<string>(),
                        Citizenship = outData.Data.GetCellValue(0, 0, "user_citizenship").To<short>(),
                        BirthDate = outData.Data.GetCellValue(0, 0, "user_birthdate").To<DateTime?>()
                    };
                    itemType = userTypeItemType.DocSnilsBirthDate;
                    return res;
                }
                default:
                    throw new UnexpectedValueException(type);
            }
        }

        /// <summary>
        /// Shared by every user document type that implements IUserTypeDoc. The new() constraint
        /// lets it create T and fill the common name and citizenship fields from the user_*
        /// columns.
        /// </summary>
        private static T GetUserTypeDoc<T>(Smev3OutData outData) where T : global::Allabex.SMEV.XML.Data.XML.Smev3.EPGU.ElkStatus.ElkStatus.IUserTypeDoc, new()
        {
            var res = new T
            {
                LastName = outData.Data.GetCellValue(0, 0, "user_fm").To<string>(),
                FirstName = outData.Data.GetCellValue(0, 0, "user_im").To<string>(),
                MiddleName = outData.Data.GetCellValue(0, 0, "user_ot").To<string>(),
                Citizenship = outData.Data.GetCellValue(0, 0, "user_citizenship").To<short>()
            };
            
            return res;
        }

        #endregion
        
        #region OfficeInfo

        /// <summary>
        /// Office details are sent only in create requests. Update orders carry no OfficeInfo.
        /// </summary>
        private static OfficeInfoType GetOfficeInfo(Smev3OutData outData)
        {
            return new OfficeInfoType
            {
                OfficeName = outData.Data.GetCellValue(0, 0, "office_name").To<string>(),
                OfficeAdress = outData.Data.GetCellValue(0, 0, "office_adress").To<string>(),
                OfficeFrguCode = outData.Data.GetCellValue(0, 0, "office_frgu_code").To<string>(),
                ApplicationAcceptance = outData.Data.GetCellValue(0, 0, "application_acceptance").To<short>()
            };
        }
        
        /// <summary>
        /// The list capacity is preset to the row count of the second table. An empty table yields
        /// an empty list rather than null.
        /// </summary>
        private async Task<List<statusHistoryType>> GetStatusHistoryListAsync(Smev3OutData outData, CancellationToken ct)
        {
            var statusHistoryList = new List<statusHistoryType>(outData.Data.Tables[1].Rows.Count);
            
            // Rows are processed one after another with await, so entries keep table order and
            // only one row's images are packed at a time.
            foreach (var row in outData.Data.Tables[1].Rows.Cast<DataRow>())
            {
                var element = await GetStatusHistoryAsync(outData, row, ct).ConfigureAwait(false);
                statusHistoryList.Add(element);
            }

            return statusHistoryList;
        }

        private async Task<statusHistoryType> GetStatusHistoryAsync(Smev3OutData outData, DataRow row, CancellationToken ct)
        {
            // A null images value means the row has no attachment. Otherwise the integer is the
            // link passed to the images model.
            var linkImages = row["images"].To<int?>();
            var attachments = await GetAttachmentsAsync(outData, linkImages, ct).ConfigureAwait(false);
            
            // IsInformed is always false, and MessageType and Param stay at their defaults for
            // every entry.
            return new statusHistoryType
            {
                Status = row["status_code"].To<short>(),
                StatusDate = row["status_date"].To<DateTime>(),
                IsInformed = false,
                MessageType = default,
                Param = default,
                Attachments = attachments?.Attachment
            };
        }

        private async Task<attachmentsType?> GetAttachmentsAsync(Smev3OutData outData, int? linkImages, CancellationToken ct)
        {
            // Two early exits return null: a row without an images link, and a link for which the
            // images model finds nothing.
            if (!linkImages.HasValue)
                return null;

            var imageDatas = await LoadImagesDataAsync(outData.DataSource, linkImages.Value, ct).ConfigureAwait(false);
            if (imageDatas == null)
                return null;
            
            // Each row's images are packed into one archive, so an entry gets at most one
            // attachment.
            var (fileName, fileData) = await PackFilesAsync(imageDatas, ct).ConfigureAwait(false);
            
            var attachment = GetAttachment(outData, fileName, fileData);

            return new attachmentsType
            {
                Attachment = new List<attachmentType> { attachment }
            };
        }

        private attachmentType GetAttachment(Smev3OutData outData, string fileName, byte[] fileData)
        {
            // AddAttachment registers the archive bytes under fileName with outData, and the Uuid
            // it returns is what links the entry to that file.
            var uuid = AddAttachment(outData, fileName, fileData);
            
            // The attachment is marked as an SMEV-registered UUID with the fixed document type
            // ELK_RESULT.
            var attachment = new attachmentType
            {
                Uuid = uuid.Uuid.ToString(),
                UuidType = AttachmentUuidType.SMEV,
                DocTypeId = "ELK_RESULT"
            };

            return attachment;
        }

        private async Task<(string fileName, byte[] fileData)> PackFilesAsync(List<ImageData> imageDatas, CancellationToken ct)
        {
            // The work directory and everything created under it are removed in the finally block,
            // whether packing succeeds or throws.
            var workPath = GetWorkPath();
            
            try
            {
                var resultPath = Path.Combine(workPath, "result");
                
                // The downloaded files are collected in a "result" subfolder so that the archive
                // is created next to it rather than inside the folder being zipped.
                PathTools.CreateDirectory(resultPath, true);

                foreach (var imageData in imageDatas)
                {
                    var fileName = Path.GetFileName(imageData.LocalFile) ?? string.Empty;
                    var destFileName = Path.Combine(resultPath, fileName);
                    // Files are moved rather than copied, so they leave their download location.
                    // File.Move throws if two images share a file name, because the destination
                    // already exists.
                    File.Move(imageData.LocalFile!, destFileName);
                }

                var zipFile = CompressDirectory(resultPath);
                
                var zipFileName = Path.GetFileName(zipFile);
            
                // The archive is read into memory before the finally block deletes the work
                // directory that contains it.
                var zipFileData = await FileAsync.ReadAllBytesAsync(zipFile, ct).ConfigureAwait(false);

                return (zipFileName, zipFileData);
            }
            finally
            {
                PathTools.DeleteDirectory(workPath, true);
            }
        }

        private static string CompressDirectory(string directoryPath)
        {
            // Trimming trailing separators keeps the name a sibling of the folder. For example,
            // ".../result/" becomes ".../result.zip" rather than ".../result/.zip".
            var zipFileName = directoryPath.TrimEnd('\\', '/') + ".zip";
            
            // Passing false for includeBaseDirectory stores the files at the archive root without
            // a "result" folder prefix.
            System.IO.Compression.ZipFile.CreateFromDirectory(directoryPath, zipFileName, System.IO.Compression.CompressionLevel.Optimal, false);
            
            return zipFileName;
        }

        private async Task<List<ImageData>?> LoadImagesDataAsync(DataSource dataSource, int linkImages, CancellationToken ct)
        {
            // Only the single link id is queried, though the model accepts a list.
            var imagesData = await m_imagesModelProvider
                               .ResolveModel(dataSource)
                               .GetImagesDataAsync(new List<int> { linkImages }, ct).ConfigureAwait(false);

            // Both null and an empty result count as "no images", which GetAttachmentsAsync treats
            // as no attachment.
            if (imagesData == null || imagesData.Count == 0)
            {
                return null;
            }
            
            // Files are downloaded only after the records are confirmed, and this must finish
            // before PackFilesAsync reads each record's LocalFile.
            await m_imagesTools.DownloadFilesAsync(dataSource, imagesData, ct).ConfigureAwait(false);

            return imagesData;
        }

        #endregion
    }
}
