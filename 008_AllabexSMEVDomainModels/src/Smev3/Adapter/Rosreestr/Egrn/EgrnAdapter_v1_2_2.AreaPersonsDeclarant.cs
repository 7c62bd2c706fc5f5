/*
 * Builds parts of a version 026 EGRN request from the first row of table 0 in a DataSet: a
 * zone-border extract action, an about-persons section, a filled declarant, and a table of subject
 * classes. Each method reads cells by column name. Integer link columns are resolved into full
 * objects through base-class helpers such as GetEgrnDocAsync, GetEgrnSubjectAsync and
 * GetReqObjectsAsync. Validation goes through Check, which records messages on outData rather than
 * throwing. The overridden FillEgrnDeclarantAsync is the entry from the base class; it narrows the
 * shared declarant interface to the v026 type before delegating.
 */
using System.Data;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary;
using Allabex.SMEV.XML.Extensions;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;

public partial class EgrnAdapter_v1_2_2
	: EgrnAdapter
{
	#region GetTExtractAreaActionAsync

	private async Task<RequestEGRN_v026.TExtractAreaAction?> GetTExtractAreaActionAsync(
		Tools.Protocol parentProtocol,
		Smev3OutData outData,
		DataSet data,
		CancellationToken cancellationToken)
	{
		// The zone code string is mapped through its XML enum value, so the result is null rather
		// than an exception when no member matches.
		var terzone = data.GetCellValue(0, 0, "code_zone_code").To<string>()
			.GetEnumValueByXmlEnumValue<DTerzone_v026.DTerzone?>();

		var individualDesignation = new RequestEGRN_v026.TIndividualDesignation
		{
			CodeZone = terzone,
			CodeZoneDoc = data.GetCellValue(0, 0, "code_zone_doc").To<string>(),
			Index = data.GetCellValue(0, 0, "zone_index").To<string>(),
			NumberZone = data.GetCellValue(0, 0, "zone_num").To<string>(),
			Other = data.GetCellValue(0, 0, "zone_other").To<string>(),
		};

		var areaNum = data.GetCellValue(0, 0, "area_num").To<string>();
		var borderType = data.GetCellValue(0, 0, "border_type_code").To<string>()
			.GetEnumValueByXmlEnumValue<RequestEGRN_v026.TAreaBorderType?>();

		// The legal act is resolved before validation so that its presence can be checked
		// alongside the other required fields.
		var linkZoneLegalAct = data.GetCellValue(0, 0, "link_zone_legal_act").To<int>();

		var legalAct = await GetEgrnDocAsync<TDocument_v026.TDecisionAuthority>(
			parentProtocol,
			outData,
			linkZoneLegalAct,
			cancellationToken
		).ConfigureAwait(false);

		// All three checks run before any early return, so every missing required field is
		// reported in one pass instead of stopping at the first.
		Check(
			outData,
			!string.IsNullOrWhiteSpace(areaNum),
			"Не заполнено поле \"Реестровый номер границы зоны\"."
		);

		Check(
			outData,
			borderType.HasValue,
			"Не заполнено поле \"Вид объекта границы\"."
		);

		Check(
			outData,
			legalAct is not null,
			"Не заполнено поле \"Наименование ОГВ или ОМСУ, принявшего решение об установлении зоны\"."
		);

		// HasErrors also reflects errors recorded on outData before this method ran. In that case
		// null is returned even if all three fields here are present.
		if (outData.HasErrors)
			return default;

		// The legalAct! override is sound here because a null legal act would have failed its
		// check and returned above.
		var area = new RequestEGRN_v026.TArea
		{
			Number = areaNum,
			BorderType = borderType,
			IndividualDesignation = individualDesignation,
			LegalAct = legalAct!,
		};

		var action = new RequestEGRN_v026.TExtractAreaAction
		{
			Area = area,
		};

		return action;
	}

	#endregion

	#region GetTAboutPersonsAsync

	private async Task<RequestEGRN_v026.TAboutPersons?> GetTAboutPersonsAsync(
		Tools.Protocol parentProtocol,
		Smev3OutData outData,
		DataSet data,
		CancellationToken cancellationToken)
	{
		// Throws for any period-type code other than 1 or 2, so nothing below runs for an unknown
		// type.
		var periodType = GetAboutPersonPeriodType(data);

		// The period type chooses the shape of the period; the column names give GetPeriod where
		// to read a single date or a begin/end interval. The date and interval arguments are null,
		// so the values come from those columns.
		var period = GetPeriod<
			RequestEGRN_v026.TAboutPersonPeriod,
			RequestEGRN_v026.PeriodType,
			RequestEGRN_v026.TInterval
		>(
			parentProtocol,
			data,
			periodType,
			date: null,
			interval: null,
			dateColumn: "about_person_date",
			dateBeginColumn: "about_person_date_begin",
			dateEndColumn: "about_person_date_end"
		);

		// Requested objects come from the same DataSet through the shared base helper, with
		// colCount fixed at 4 for this request kind.
		var objects = await GetReqObjectsAsync<TObject_v026.TEGRNRequestObject>(
			parentProtocol,
			outData,
			data,
			colCount: 4,
			cancellationToken
		).ConfigureAwait(false);

		var aboutPersons = new RequestEGRN_v026.TAboutPersons
		{
			Objects = objects,
			Period = period,
		};

		return aboutPersons;
	}

	/// <summary>
	/// A code of 1 maps to About_Activities and 2 to About_Delit. Any other value throws a plain
	/// Exception with no message.
	/// </summary>
	private static EgrnRequestEGRN.PeriodType GetAboutPersonPeriodType(DataSet data) =>
		data.GetCellValue(0, 0, "about_person_period_type").To<int>() switch
		{
			1 => EgrnRequestEGRN.PeriodType.About_Activities,
			2 => EgrnRequestEGRN.PeriodType.About_Delit,

			_ => throw new Exception(),
		};

	#endregion

	#region Declarant

	/// <summary>
	/// The explicit cast throws InvalidCastException if the caller passes any declarant other than
	/// the v026 TEGRNRequestDeclarant.
	/// </summary>
	protected override async Task FillEgrnDeclarantAsync(
		Tools.Protocol parentProtocol,
        Smev3OutData outData,
		DataSet data,
		EgrnSubject.IEGRNRequestDeclarant declarant,
		CancellationToken cancellationToken
	) =>
		await FillEgrnDeclarantAsync(
				parentProtocol,
				outData,
				data,
				(TSubject_v026.TEGRNRequestDeclarant)declarant,
				cancellationToken)
			.ConfigureAwait(false);

	private async Task FillEgrnDeclarantAsync(
		Tools.Protocol parentProtocol,
		Smev3OutData outData,
		DataSet data,
		TSubject_v026.TEGRNRequestDeclarant declarant,
		CancellationToken cancellationToken
	)
	{
		// The id cell is parsed as a Guid first and then written back as a string, so the XML
		// holds the Guid's standard text form.
		declarant.Id = data.GetCellValue(0, 0, "id").To<Guid>().To<string>();

		var subjectObj = await GetDeclarantSubjectAsync(
			parentProtocol,
			outData,
			data,
			cancellationToken
		).ConfigureAwait(false);

		// Subject and SubjectType come from the same switch branch, so the element type and its
		// discriminator always match.
		declarant.Subject = subjectObj.Subject;
		declarant.SubjectType = subjectObj.SubjectType;

		var benefitCategoryCode = data.GetCellValue(0, 0, "benefit_category_code").To<string>();
		// A blank benefit code leaves BenefitCategory untouched. A non-blank code with no matching
		// enum value maps to null.
		if (!string.IsNullOrWhiteSpace(benefitCategoryCode))
		{
			declarant.BenefitCategory = benefitCategoryCode.GetEnumValueByXmlEnumValue<
				DBenefitCategory_v026.DBenefitCategory?
			>();
		}

		// The declarant kind is copied as a raw string with no enum mapping or validation.
		declarant.DeclarantKind = data.GetCellValue(0, 0, "declarant_kind_code").To<string>();

		declarant.Representative = await GetDeclarantRepresentativeAsync(
				parentProtocol,
				outData,
				data,
				cancellationToken
			)
			.ConfigureAwait(false);

		// The notary is built synchronously from the row with no linked lookup and no outData.
		declarant.Notary = GetDeclarantNotary<TSubject_v026.TNotary>(data);
	}

	private async Task<TSubject_v026.TEGRNRequestRepresentative?> GetDeclarantRepresentativeAsync(
		Tools.Protocol parentProtocol,
		Smev3OutData outData,
		DataSet data,
		CancellationToken cancellationToken
	)
	{
		// The column is read as a nullable int so that an empty link means no representative and
		// the method returns null. The document link below is only read when a representative
		// exists.
		var linkRepresentativeSubject = data.GetCellValue(0, 0, "link_representative_declarant").To<int?>();
		if (!linkRepresentativeSubject.HasValue)
			return default;

		var linkRepresentativeDoc = data.GetCellValue(0, 0, "link_representative_doc").To<int>();

		// The representative's subject is loaded as a declarant record by its link, not as a plain
		// subject. Its authority document is loaded as a document reference.
		var representative = new TSubject_v026.TEGRNRequestRepresentative
		{
			Subject = await GetEgrnDeclarantAsync<TSubject_v026.TEGRNRequestDeclarant>(
					parentProtocol,
					outData,
					linkRepresentativeSubject.Value,
					cancellationToken
				)
				.ConfigureAwait(false),

			RepresentativeDocumentRef = await GetDocumentReferAsync<
				TDocument_v026.TDocumentRefer,
				TDocument_v026.TDocument
			>(
				parentProtocol,
				outData,
				linkRepresentativeDoc,
				cancellationToken
			).ConfigureAwait(false)
		};

		return representative;
	}

	private async Task<SubjectObj<
		TSubject_v026.TSubject,
		TSubject_v026.BasicStatementSubjectType
	>> GetDeclarantSubjectAsync(
		Tools.Protocol parentProtocol,
        Smev3OutData outData,
		DataSet data,
		CancellationToken cancellationToken
	)
	{
		// declarant_type picks both the subject class and the form discriminator. For example, 13
		// gives Item4 with a TEGRNRequestPerson loaded from link_subject, and 2 gives Item2 with
		// an organization.
		var declarantType = data.GetCellValue(0, 0, "declarant_type").To<int>();
		var linkSubject = data.GetCellValue(0, 0, "link_subject").To<int>();

		var subjectObj = new SubjectObj<TSubject_v026.TSubject, TSubject_v026.BasicStatementSubjectType>();
		switch (declarantType)
		{
			case 2: // Форма заявителя 2 (юридическое лицо)
				subjectObj.SubjectType = TSubject_v026.BasicStatementSubjectType.Item2;
				subjectObj.Subject = await GetEgrnSubjectAsync<TSubject_v026.TEGRNRequestOrganization>(
					parentProtocol,
					outData,
					linkSubject,
					cancellationToken
				).ConfigureAwait(false);
				break;

			case 6: // Форма заявителя 3 (прочие заявители)
				subjectObj.SubjectType = TSubject_v026.BasicStatementSubjectType.Item3;
				subjectObj.Subject = await GetEgrnSubjectAsync<TSubject_v026.TEGRNRequestOtherSubject>(
					parentProtocol,
					outData,
					linkSubject,
					cancellationToken
				).ConfigureAwait(false);
				break;

			case 13: // Форма заявителя 4 (физическое лицо)
				subjectObj.SubjectType = TSubject_v026.BasicStatementSubjectType.Item4;
				subjectObj.Subject = await GetEgrnSubjectAsync<TSubject_v026.TEGRNRequestPerson>(
					parentProtocol,
					outData,
					linkSubject,
					cancellationToken
				).ConfigureAwait(false);
				break;

			case 14: // Форма заявителя 5 (льготные категории граждан)
				subjectObj.SubjectType = TSubject_v026.BasicStatementSubjectType.Item5;
				subjectObj.Subject = await GetEgrnSubjectAsync<TSubject_v026.TEGRNRequestPreviligedPerson>(
					parentProtocol,
					outData,
					linkSubject,
					cancellationToken
				).ConfigureAwait(false);
				break;

			default:
				// Any declarant_type outside 2, 6, 13 and 14 throws before a subject is fetched,
				// carrying the bad value.
				throw new Utils.Exceptions.UnexpectedValueException(declarantType);
		}

		return subjectObj;
	}

	#endregion

	#region GetEGRNRequestOwnerParamsAsync

	/// <summary>
	/// Supplies the v026 subject schema to the base class in place of its abstract value.
	/// </summary>
	protected override string SUBJECT_XSD =>
		TSubject_v026.XSD;

	/// <summary>
	/// A new dictionary is built on every call. Because it uses collection-initializer Add calls, a
	/// repeated key would throw ArgumentException; the keys listed here are all distinct.
	/// </summary>
	protected override Dictionary<XmlSubjectType, Type> GetSubjectTypesDict()
	{
		var subjectTypesDict = new Dictionary<XmlSubjectType, Type>
		{
			{ XmlSubjectType.BasicOrganization,         typeof(TSubject_v026.TBasicOrganization)         },
			{ XmlSubjectType.EGRNRequestOrganization,   typeof(TSubject_v026.TEGRNRequestOrganization)   },
			{ XmlSubjectType.InterdepOrganization,      typeof(TSubject_v026.TInterdepOrganization)      },
			{ XmlSubjectType.Organization,              typeof(TSubject_v026.TOrganization)              },

			{ XmlSubjectType.BasicOtherSubject,         typeof(TSubject_v026.TBasicOtherSubject)         },
			{ XmlSubjectType.EGRNRequestOtherSubject,   typeof(TSubject_v026.TEGRNRequestOtherSubject)   },
			{ XmlSubjectType.OtherSubject,              typeof(TSubject_v026.TOtherSubject)              },

			{ XmlSubjectType.BasicPerson,               typeof(TSubject_v026.TBasicPerson)               },
			{ XmlSubjectType.BasicRegistrar,            typeof(TSubject_v026.TBasicRegistrar)            },
			{ XmlSubjectType.StructRegistrar,           typeof(TSubject_v026.TStructRegistrar)           },
			{ XmlSubjectType.Registrar,                 typeof(TSubject_v026.TRegistrar)                 },

			{ XmlSubjectType.EGRNRequestOwner,          typeof(TSubject_v026.TEGRNRequestOwner)          },
			{ XmlSubjectType.EGRNRequestPerson,         typeof(TSubject_v026.TEGRNRequestPerson)         },
			{ XmlSubjectType.EGRNRequestPreviligedPerson, typeof(TSubject_v026.TEGRNRequestPreviligedPerson) },
			{ XmlSubjectType.InterdepPreviligedPerson,  typeof(TSubject_v026.TInterdepPreviligedPerson)  },
			{ XmlSubjectType.Person,                    typeof(TSubject_v026.TPerson)                    },
			{ XmlSubjectType.StrictPerson,              typeof(TSubject_v026.TStrictPerson)              },
			{ XmlSubjectType.PersonForm2,               typeof(TSubject_v026.TPersonForm2)               },
			{ XmlSubjectType.PreviligedPerson,          typeof(TSubject_v026.TPreviligedPerson)          },
			{ XmlSubjectType.PreviligedPersonForm2,     typeof(TSubject_v026.TPreviligedPersonForm2)     },

			{ XmlSubjectType.City,                      typeof(TSubject_v026.TCity)                      },
			{ XmlSubjectType.Country,                   typeof(TSubject_v026.TCountry)                   },
			{ XmlSubjectType.RFSubject,                 typeof(TSubject_v026.TRFSubject)                 },
		};

		return subjectTypesDict;
	}

	/// <summary>
	/// Wraps the subject from GetEGRNRequestOwnerParamsSubjectAsync in Item. The subject type
	/// passed in decides which subject variant the helper loads for linkSubject.
	/// </summary>
	private async Task<RequestEGRN_v026.TEGRNRequestOwnerParams> GetEGRNRequestOwnerParamsAsync(
		Tools.Protocol parentProtocol,
		Smev3OutData outData,
		EGRNRequestOwnerParamsSubjectType subjectType,
		int linkSubject,
		CancellationToken cancellationToken
	)
	{
		var ownerParams = new RequestEGRN_v026.TEGRNRequestOwnerParams
		{
			Item = await GetEGRNRequestOwnerParamsSubjectAsync(
					parentProtocol,
					outData,
					subjectType,
					linkSubject,
					cancellationToken
				)
				.ConfigureAwait(false),
		};

		return ownerParams;
	}

	#endregion
}
