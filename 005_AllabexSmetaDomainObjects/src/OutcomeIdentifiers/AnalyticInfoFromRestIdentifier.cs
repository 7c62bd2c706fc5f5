/*
 * Document outcome identifier that asks for analytic information by date, account, analytic link
 * and codes. Two instances match only when the base document values and all five of these
 * properties are equal.
 */
using System;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Identifiers;

namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers
{
	[Serializable]
	public class AnalyticInfoFromRestIdentifier : DocumentIdentifier
	{
		public DateTime Date { get; set; }
		public int Account { get; set; }
		public int AnalyticLink { get; set; }
		public string AnalyticCode { get; set; }
		public string GetAnalyticCode { get; set; }

		public override bool Equals(IOutcomeIdentifier other)
			=> other is AnalyticInfoFromRestIdentifier
			        && base.Equals(other)
			        && Date == ((AnalyticInfoFromRestIdentifier)other).Date
			        && Account == ((AnalyticInfoFromRestIdentifier)other).Account
			        && AnalyticLink == ((AnalyticInfoFromRestIdentifier)other).AnalyticLink
			        && AnalyticCode == ((AnalyticInfoFromRestIdentifier)other).AnalyticCode
			        && GetAnalyticCode == ((AnalyticInfoFromRestIdentifier)other).GetAnalyticCode;

		/// <summary>
		/// Only AnalyticLink goes out, as LINK next to ID = GET_ANALIT_INFO. Date, Account and both
		/// codes stay out of the dictionary.
		/// </summary>
		public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
		{
			var dict = new ObjectAttributeDictionary {{"ID", "GET_ANALIT_INFO"}, {"LINK", AnalyticLink}};
			return dict;
		}
	}
}
