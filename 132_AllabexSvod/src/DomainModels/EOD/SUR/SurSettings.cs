using System.Collections.Generic;
using System.Data;
using Allabex.Core.Data;
using Allabex.Svod.DomainModels.Abstract;

namespace Allabex.Svod.DomainModels.EOD.SUR
{
    /// <summary>
    /// The templates of the answers sent to the interagency exchange; each holds the placeholders
    /// [INSERT_MESSAGE_ID] and [INSERT_CONTENT]. They are kept as options of the data source.
    /// </summary>
    public class SurSettings
    {
        /// <summary>Option of the template of the answer to the customs (VED information) request.</summary>
        public const string STEP1_ANSWER_TEMPLATE = "SUR_STEP1_ANSWER_TEMPLATE";

        /// <summary>Option of the template of the answers of the RPN decisions (preliminary decision, sanitary control).</summary>
        public const string STEP2_TEMPLATE = "SUR_STEP2_TEMPLATE";

        /// <summary>Option of the template of the answer to the customs (fact information) request.</summary>
        public const string STEP3_ANSWER_TEMPLATE = "SUR_STEP3_ANSWER_TEMPLATE";

        public string Step1AnswerTemplate { get; set; }

        public string Step2Template { get; set; }

        public string Step3AnswerTemplate { get; set; }

        /// <summary>Reads the templates from the options of <paramref name="dataSource"/> (an unset option: an empty template).</summary>
        public void Initialize(DataSource dataSource)
        {
            var values = LoadDataModel2.GetCalculatedOptionsValues(null, new List<string> { STEP1_ANSWER_TEMPLATE, STEP2_TEMPLATE, STEP3_ANSWER_TEMPLATE },
                new LoadDataContext2(dataSource, false));
            Step1AnswerTemplate = Get(values, STEP1_ANSWER_TEMPLATE);
            Step2Template = Get(values, STEP2_TEMPLATE);
            Step3AnswerTemplate = Get(values, STEP3_ANSWER_TEMPLATE);
        }

        private static string Get(DataTable values, string code)
        {
            foreach (DataRow row in values.Rows)
            {
                if (string.Equals(row["CODE"].ToString(), code) && !(row["VALUE"] is System.DBNull))
                    return row["VALUE"].ToString();
            }
            return string.Empty;
        }
    }
}
