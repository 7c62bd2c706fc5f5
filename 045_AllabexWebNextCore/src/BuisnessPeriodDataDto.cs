/*
 * Holds a period's begin, end and current dates plus the selected period, with a ToString that
 * prints all four.
 */
using System;
using Allabex.Core.DomainObjects;

namespace Allabex.WebNext.Core
{
	public class BuisnessPeriodDataDto
	{
		public DateTime Begin;
		public DateTime End;
		public DateTime Current;
		public SelectListPeriod SelectedPeriod;

		public override string ToString()
		{
			return $"Current: {Current}, Begin: {Begin}, End: {End}, Period: {SelectedPeriod.ToString()}";
		}
	}
}
