/*
 * Builds the SFR request for a SNILS by additional data from the first row of the outgoing data.
 * The request carries the full name, birth date, sex and a Russian passport, and is paired with
 * the 1.0.9 schema for validation.
 */
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9;
using Allabex.SMEV.XML.Data.XML.Smev3.PFR.ExtractSnilsByAdditionalData_v1_0_9;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.PFR;

/// <summary>
/// Адаптер запроса СНИЛС по дополнительным данным (СФР, 1.0.9): ФИО (fm, im, ot), дата рождения
/// (birthdate), пол (sex_n: 1 - мужской, иначе женский) и паспорт РФ (doc_ser, doc_num,
/// doc_issue_date, doc_issuer).
/// </summary>
public class ExtractSnilsByAdditionalDataAdapter(Smev3AdapterDeps deps) : Smev3Adapter(deps)
{
	protected override async Task<XmlValidate> GetRequestXmlAsync(Smev3OutData outData, CancellationToken cancellationToken)
	{
		var row = outData.FirstRow;
		// sex_n equal to 1 gives Мужской, and any other number, such as 2 or 0, gives Женский. ot
		// is left null when it is empty. The passport is the only document kind sent, so Item and
		// ItemType PassportRF must stay matched.
		var request = new ExtractSnilsByAdditionalData_v1_0_9.SnilsByAdditionalDataRequest
		{
			FamilyName = row["fm"].To<string>(),
			FirstName = row["im"].To<string>(),
			Patronymic = row["ot"].IsNullOrDBNullOrEmpty() ? null : row["ot"].To<string>(),
			BirthDate = row["birthdate"].To<DateTime>(),
			Gender = row["sex_n"].To<int>() == 1 ? GenderType.Мужской : GenderType.Женский,
			Item = new PassportRFType
			{
				Series = row["doc_ser"].To<string>(),
				Number = row["doc_num"].To<string>(),
				IssueDate = row["doc_issue_date"].To<DateTime>(),
				Issuer = row["doc_issuer"].To<string>()
			},
			ItemType = ExtractSnilsByAdditionalData_v1_0_9.RequestPDocType.PassportRF
		};
		var xmlValidate = new XmlValidate(request, ExtractSnilsByAdditionalData_v1_0_9.XSD);
		return await Task.FromResult(xmlValidate);
	}
}
