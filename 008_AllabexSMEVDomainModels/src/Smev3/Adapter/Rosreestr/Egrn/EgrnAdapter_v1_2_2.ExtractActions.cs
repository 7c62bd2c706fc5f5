/*
 * Builds the action-specific parts of an EGRN v1.2.2 extract request from a DataSet of prepared
 * request data. Most scalar values are read from cell (0, 0) by column name and converted with
 * To<T>. Integer link columns are passed, along with the parent protocol and output data, to the
 * adapter's async Get helpers, which return objects, subjects, documents or addresses that are
 * placed into the schema types. Integer codes are mapped onto schema enums by switch methods, and
 * most of them throw UnexpectedValueException on an unknown code. The data action records a
 * missing-object error in the parent protocol and returns null instead of throwing.
 */
namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Allabex.SMEV.DomainModels.Tools;
    using Allabex.SMEV.Utils.Extensions;
    using Allabex.SMEV.Utils.Extensions.Data;
    using Allabex.SMEV.Utils.Exceptions;
    using Allabex.SMEV.XML.Extensions;
    using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnRequestEGRN;
    using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.RequestEGRN_v026;
    using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TAddress_v026;
    using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TDocument_v026;
    using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TObject_v026;
    using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TSubject_v026;

    /// <summary>
    /// Адаптер для розреестра
    /// </summary>
    public partial class EgrnAdapter_v1_2_2 : EgrnAdapter
    {
        /// <summary>
        /// Получить тип субъекта, относительно которого формируются сведения
        /// </summary>
        private static EGRNRequestOwnerParamsSubjectType GetExtractSubjectType(int i)
        {
            // Only codes 1 to 5 are accepted. For example, 3 gives Country, while 0 or 6 throws
            // UnexpectedValueException rather than falling back to a default subject type.
            switch (i)
            {
                case 1:
                    return EGRNRequestOwnerParamsSubjectType.EGRNRequestOwner;
                case 2:
                    return EGRNRequestOwnerParamsSubjectType.EGRNRequestOrganization;
                case 3:
                    return EGRNRequestOwnerParamsSubjectType.Country;
                case 4:
                    return EGRNRequestOwnerParamsSubjectType.RFSubject;
                case 5:
                    return EGRNRequestOwnerParamsSubjectType.City;
                default:
                    throw new UnexpectedValueException(i);
            }
        }

        /// <summary>
        /// Получить по территории
        /// </summary>
        private static TTerritory GetTerritory()
        {
            // No data is read here, so every caller gets the same territory element with Item set
            // to true.
            var territory = new TTerritory { Item = true };
            return territory;
        }

        /// <summary>
        /// Получить те объекты недвижимости, относительно которых требуются сведения
        /// </summary>
        private static TRealtyTypes GetRealtyTypes()
        {
            // Like the territory, the realty types element is fixed with Item = true and does not
            // depend on the request data.
            var realtyTypes = new TRealtyTypes { Item = true };
            return realtyTypes;
        }

        /// <summary>
        /// Получить период, по которому запрашивается выписка в отношении правообладателя
        /// </summary>
        private static PeriodType? GetExtractSubjectPeriodType(DataSet data)
        {
            // A null column returns null before the switch. A code outside 1 to 4 also returns
            // null, so an unknown period is silently omitted rather than rejected, unlike the
            // other code mappers in this class.
            var extractSubjectPeriodType = data.GetCellValue(0, 0, "extract_subject_period_type").To<int?>();
            if (extractSubjectPeriodType == null) return null;
            switch (extractSubjectPeriodType)
            {
                case 1:
                    return PeriodType.Current;
                case 2:
                    return PeriodType.FromCurrentDate;
                case 3:
                    return PeriodType.ToCurrentDate;
                case 4:
                    return PeriodType.Interval;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Получить выписку ОН из ЕГРН
        /// </summary>
        private async Task<TExtractKSObject> GetTExtractKSObjectAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            // The object link is converted to a non-nullable int, which makes it a required
            // column, unlike the optional person and border-document links.
            var linkExtractKSObject = data.GetCellValue(0, 0, "link_extract_ks_object").To<int>();
            var egrnObject = await this.GetEgrnObjectAsync<TEGRNRequestObject>(parentProtocol, outData, linkExtractKSObject, cancellationToken).ConfigureAwait(false);

            // The extract date is nullable and is copied as read, so a missing date leaves Data
            // null.
            var extractKSObject = new TExtractKSObject
            {
                Data = data.GetCellValue(0, 0, "extract_ks_object_date").To<DateTime?>(),
                Object = egrnObject
            };

            return extractKSObject;
        }

        /// <summary>
        /// Получить выписку об объектах недвижимости, принадлежащих правообладателю
        /// </summary>
        private async Task<TExtractIncapacityAction> GetTExtractIncapacityActionAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            // Owner links are read from every row of table index 5 rather than from cell (0, 0),
            // one link per row. Three rows ask for three owners, and an empty table yields an
            // empty list.
            var links = data.Tables[5].Rows.Cast<DataRow>().Select(row => row["link_owner"].To<int>()).ToList();
            // The helper returns key/value pairs, and only the values are kept, in the order the
            // helper returns them.
            var owners = await this.GetEgrnSubjectAsync<TEGRNRequestOwner>(parentProtocol, outData, links, cancellationToken).ConfigureAwait(false);

            var incapacityOwner = owners.Select(pair => pair.Value).ToList();

            var action = new TExtractIncapacityAction { IncapacityOwner = incapacityOwner };

            return action;
        }

        /// <summary>
        /// Получить другой запрашиваемый документ
        /// </summary>
        private async Task<TExtractDocumentAction> GetTExtractDocumentActionAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var linkExtractDoc = data.GetCellValue(0, 0, "link_extract_doc").To<int>();
            var document = await this.GetEgrnDocAsync<TDocumentSeries>(parentProtocol, outData, linkExtractDoc, cancellationToken).ConfigureAwait(false);
            // Request objects are fetched with argument 3, whereas the data action passes 2 for
            // the same helper.
            var objects = await this.GetReqObjectsAsync<TEGRNRequestObject>(parentProtocol, outData, data, 3, cancellationToken).ConfigureAwait(false);

            var action = new TExtractDocumentAction
            {
                Document = document,
                Object = objects,
                DescribeContract = data.GetCellValue(0, 0, "describe_contract").To<string>(),
                InformationTitle = GetInformationTitle(data)
            };

            // The person is optional. A null link skips the lookup entirely and leaves
            // action.Person unset.
            var linkExtractPerson = data.GetCellValue(0, 0, "link_extract_person").To<int?>();
            if (linkExtractPerson != null)
            {
                action.Person = await this.GetEgrnSubjectAsync<TEGRNRequestPerson>(parentProtocol, outData, linkExtractPerson.Value, cancellationToken).ConfigureAwait(false);
            }

            return action;
        }

        /// <summary>
        /// Получить элемент, обозначающий, что заявителем является Правообладатель в отношении принадлежащих ему ОН
        /// </summary>
        private static TExtractDocumentActionInformationTitle GetInformationTitle(DataSet data)
        {
            // extract_type is read as a non-nullable int and must be 1 or 2, or
            // GetInformationTitleType throws.
            var extractType = data.GetCellValue(0, 0, "extract_type").To<int>();

            var informationTitle = new TExtractDocumentActionInformationTitle { Item = true, InformationTitleType = GetInformationTitleType(extractType) };

            return informationTitle;
        }

        /// <summary>
        /// Получить тип выписки - правообладателя в отношении принадлежащих ему ОН
        /// </summary>
        private static TExtractDocumentActionInformationTitleType GetInformationTitleType(int i)
        {
            // The mapping is crossed: code 1 maps to Value1, but code 2 maps to Value0. Keep that
            // pairing when adding or reordering cases.
            switch (i)
            {
                case 1:
                    return TExtractDocumentActionInformationTitleType.Value1;
                case 2:
                    return TExtractDocumentActionInformationTitleType.Value0;
                default:
                    throw new UnexpectedValueException(i);
            }
        }

        /// <summary>
        /// Получить различные данные из ЕГРН
        /// </summary>
        private async Task<TExtractDataAction> GetTExtractDataActionAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var objects = await this.GetReqObjectsAsync<TEGRNRequestObject>(parentProtocol, outData, data, 2, cancellationToken).ConfigureAwait(false);
            // A null or empty object list is not an exception here. A child protocol with the
            // error is added to parentProtocol and null is returned, so callers must handle a null
            // action.
            if (objects == null || objects.Count == 0)
            {
                var protocol = new Protocol("Запрос на предоставление различных данных по ОН");
                protocol.Errors.Add("Отсутствуют объекты недвижимости");
                parentProtocol.InnerProtocols.Add(protocol);
                return null;
            }

            // The code string is matched against the enum's XML enum values. The target type is
            // nullable, so the result may be null.
            var requestType = data.GetCellValue(0, 0, "req_data_type_code").To<string>().GetEnumValueByXmlEnumValue<DRequestDataType?>();

            // IsDepositary is always false and does not come from the data.
            var action = new TExtractDataAction
            {
                RequestType = requestType,
                Object = objects,
                IsDepositary = false
            };

            return action;
        }

        /// <summary>
        /// Получить квартальный план территории
        /// </summary>
        private TExtractCadastralPlanTerritoryAction GetTExtractCadastralPlanTerritoryAction(DataSet data)
        {
            // The block number is built from column cad_block_num with the fixed type
            // CadastralNumberType.Value1.
            var cadastralNumber = this.GetCadastralNumber<TCadastralNumberBlock, CadastralNumberType>(CadastralNumberType.Value1, data, "cad_block_num");

            // The block token is read as a nullable Guid and then turned into its string form for
            // Id.
            var cadastralBlock = new TEGRNRequestCadastralBlock
            {
                Id = data.GetCellValue(0, 0, "cad_block_token").To<Guid?>().To<string>(),
                Orient = data.GetCellValue(0, 0, "orient").To<string>(),
                Number = cadastralNumber
            };

            var action = new TExtractCadastralPlanTerritoryAction { CadastralBlock = cadastralBlock };

            return action;
        }

        /// <summary>
        /// Получить запрос о зонах с особыми условиями
        /// </summary>
        private async Task<TExtractBorderAction> GetTExtractBorderActionAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            // Borders are resolved before the border record is built. The document is looked up
            // only when link_border_doc is not null, otherwise Document stays unset.
            var borders = await GetBordersAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
            var border = new TBorder { BoundaryObjectRecordNumber = data.GetCellValue(0, 0, "border_num").To<string>(), Borders = borders };
            var linkBorderDoc = data.GetCellValue(0, 0, "link_border_doc").To<int?>();
            if (linkBorderDoc != null)
            {
                var document = await this.GetEgrnDocAsync<TDocumentSeries>(parentProtocol, outData, linkBorderDoc.Value, cancellationToken).ConfigureAwait(false);
                border.Document = document;
            }

            var action = new TExtractBorderAction { Border = border };

            return action;
        }

        /// <summary>
        /// Получить описание местоположения границ зон
        /// </summary>
        private async Task<List<TAddressCity>> GetBordersAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            // border_adr_type chooses the shape of the border list. 1 gives the regions for two
            // links, 2 gives one city border, and 3 gives one locality. Any other value throws
            // before any lookup is made.
            var borderAdrType = data.GetCellValue(0, 0, "border_adr_type").To<int>();

            // The list is typed as TAddressCity, so the region, city-border and locality results
            // can all be stored in it.
            var borders = new List<TAddressCity>();

            switch (borderAdrType)
            {
                case 1:
                    var linkRegion1 = data.GetCellValue(0, 0, "link_region_1").To<int>();
                    var linkRegion2 = data.GetCellValue(0, 0, "link_region_2").To<int>();
                    // Both region links go to the helper in a single call. For links 10 and 20,
                    // the list receives whatever values the helper returns for that pair.
                    var links = new List<int> { linkRegion1, linkRegion2 };
                    var address = await this.GetEgrnAddressAsync<TAddressRegion>(parentProtocol, outData, links, cancellationToken).ConfigureAwait(false);
                    var regions = address.Select(pair => pair.Value).ToList();
                    borders.AddRange(regions);
                    break;
                case 2:
                    var linkCity = data.GetCellValue(0, 0, "link_city").To<int>();
                    // The city and locality cases use the single-link overload, so each of them
                    // adds exactly one element.
                    var cityBorder = await this.GetEgrnAddressAsync<TAddressCityBorder>(parentProtocol, outData, linkCity, cancellationToken).ConfigureAwait(false);
                    borders.Add(cityBorder);
                    break;
                case 3:
                    var linkLocality = data.GetCellValue(0, 0, "link_locality").To<int>();
                    var locality = await this.GetEgrnAddressAsync<TAddressLocality>(parentProtocol, outData, linkLocality, cancellationToken).ConfigureAwait(false);
                    borders.Add(locality);
                    break;
                default:
                    throw new UnexpectedValueException(borderAdrType);
            }

            return borders;
        }
    }
}
