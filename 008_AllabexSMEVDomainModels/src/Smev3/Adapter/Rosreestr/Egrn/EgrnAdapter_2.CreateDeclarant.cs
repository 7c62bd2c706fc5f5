/*
 * Builds the declarant part of an EGRN request from a DataSet whose values are read from cell (0,
 * 0) of named columns. GetEgrnDeclarantAsync loads the declarant record through a GetEditOutcome
 * for "EGRN_DECLARANT" and hands its data to CreateDeclarantAsync, which creates the declarant and
 * then fills it. Filling pulls in the subject and the representative through further
 * GetEditOutcome lookups keyed by integer link columns. The notary, benefit category and request
 * agreements are read directly from the same data. The Protocol and CancellationToken are passed
 * unchanged down every async step.
 */
using System.Data;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DAgreements_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DBenefitCategory_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TStatementCommons_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TSubject_v0_1;
using Allabex.SMEV.XML.Extensions;
using Allabex.SMEV.XML.Serialization;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;

public abstract partial class EgrnAdapter<TEgrnStatementXml, TEgrnRequestXml>
	where TEgrnStatementXml : IEgrnStatementXml, new()
	where TEgrnRequestXml : IEgrnRequestXml, new()
{
	private static TEGRNRequestAgreements GetEgrnRequestAgreements(DataSet data)
	{
		// Starts empty; each property below is set only when its column or condition allows,
		// otherwise it keeps its default.
		TEGRNRequestAgreements requestAgreements = new TEGRNRequestAgreements();

		// Unlike the service-quality agreement below, these two codes are converted without a
		// blank check.
		requestAgreements.PersDataProcessingAgreement = data.GetCellValue(0, 0, "person_data_processing_agreement_code").To<string>()
			.GetEnumValueByXmlEnumValue<DPersDataAgreements?>();

		requestAgreements.ActualDataAgreement = data.GetCellValue(0, 0, "actual_data_agreement_code").To<string>()
			.GetEnumValueByXmlEnumValue<DActualDataAgreements?>();

		// The telephone number and service-quality agreement are read only when the
		// quality_of_service flag is true; with the flag false both stay unset even if their
		// columns hold values.
		if (data.GetCellValue(0, 0, "quality_of_service").To<bool>())
		{
			requestAgreements.QualityOfServiceTelephoneNumber = data.GetCellValue(0, 0, "quality_of_service_telephone_number").To<string>();

			var qualityOfServiceAgreement = data.GetCellValue(0, 0, "quality_of_service_agreement_code").To<string>();

			// A blank agreement code leaves QualityOfServiceAgreement unset instead of being
			// converted.
			if (!string.IsNullOrWhiteSpace(qualityOfServiceAgreement))
			{
				requestAgreements.QualityOfServiceAgreement =
					qualityOfServiceAgreement.GetEnumValueByXmlEnumValue<DQualityOfServiceAgreements?>();
			}
		}

		return requestAgreements;
	}

	private async Task<T> CreateDeclarantAsync<T>(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
		where T : TBasicStatementSubject
	{
		// Created before filling because FillEgrnDeclarantAsync sets fields on the instance it is
		// given rather than returning one.
		var declarant = CreateDeclarant<T>();
		await FillEgrnDeclarantAsync(parentProtocol, outData, data, declarant, cancellationToken).ConfigureAwait(false);
		return declarant;
	}

	private async Task FillEgrnDeclarantAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, TBasicStatementSubject declarant, CancellationToken cancellationToken)
	{
		// The id column is read as a Guid and then converted to its string form.
		declarant.Id = data.GetCellValue(0, 0, "id").To<Guid>().To<string>();

		// Subject and SubjectType come back as one pair, so the subject object and the
		// discriminator naming its type are set together.
		var subjectObj = await GetDeclarantSubjectAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);

		declarant.Subject = subjectObj.Subject;
		declarant.SubjectType = subjectObj.SubjectType;

		var benefitCategoryCode = data.GetCellValue(0, 0, "benefit_category_code").To<string>();
		// BenefitCategory is assigned only for a non-blank code.
		if (!string.IsNullOrWhiteSpace(benefitCategoryCode))
		{
			declarant.BenefitCategory =
				benefitCategoryCode.GetEnumValueByXmlEnumValue<DBenefitCategory?>();
		}

		declarant.DeclarantKind = data.GetCellValue(0, 0, "declarant_kind_code").To<string>();
		declarant.Representative = await GetDeclarantRepresentativeAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
		declarant.Notary = GetDeclarantNotary(data);
	}

	private async Task<TEGRNRequestRepresentative?> GetDeclarantRepresentativeAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
	{
		// representative_link is the integer key of the representative record; it goes with
		// RepresentativeCreateObjectAsync to the EGRN_DECLARANT_REPRESENTATIVE lookup, whose
		// result may be null.
		int intValue = data.GetCellValue(0, 0, "representative_link").To<int>();
		var getEditOutcome = Deps.GetEditOutcomeFactory.Invoke(outData.DataSource, "EGRN_DECLARANT_REPRESENTATIVE");

		return await getEditOutcome.GetObjectAsync<TEGRNRequestRepresentative>(parentProtocol, intValue, RepresentativeCreateObjectAsync, cancellationToken)
			.ConfigureAwait(false);
	}

	private static TNotary? GetDeclarantNotary(DataSet data)
	{
		var surname = data.GetCellValue(0, 0, "notary_surname").To<string?>();
		var firstname = data.GetCellValue(0, 0, "notary_firstname").To<string?>();
		var patronymic = data.GetCellValue(0, 0, "notary_patronymic").To<string?>();
		
		var inn = data.GetCellValue(0, 0, "notary_inn").To<string?>();
		var incomingDate = data.GetCellValue(0, 0, "notary_incoming_date").To<DateTime?>();

		// A notary is produced if at least one of the five values is present; for example, with
		// only notary_inn filled, a TNotary carrying just INN, null names and a null date is
		// returned.
		if (string.IsNullOrWhiteSpace(surname) &&
		    string.IsNullOrWhiteSpace(firstname) &&
		    string.IsNullOrWhiteSpace(patronymic) &&
		    string.IsNullOrWhiteSpace(inn) &&
		    incomingDate == null)
		{
			return null;
		}

		return new TNotary
		{
			Surname = surname,
			Firstname = firstname,
			Patronymic = patronymic,
			INN = inn,
			IncomingDate = incomingDate
		};
	}

	private async Task<(object Subject, BasicStatementSubjectType SubjectType)> GetDeclarantSubjectAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
	{
		// declarant_type selects which subject class to load, and link_subject is the key of that
		// subject's record.
		var declarantType = data.GetCellValue(0, 0, "declarant_type").To<int>();
		var declarantLink = data.GetCellValue(0, 0, "link_subject").To<int>();
		(object Subject, BasicStatementSubjectType SubjectType) subjectObj = new();

		// 2 loads an organization, 6 other subjects, 13 a person and 14 a privileged person; each
		// case sets SubjectType and loads the subject with the matching generic type, and any
		// other value throws.
		switch (declarantType)
		{
			case 2:
				subjectObj.SubjectType = BasicStatementSubjectType.EGRNRequestedOrganization;
				subjectObj.Subject = await GetEgrnSubjectAsync<TEGRNRequestOrganization>(parentProtocol, outData, declarantLink, cancellationToken).ConfigureAwait(false);
				break;
			case 6:
				subjectObj.SubjectType = BasicStatementSubjectType.EGRNRequestedOtherSubjects;
				subjectObj.Subject = await GetEgrnSubjectAsync<TEGRNRequestOtherSubject>(parentProtocol, outData, declarantLink, cancellationToken).ConfigureAwait(false);
				break;
			case 13:
				subjectObj.SubjectType = BasicStatementSubjectType.EGRNRequestPerson;
				subjectObj.Subject = await GetEgrnSubjectAsync<TEGRNRequestPerson>(parentProtocol, outData, declarantLink, cancellationToken).ConfigureAwait(false);
				break;
			case 14:
				subjectObj.SubjectType = BasicStatementSubjectType.EGRNRequestPreviligedPerson;
				subjectObj.Subject = await GetEgrnSubjectAsync<TEGRNRequestPreviligedPerson>(parentProtocol, outData, declarantLink, cancellationToken).ConfigureAwait(false);
				break;
			default:
				throw new Exception();
		}
		
		return subjectObj;
	}

	private static T CreateDeclarant<T>()
		where T : TBasicStatementSubject
	{
		return CreateInstance<T>();
	}

	private async Task<T> GetEgrnDeclarantAsync<T>(Protocol parentProtocol, Smev3OutData outData, int link, CancellationToken cancellationToken)
		where T : TBasicStatementSubject
	{
		var getEditOutcome = CreateGetEditOutcomeDeclarant(outData);

		// The callback ignores the data source it receives and builds the declarant with the
		// outData captured from this call.
		return await getEditOutcome.GetObjectAsync<T>(parentProtocol, link, async (protocol, dataSource, data, ct) =>
			await CreateDeclarantAsync<T>(protocol, outData, data, ct).ConfigureAwait(false), cancellationToken).ConfigureAwait(false);
	}
	
	private GetEditOutcome CreateGetEditOutcomeDeclarant(Smev3OutData outData)
	{
		return CreateGetEditOutcomeAsync(outData, "EGRN_DECLARANT");
	}
	
	private GetEditOutcome CreateGetEditOutcomeAsync(Smev3OutData outData, string objCode)
	{
		// Builds a lookup from Deps.GetEditOutcomeFactory for the request's data source and the
		// given object code.
		return Deps.GetEditOutcomeFactory.Invoke(outData.DataSource, objCode);
	}
}
