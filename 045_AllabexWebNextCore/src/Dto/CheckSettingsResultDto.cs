using Allabex.Core.Data;

namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// Result of the check of a value of a setting: whether it is valid, with the check's outcome.
    /// </summary>
    public class CheckSettingsResultDto
    {
        public bool isValid { get; set; }

        public QueryResult result { get; set; }
    }
}
