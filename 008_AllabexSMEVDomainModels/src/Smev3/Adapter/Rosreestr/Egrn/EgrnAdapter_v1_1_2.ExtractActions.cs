/*
 * Builds the version 1.1.2 EGRN request pieces for extract-type actions from rows and cells of a
 * DataSet. Each builder reads link ids and codes from named columns and awaits the adapter's
 * shared helpers for the linked objects, subjects, documents and addresses. It then fills the
 * generated request type. Integer codes are mapped to enums by switch tables. Most unknown codes
 * throw UnexpectedValueException, while the period type yields null. The Protocol passed in is
 * handed down to every helper, and the data action adds its own child protocol when it has no
 * objects.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.Utils.Exceptions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.Utils.Extensions;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnRequestEGRN;
using Allabex.SMEV.XML.Extensions;
using EGRNData_v1_1_2 = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2;
using EGRNData = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN;



#endregion

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    using EGRNRequestEGRN_v1_1_2 = EGRNData_v1_1_2.Commons.RequestEGRN_v0_18;
    using EGRNTObject_v1_1_2_0_1 = EGRNData_v1_1_2.Commons.TObject_v0_1;
    using EGRNTSubject_v1_1_2_0_1 = EGRNData_v1_1_2.Commons.TSubject_v0_1;
    using EGRNTDocument_v1_1_2_0_1 = EGRNData_v1_1_2.Commons.TDocument_v0_1;
    using EGRNTAddress_v1_1_2_0_1 = EGRNData_v1_1_2.Commons.TAddress_v0_1;


    public partial class EgrnAdapter_v1_1_2 : EgrnAdapter
    {
        /// <summary>
        /// Resolves the owner described by one DataRow. The row's owner_type code picks the subject
        /// kind and its link_owner id picks the record, and both go to
        /// GetEGRNRequestOwnerParamsAsync.
        /// </summary>
        private async Task<EGRNRequestEGRN_v1_1_2.TEGRNRequestOwnerParams> GetExtractSubjectOwnerAsync(
            Protocol parentProtocol, Smev3OutData outData, DataRow row,
            CancellationToken cancellationToken)
        {
            // Both columns are converted with To<int>, so the row is expected to carry values for
            // them. Only owner_type codes 1 to 5 are accepted further down.
            var ownerType = row["owner_type"].To<int>();
            var subjectType = GetExtractSubjectType(ownerType);
            var linkOwner = row["link_owner"].To<int>();

            return await GetEGRNRequestOwnerParamsAsync(
                    parentProtocol, outData, subjectType,
                    linkOwner, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Maps the stored owner code to the subject kind. For example, 3 gives Country and 5 gives
        /// City. Any code outside 1 to 5, including 0, throws UnexpectedValueException with that
        /// code.
        /// </summary>
        private static EGRNRequestOwnerParamsSubjectType GetExtractSubjectType(int i)
        {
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
        /// Every call returns a new territory whose Item is set to true. None of its values come
        /// from the data.
        /// </summary>
        private static EGRNRequestEGRN_v1_1_2.TTerritory GetTerritory()
        {
            var t = new EGRNRequestEGRN_v1_1_2.TTerritory {Item = true};
            return t;
        }


        /// <summary>
        /// Every call returns a new realty-types object with Item set to true. Nothing is read from
        /// the data.
        /// </summary>
        private static EGRNRequestEGRN_v1_1_2.TRealtyTypes GetRealtyTypes()
        {
            var t = new EGRNRequestEGRN_v1_1_2.TRealtyTypes {Item = true};
            return t;
        }


        /// <summary>
        /// Reads extract_subject_period_type through GetCellValue(0, 0, ...) and maps it. For
        /// example, 2 gives Year and 4 gives Quarter.
        /// </summary>
        private static PeriodType? GetExtractSubjectPeriodType(DataSet data)
        {
            var periodTypeInt = data
                .GetCellValue(0, 0, "extract_subject_period_type")
                .To<int?>();

            // An empty cell means no period, so the caller gets null rather than a default.
            if (periodTypeInt == null)
                return null;

            switch (periodTypeInt)
            {
                case 1:
                    return PeriodType.Month;
                case 2:
                    return PeriodType.Year;
                case 3:
                    return PeriodType.HalfYear;
                case 4:
                    return PeriodType.Quarter;
            }
            // An unmapped code such as 7 also ends here as null. Unlike the other code tables in
            // this class, it does not throw.
            return null;
        }


        /// <summary>
        /// Builds the capital-construction object extract. It awaits the object named by
        /// link_extract_ks_object and pairs it with the optional date from extract_ks_object_date.
        /// </summary>
        private async Task<EGRNRequestEGRN_v1_1_2.TExtractKSObject> GetTExtractKSObjectAsync(
            Protocol parentProtocol, Smev3OutData outData, DataSet data,
            CancellationToken cancellationToken)
        {
            // To<int> is used, so this link is required, unlike the nullable links read elsewhere.
            var linkExtractKSObject = data
                .GetCellValue(0, 0, "link_extract_ks_object")
                .To<int>();

            var egrnObject = await GetEgrnObjectAsync<EGRNTObject_v1_1_2_0_1.TEGRNRequestObject>(parentProtocol, outData,
                    linkExtractKSObject, cancellationToken)
                .ConfigureAwait(false);

            // Data receives the nullable date, so an empty date cell leaves it null while Object
            // is still set.
            var extractKSObject = new EGRNRequestEGRN_v1_1_2.TExtractKSObject
            {
                Data = data.GetCellValue(0, 0, "extract_ks_object_date").To<DateTime?>(),
                Object = egrnObject
            };

            return extractKSObject;
        }


        /// <summary>
        /// Collects the owners of an incapacity extract from the rows of Tables[5]. The DataSet
        /// therefore needs at least six tables.
        /// </summary>
        private async Task<EGRNRequestEGRN_v1_1_2.TExtractIncapacityAction>
            GetTExtractIncapacityActionAsync(Protocol parentProtocol,
                Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            // Each row contributes one link_owner id. An empty table yields an empty list, and
            // that list is still passed on.
            var links = data.Tables[5].Rows.Cast<DataRow>()
                .Select(row => row["link_owner"].To<int>())
                .ToList();

            // The helper returns key/value pairs. Only the values are kept, in the order the
            // helper returns them.
            var owners = await GetEgrnSubjectAsync<EGRNTSubject_v1_1_2_0_1.TEGRNRequestOwner>(
                    parentProtocol, outData, links, cancellationToken)
                .ConfigureAwait(false);

            var incapacityOwner = owners
                .Select(pair => pair.Value)
                .ToList();

            var action = new EGRNRequestEGRN_v1_1_2.TExtractIncapacityAction
            {
                IncapacityOwner = incapacityOwner
            };

            return action;
        }


        /// <summary>
        /// Builds the document extract. The required document comes from link_extract_doc and the
        /// objects from GetReqObjectsAsync with index 3. The contract text and information title
        /// come from the same cell position, and a person is added only when linked.
        /// </summary>
        private async Task<EGRNRequestEGRN_v1_1_2.TExtractDocumentAction>
            GetTExtractDocumentActionAsync(Protocol parentProtocol,
                Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var linkExtractDoc = data
                .GetCellValue(0, 0, "link_extract_doc")
                .To<int>();

            var document = await GetEgrnDocAsync<EGRNTDocument_v1_1_2_0_1.TDocumentSeries>(
                    parentProtocol, outData,
                    linkExtractDoc, cancellationToken)
                .ConfigureAwait(false);

            // The 3 tells GetReqObjectsAsync where the object links are found. The data action
            // passes 2 for the same purpose.
            var objects = await GetReqObjectsAsync<EGRNTObject_v1_1_2_0_1.TEGRNRequestObject>(
                    parentProtocol,
                    outData, data, 3, cancellationToken)
                .ConfigureAwait(false);

            var action = new EGRNRequestEGRN_v1_1_2.TExtractDocumentAction
            {
                Document = document,
                Object = objects,
                DescribeContract = data
                    .GetCellValue(0, 0, "describe_contract")
                    .To<string>(),

                InformationTitle = GetInformationTitle(data)
            };

            // Read as int? because the person is optional.
            var linkExtractPerson = data
                .GetCellValue(0, 0, "link_extract_person")
                .To<int?>();

            // When the cell is empty, Person is left unset and no subject lookup is made.
            if (linkExtractPerson != null)
                action.Person = await GetEgrnSubjectAsync<EGRNTSubject_v1_1_2_0_1.TEGRNRequestPerson>(
                        parentProtocol, outData,
                        linkExtractPerson.Value, cancellationToken)
                    .ConfigureAwait(false);

            return action;
        }


        /// <summary>
        /// The title always has Item set to true. Its type comes from extract_type, so a missing or
        /// unknown extract_type throws here.
        /// </summary>
        private static EGRNRequestEGRN_v1_1_2.TExtractDocumentActionInformationTitle
            GetInformationTitle(DataSet data)
        {
            var infoTitleType = data
                .GetCellValue(0, 0, "extract_type")
                .To<int>();

            var informationTitle =
                new EGRNRequestEGRN_v1_1_2.TExtractDocumentActionInformationTitle
                {
                    Item = true,
                    InformationTitleType = GetInformationTitleType(infoTitleType)
                };

            return informationTitle;
        }


        /// <summary>
        /// Code 1 gives InformationAbsent and code 2 gives InformationExist. Every other value
        /// throws UnexpectedValueException.
        /// </summary>
        private static EGRNRequestEGRN_v1_1_2.TExtractDocumentActionInformationTitleType
            GetInformationTitleType(int i)
        {
            switch (i)
            {
                case 1:
                    return EGRNRequestEGRN_v1_1_2.TExtractDocumentActionInformationTitleType.
                        InformationAbsent;
                case 2:
                    return EGRNRequestEGRN_v1_1_2.TExtractDocumentActionInformationTitleType.
                        InformationExist;
                default:
                    throw new UnexpectedValueException(i);
            }
        }


        /// <summary>
        /// Builds the request for data on real-estate objects. It needs at least one object;
        /// otherwise it records an error and returns null.
        /// </summary>
        private async Task<EGRNRequestEGRN_v1_1_2.TExtractDataAction> GetTExtractDataActionAsync(
            Protocol parentProtocol, Smev3OutData outData, DataSet data,
            CancellationToken cancellationToken)
        {
            var objects = await GetReqObjectsAsync<EGRNTObject_v1_1_2_0_1.TEGRNRequestObject>(
                    parentProtocol,
                    outData, data, 2, cancellationToken)
                .ConfigureAwait(false);

            // A null or empty list stops the build. A child protocol with one error is attached to
            // parentProtocol, and null is returned, so callers must handle a null action.
            if (objects == null || objects.Count == 0)
            {
                var protocol = new Protocol("Запрос на предоставление различных данных по ОН");
                protocol.Errors.Add("Отсутствуют объекты недвижимости");
                parentProtocol.InnerProtocols.Add(protocol);
                return null;
            }

            // req_data_type_code holds the XML enum text. GetEnumValueByXmlEnumValue turns it into
            // the nullable DRequestDataType.
            var requestType = data
                .GetCellValue(0, 0, "req_data_type_code")
                .To<string>()
                .GetEnumValueByXmlEnumValue<EGRNRequestEGRN_v1_1_2.DRequestDataType?>();

            var action = new EGRNRequestEGRN_v1_1_2.TExtractDataAction
            {
                RequestType = requestType,
                Object = objects
            };

            return action;
        }


        /// <summary>
        /// Builds the cadastral plan of territory action synchronously. It makes no helper calls
        /// that take the protocol.
        /// </summary>
        private EGRNRequestEGRN_v1_1_2.TExtractCadastralPlanTerritoryAction
            GetTExtractCadastralPlanTerritoryAction(DataSet data)
        {
            // The block number is built from the cad_block_num column as a
            // TCadastralNumberBlock-kind cadastral number.
            var num = GetCadastralNumber<EGRNTObject_v1_1_2_0_1.TCadastralNumberBlock,
                EGRNTObject_v1_1_2_0_1.CadastralNumberType>(
                EGRNData.EgrnObject.CadastralNumberType.TCadastralNumberBlock, data, "cad_block_num");
            // ID is the cad_block_token cell converted to Guid? and then to string. Orient is
            // copied as text.
            var cadastralBlock = new EGRNTObject_v1_1_2_0_1.TEGRNRequestCadastralBlock
            {
                ID = data.GetCellValue(0, 0, "cad_block_token").To<Guid?>().To<string>(),
                Orient = data.GetCellValue(0, 0, "orient").To<string>(),
                Number = num
            };

            var action = new EGRNRequestEGRN_v1_1_2.TExtractCadastralPlanTerritoryAction
            {
                CadastralBlock = cadastralBlock
            };

            return action;
        }


        /// <summary>
        /// Builds the border extract. The border addresses are loaded first, then the record number
        /// is set, and finally an optional document is attached.
        /// </summary>
        private async Task<EGRNRequestEGRN_v1_1_2.TExtractBorderAction>
            GetTExtractBorderActionAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data,
                CancellationToken cancellationToken)
        {
            var borders = await GetBordersAsync(parentProtocol, outData,
                    data, cancellationToken)
                .ConfigureAwait(false);

            var border = new EGRNRequestEGRN_v1_1_2.TBorder
            {
                BoundaryObjectRecordNumber = data.GetCellValue(0, 0, "border_num").To<string>(),
                Borders = borders
            };

            // The border document is optional, so its link is read as int?.
            var linkBorderDoc = data
                .GetCellValue(0, 0, "link_border_doc")
                .To<int?>();

            // Only a non-null link triggers GetEgrnDocAsync. Otherwise border.Document stays
            // unset.
            if (linkBorderDoc != null)
            {
                var document = await GetEgrnDocAsync<EGRNTDocument_v1_1_2_0_1.TDocumentSeries>
                        (parentProtocol, outData,
                            linkBorderDoc.Value, cancellationToken)
                    .ConfigureAwait(false);

                border.Document = document;
            }

            var action = new EGRNRequestEGRN_v1_1_2.TExtractBorderAction
            {
                Border = border
            };

            return action;
        }


        /// <summary>
        /// Chooses the border address kind from border_adr_type and collects the matching
        /// addresses. Region, city border and locality values are all added to one list of
        /// TAddressCity.
        /// </summary>
        private async Task<List<EGRNTAddress_v1_1_2_0_1.TAddressCity>>
            GetBordersAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data,
                CancellationToken cancellationToken)
        {
            var borderAdrType = data
                .GetCellValue(0, 0, "border_adr_type")
                .To<int>();

            var borders = new List<EGRNTAddress_v1_1_2_0_1.TAddressCity>();

            switch (borderAdrType)
            {
                // Code 1 needs both region link cells filled, because each is converted with
                // To<int>.
                case 1:
                    // Регион
                    var linkRegion1 = data
                        .GetCellValue(0, 0, "link_region_1")
                        .To<int>();

                    var linkRegion2 = data
                        .GetCellValue(0, 0, "link_region_2")
                        .To<int>();

                    // Passed in the order link_region_1, link_region_2. Duplicate ids are not
                    // removed here.
                    var links = new List<int> {linkRegion1, linkRegion2};
                    var address = await GetEgrnAddressAsync<EGRNTAddress_v1_1_2_0_1.TAddressRegion>(
                            parentProtocol, outData,
                            links, cancellationToken)
                        .ConfigureAwait(false);

                    // Only the values of the returned pairs are kept and appended to borders.
                    List<EGRNTAddress_v1_1_2_0_1.TAddressRegion> regions = address
                        .Select(pair => pair.Value)
                        .ToList();

                    borders.AddRange(regions);
                    break;

                case 2:
                    // Город
                    var linkCity = data
                        .GetCellValue(0, 0, "link_city")
                        .To<int>();

                    // Code 2 loads a single city border from link_city and adds exactly one entry.
                    var cityBorder = await
                        GetEgrnAddressAsync<EGRNTAddress_v1_1_2_0_1.TAddressCityBorder>(parentProtocol,
                                outData,
                                linkCity, cancellationToken)
                            .ConfigureAwait(false);

                    borders.Add(cityBorder);
                    break;

                case 3:
                    // НаселённыйПункт
                    var linkLocality = data
                        .GetCellValue(0, 0, "link_locality")
                        .To<int>();

                    // Code 3 loads a single locality from link_locality and adds exactly one
                    // entry.
                    var locality = await GetEgrnAddressAsync<EGRNTAddress_v1_1_2_0_1.TAddressLocality>(parentProtocol,
                            outData, linkLocality, cancellationToken)
                        .ConfigureAwait(false);

                    borders.Add(locality);
                    break;

                default:
                    // Any code other than 1, 2 or 3 aborts the whole border action with this
                    // exception.
                    throw new UnexpectedValueException(borderAdrType);
            }

            return borders;
        }
    }
}
