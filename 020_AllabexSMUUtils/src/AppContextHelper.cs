/*
 * Finds the data source for a complex id in the current application context and reports failure
 * through a boolean result and an error message instead of throwing. The main data source is
 * checked first. Otherwise exactly one matching alternative source must exist. GetSmevDataSource
 * applies this to complex 50.
 */
using System.Linq;


using Allabex.Core;
using Allabex.Core.Data;

namespace Allabex.SMU.Utils
{
    public static class AppContextHelper
    {
        public const int SMEV_COMPLEX_ID = 50;

        public static bool GetSmevDataSource(out DataSource smevDataSource, out string error)
        {
            return GetComplexDataSource(SMEV_COMPLEX_ID, "СМЭВ", out smevDataSource, out error);
        }

        private static bool GetComplexDataSource(int complexId, string complexName, out DataSource dataSource, out string error)
        {
            dataSource = null;
            error = null;

            // A matching main source wins outright, so alternatives are not checked for duplicates
            // in that case.
            if (Allabex.Core.ApplicationContext.Current.MainDataSource.ComplexId == complexId)
            {
                dataSource = Allabex.Core.ApplicationContext.Current.MainDataSource;
                return true;
            }

            var alternativeComplex = Allabex.Core.ApplicationContext.Current.AlternativeDataSources
                .Where(source => source.ComplexId == complexId)
                .ToList();

            if (alternativeComplex.Count == 0)
            {
                error = "Комплекс " + complexName + " не найден.";
                return false;
            }

            // Ambiguity is treated as failure rather than picking the first match, and dataSource
            // stays null.
            if (alternativeComplex.Count > 1)
            {
                error = "Найдено несколько комплексов " + complexName + ".";
                return false;
            }

            dataSource = alternativeComplex[0];

            return true;
        }


    }
}
