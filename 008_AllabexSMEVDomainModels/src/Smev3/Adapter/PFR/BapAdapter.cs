/*
 * Builds the outgoing XML request for one of six pension and benefit queries, with every input
 * read from row 0 of table 0 of the outgoing data. The numeric "query_type" selects both the
 * request class and the XSD it is validated against. On-date requests get a single date, and
 * period requests get a start date and a month count. Identity fields common to all types are
 * filled next. The request and its schema are returned together as an XmlValidate.
 */
namespace Allabex.SMEV.DomainModels.Smev3.Adapter.PFR;
using System;
using System.Threading.Tasks;
using Allabex.SMEV.WS;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.XML;
using Allabex.SMEV.XML.Data.XML.Smev3.SmevSupplementaryCommons_v1_0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.PFR.BenefitsCommon.BenefitsCommon_v1_0_0;
using static Allabex.SMEV.XML.Data.XML.Smev3.PFR.BenefitsForPeriod.BenefitsForPeriod_v1_0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.PFR.BenefitsOnDate.BenefitsOnDate_v1_0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.PFR.PensionsForPeriod.PensionsForPeriod_v1_0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.PFR.PensionsOnDate.PensionsOnDate_v1_0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.PFR.BapForPeriod.BapForPeriod_v1_0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.PFR.BenefitsCareForPeriod.BenefitsCareForPeriod_v1_0_1;

public class BapAdapter : Smev3Adapter
{
	public BapAdapter(Smev3AdapterDeps deps) : base(deps) { }

	/// <inheritdoc/>
	protected async override Task<XmlValidate> GetRequestXmlAsync(Smev3OutData outData, System.Threading.CancellationToken cancellationToken)
	{
		// Only one of these two stays non-null, depending on the query type, so the date or period
		// block below runs only for the matching request kind.
		IRequestOnDateGroup dateGroup = null;
		IRequestOnPeriodGroup periodGroup = null;
		// Types 1, 3, 5 and 6 are period requests, and types 2 and 4 are on-date requests.
		var queryType = outData.Data.GetCellValue(0, 0, "query_type").To<int>();
		IBaseRequestDataGroup requestData;
		string xsd;
		switch (queryType) 
		{
			case 1:
				xsd = Allabex.SMEV.XML.Data.XML.Smev3.PFR.BenefitsForPeriod.BenefitsForPeriod_v1_0_1.XSD;
				periodGroup = new BenefitsForPeriodRequest();
				requestData = periodGroup;
				break;
			case 2:
				xsd = Allabex.SMEV.XML.Data.XML.Smev3.PFR.BenefitsOnDate.BenefitsOnDate_v1_0_1.XSD;
				dateGroup = new BenefitsOnDateRequest();
				requestData = dateGroup;
				break;
			case 3:
				xsd = Allabex.SMEV.XML.Data.XML.Smev3.PFR.PensionsForPeriod.PensionsForPeriod_v1_0_1.XSD;
				periodGroup = new PensionsForPeriodRequest();
				requestData = periodGroup;
				break;
			case 4:
				xsd = Allabex.SMEV.XML.Data.XML.Smev3.PFR.PensionsOnDate.PensionsOnDate_v1_0_1.XSD;
				dateGroup = new PensionsOnDateRequest();
				requestData = dateGroup;
				break;
			case 5:
				xsd = Allabex.SMEV.XML.Data.XML.Smev3.PFR.BapForPeriod.BapForPeriod_v1_0_1.XSD;
				periodGroup = new BapForPeriodRequest();
				requestData = periodGroup;
				break;
			case 6:
				xsd = Allabex.SMEV.XML.Data.XML.Smev3.PFR.BenefitsCareForPeriod.BenefitsCareForPeriod_v1_0_1.XSD;
				periodGroup = new BenefitsCareForPeriodRequest();
				requestData = periodGroup;
				break;
			// Any other value, such as 0 or 7, records an error in the protocol and returns null
			// instead of a request.
			default:
				outData.Protocol.Errors.Add($"Некорректный тип \"{queryType}\".");
				return null;
		}
		if (dateGroup != null)
		{
			var date = outData.Data.GetCellValue(0, 0, "date").To<DateTime>();
			dateGroup.AppDate = date;
		}
		if (periodGroup != null)
		{
			var beginPeriod = outData.Data.GetCellValue(0, 0, "date_begin").To<DateTime>();
			// The "duration" column gives the number of months, so date_begin plus 3 describes a
			// three-month period.
			var numberOfMonths = outData.Data.GetCellValue(0, 0, "duration").To<int>();
			periodGroup.BeginPeriod = beginPeriod;
			periodGroup.NumberOfMonths = numberOfMonths;
		}
		var fm = outData.Data.GetCellValue(0, 0, "fm").ToString();
		var im = outData.Data.GetCellValue(0, 0, "im").ToString();
		var ot = outData.Data.GetCellValue(0, 0, "ot").ToString();
		requestData.FirstName = im;
		requestData.FamilyName = fm;
		// The patronymic is optional, and an empty value leaves the property unset rather than
		// assigning an empty string.
		if (!string.IsNullOrEmpty(ot))
		{
			requestData.Patronymic = ot;
		}
		var ssn = outData.Data.GetCellValue(0, 0, "ssn").ToString();
		requestData.Snils = ssn;
		var birthdate = outData.Data.GetCellValue(0, 0, "birthdate");
		// The birth date is optional; a null, DBNull or empty cell leaves BirthDate unset.
		if (!birthdate.IsNullOrDBNullOrEmpty())
		{
			requestData.BirthDate = birthdate.To<DateTime>();
		}
		var sex = outData.Data.GetCellValue(0, 0, "sex_n").To<int>();
		// Only 1 maps to Male, and any other number, such as 2 or 0, yields Female.
		requestData.Gender = (sex == 1 ? GenderType.Male : GenderType.Female);
		// The request object is cast to Xml so it can be paired with the XSD chosen in the switch.
		var xmlValidate = new XmlValidate((Xml)requestData, xsd);
		return await Task.FromResult(xmlValidate);
	}
}
