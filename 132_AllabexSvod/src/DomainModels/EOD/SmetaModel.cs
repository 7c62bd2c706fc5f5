using System;
using System.Data;

namespace Allabex.Svod.DomainModels.EOD
{
    /// <summary>
    /// The exchange of the reports with the estimates (Smeta) service.
    /// </summary>
    public static class SmetaModel
    {
        /// <summary>
        /// The settings of the call of the service for the report whose calculation is <paramref name="calculation"/>.
        /// Where the settings are kept (and how the calculation's data set carries them) is shown in no part, so this refuses.
        /// </summary>
        public static SmetaServiceSettings GetParameters(DataSet calculation)
        {
            throw new NotSupportedException("The settings of the exchange with the estimates (Smeta) service are shown in no part.");
        }
    }
}
