/*
 * Pairs business period dates with a list of period variants, each pairing a name with a
 * SelectListPeriod value.
 */
using System.Collections.Generic;
using Allabex.Core.DomainObjects;

namespace Allabex.WebNext.Core
{
    public class UserSettingsPeriodDataDto
    {
        public BuisnessPeriodDataDto dates;
        public List<UserDatePeriodVariantDto> periodVariants;
    }

    public class UserDatePeriodVariantDto
    {
        public string name;
        public SelectListPeriod value;
    }
}
