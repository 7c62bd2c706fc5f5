/*
 * Agreement answers a statement carries. Each answer is a nullable enum with its own Specified
 * flag, plus a telephone number for the quality-of-service answer.
 */
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Commons;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN
{
    public class EgrnStatementCommons
    {
        /// <summary>
        /// The three struct constraints let each answer be null when it was not given, rather than
        /// defaulting to its enum's zero value.
        /// </summary>
        public interface IBasicStatementAgreements<TDPersDataAgreements
            , TDActualDataAgreements
            , TDQualityOfServiceAgreements>
            where TDPersDataAgreements : struct
            where TDActualDataAgreements : struct
            where TDQualityOfServiceAgreements : struct
        {
            TDPersDataAgreements? PersDataProcessingAgreement { get; set; }
            bool PersDataProcessingAgreementSpecified { get; }
            TDActualDataAgreements? ActualDataAgreement { get; set; }
            bool ActualDataAgreementSpecified { get; }
            TDQualityOfServiceAgreements? QualityOfServiceAgreement { get; set; }
            bool QualityOfServiceAgreementSpecified { get; }
            string QualityOfServiceTelephoneNumber { get; set; }
            bool QualityOfServiceTelephoneNumberSpecified { get; }
        }
    }
}
