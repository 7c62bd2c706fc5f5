/*
 * Builds the reply to a social commercial contract request in either schema version 1.0.0 or
 * 1.0.2. The version comes from the incoming request's info type code in the first row. That code
 * picks the concrete generated classes and the XSD, and the shared interfaces let one set of
 * mapping code fill either version. The rejection_type column drives the whole flow. At 0, a
 * contract response is built, validated, checked and sent. Any other value skips building and
 * checking, and sends a rejection whose code and description are read from the first row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Utils.Exceptions;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.XML.Data.XML.Smev3.MSTR;
using static Allabex.SMEV.XML.Data.XML.Smev3.MSTR.SocialCommercialContracts.SocialCommercialContractsСommons;
using Allabex.SMEV.XML.Data.XML.Smev3.MSTR.SocialCommercialContracts.v1_0_0;
using Allabex.SMEV.XML.Data.XML.Smev3.MSTR.SocialCommercialContracts.v1_0_2;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.MSTR
{
    /// <summary>
    /// Adapter that maps one contract row, plus a family table, onto version-specific response
    /// objects.
    /// </summary>
    public class SocialCommercialContractsAdapter : Smev3Adapter
    {
        public SocialCommercialContractsAdapter(Smev3AdapterDeps deps) :
            base(deps)
        {
        }

        /// <summary>
        /// The base content builder is not called here. Nothing is built or validated for a
        /// rejection, because SendResponseAsync sends a reject message instead.
        /// </summary>
        protected override async Task MakeResponseMessagePrimaryContentAsync(Smev3OutRespData outData, CancellationToken cancellationToken)
        {
            Smev3InfoType inReqInfoType = GetInReqInfoType(outData);
            int rejectionType = GetRejectionType(outData);
            if (rejectionType == 0)
            {
                IResponseDataType response = GetResponse(inReqInfoType, outData);
                // The XSD must belong to the same version as the objects created in GetResponse,
                // and both are chosen from the same info type.
                string xsd = ByVersion
                (
                    inReqInfoType,
                    value100: SocialCommercialContracts_v1_0_0.XSD,
                    value102: SocialCommercialContracts_v1_0_2.XSD
                );
                XmlValidate(outData, response, xsd);
            }
            await Task.CompletedTask;
        }

        private static int GetRejectionType(Smev3OutRespData outData)
        {
            // Zero means a normal response; any other value means a rejection. The three
            // overridden steps each re-read this value, so they always agree.
            int value = outData.FirstRow["rejection_type"].To<int>();
            return value;
        }

        private static IResponseDataType GetResponse(Smev3InfoType inReqInfoType, Smev3OutRespData outData)
        {
            DataRow dataRow = outData.FirstRow;
            ILessorDocumentType lessorDocument = GetLessorDocument(inReqInfoType, dataRow);
            IFIOType employer = GetEmployer(inReqInfoType, dataRow);
            IPremisesDecisionType premisesDecision = GetPremisesDecision(inReqInfoType, dataRow);
            List<string> employerFamily = GetEmployerFamily(outData);
            IAttachmentType attachments = GetAttachments(inReqInfoType, outData);

            // Nested parts are created first, each with the version's concrete type. They are then
            // attached to a ResponseData of the same version, so versions are never mixed inside
            // one response.
            IResponseDataType response = CreateObject<IResponseDataType>
            (
                inReqInfoType,
                type100: typeof(SocialCommercialContracts_v1_0_0.ResponseData),
                type102: typeof(SocialCommercialContracts_v1_0_2.ResponseData)
            );
            response.LessorDocument = lessorDocument;
            response.Employer = employer;
            response.PremisesDecision = premisesDecision;
            response.EmployerFamily = employerFamily;
            response.Attachments = attachments;

            response.ContractNumber = dataRow["contract_number"].To<string>();
            response.ContractDate = dataRow["contract_date"].To<DateTime>();
            response.MunicipalityName = dataRow["municipality_name"].To<string>();
            response.AuthorityName = dataRow["authority_name"].To<string>();
            response.PremisesOwner = dataRow["premises_owner"].To<string>();
            response.HousingType = dataRow["housing_type"].To<string>();
            response.HousingAddress = dataRow["housing_address"].To<string>();
            response.HousingArea = dataRow["housing_area"].To<string>();
            // The room count is converted to an integer and then back to text, so a stored 3 is
            // sent as "3".
            response.RoomCount = dataRow["room_count"].To<int>().ToString();

            return response;
        }

        private static ILessorDocumentType GetLessorDocument(Smev3InfoType inReqInfoType, DataRow dataRow)
        {
            ILessorDocumentType document = CreateObject<ILessorDocumentType>
            (
                inReqInfoType,
                type100: typeof(SocialCommercialContractsСommons_v1_0_0.LessorDocumentType),
                type102: typeof(SocialCommercialContractsСommons_v1_0_2.LessorDocumentType)
            );
            document.DocumentName = dataRow["lessor_doc_name"].To<string>();
            document.Number = dataRow["lessor_doc_number"].To<string>();
            document.Date = dataRow["lessor_doc_date"].To<DateTime>();
            return document;
        }

        private static IFIOType GetEmployer(Smev3InfoType inReqInfoType, DataRow dataRow)
        {
            IFIOType employer = CreateObject<IFIOType>
            (
                inReqInfoType,
                type100: typeof(SocialCommercialContractsСommons_v1_0_0.FIOType),
                type102: typeof(SocialCommercialContractsСommons_v1_0_2.FIOType)
            );
            employer.Surname = dataRow["employer_fm"].To<string>();
            employer.Name = dataRow["employer_im"].To<string>();
            employer.MiddleName = dataRow["employer_ot"].To<string>();
            return employer;
        }

        private static IPremisesDecisionType GetPremisesDecision(Smev3InfoType inReqInfoType, DataRow dataRow)
        {
            IPremisesDecisionType premisesDecision = CreateObject<IPremisesDecisionType>
            (
                inReqInfoType,
                type100: typeof(SocialCommercialContractsСommons_v1_0_0.PremisesDecisionType),
                type102: typeof(SocialCommercialContractsСommons_v1_0_2.PremisesDecisionType)
            );
            premisesDecision.DecisionNumber = dataRow["premises_decision_number"].To<string>();
            premisesDecision.DecisionDate = dataRow["premises_decision_date"].To<DateTime>();
            return premisesDecision;
        }

        /// <summary>
        /// Family members come from the second result table. An empty table gives null. If every
        /// member value is blank, the result is an empty list instead. For example, members "A", "
        /// " and "B" yield ["A", "B"].
        /// </summary>
        private static List<string> GetEmployerFamily(Smev3OutRespData outData)
        {
            DataTable employerFamilyDataTable = outData.Data.Tables[1];
            if (employerFamilyDataTable.Rows.Count == 0)
                return null;
            List<string> employerFamilyList = employerFamilyDataTable.Rows.Cast<DataRow>()
                .Select(row => row["member"].To<string>())
                .Where(s => !string.IsNullOrWhiteSpace(s))
                .ToList();
            return employerFamilyList;
        }

        private static IAttachmentType GetAttachments(Smev3InfoType inReqInfoType, Smev3OutRespData outData)
        {
            return null;
        }

        /// <summary>
        /// Response checking from the base class runs only for normal responses, because a
        /// rejection has no built content to check.
        /// </summary>
        protected override void CheckResponse(Smev3OutRespData outData)
        {
            int rejectionType = GetRejectionType(outData);
            if (rejectionType == 0)
            {
                base.CheckResponse(outData);
            }
        }

        protected override async Task SendResponseAsync(Smev3OutRespData outData, CancellationToken cancellationToken)
        {
            int rejectionType = GetRejectionType(outData);
            if (rejectionType == 0)
            {
                await base.SendResponseAsync(outData, cancellationToken).ConfigureAwait(false);
            }
            else
            {
                DataRow dataRow = outData.FirstRow;
                string rejectCode = dataRow["rejection_code"].To<string>();
                string rejectDescription = dataRow["rejection_description"].To<string>();
                // Rejection code and description are taken as stored, with no check that they are
                // present.
                await base.SendResponseRejectAsync(outData, rejectCode, rejectDescription, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Instantiates the version's concrete class through its parameterless constructor and
        /// casts it to the shared interface T. The cast fails if that class does not implement T.
        /// </summary>
        private static T CreateObject<T>(Smev3InfoType inReqInfoType, Type type100, Type type102)
        {
            Type type = ByVersion(inReqInfoType, type100, type102);
            object instance = Activator.CreateInstance(type);
            return (T)instance;
        }

        private static Smev3InfoType GetInReqInfoType(Smev3OutRespData outData)
        {
            // The stored code must parse to a Smev3InfoType member. Only the two
            // SocialCommercialContracts members are accepted later by ByVersion.
            string value = outData.FirstRow["in_req_info_type_code"].To<string>();
            Smev3InfoType type = value.ToEnum<Smev3InfoType>();
            return type;
        }

        /// <summary>
        /// Same version choice as the value overload below, but only the selected delegate is
        /// invoked.
        /// </summary>
        private static T ByVersion<T>(Smev3InfoType infoType, Func<T> func100, Func<T> func102)
        {
            return infoType switch
            {
                Smev3InfoType.SocialCommercialContracts_1_0_0 => func100.Invoke(),
                Smev3InfoType.SocialCommercialContracts_1_0_2 => func102.Invoke(),
                _ => throw new UnexpectedEnumValueException<Smev3InfoType>(infoType)
            };
        }
        
        /// <summary>
        /// Both candidate values are already evaluated before the switch. Any info type other than
        /// the two supported versions throws UnexpectedEnumValueException.
        /// </summary>
        private static T ByVersion<T>(Smev3InfoType inReqInfoType, T value100, T value102)
        {
            return inReqInfoType switch
            {
                Smev3InfoType.SocialCommercialContracts_1_0_0 => value100,
                Smev3InfoType.SocialCommercialContracts_1_0_2 => value102,
                _ => throw new UnexpectedEnumValueException<Smev3InfoType>(inReqInfoType)
            };
        }
    }
}
