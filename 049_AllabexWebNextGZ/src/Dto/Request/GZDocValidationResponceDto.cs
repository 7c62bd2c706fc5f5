/*
 * Per-file validation response: the controller fills success, error and reset on early failures,
 * status is stored against the file's link, and data holds per-rule results with a rule type key
 * and name.
 */
using System.Collections.Generic;

namespace Allabex.WebNext.GZ.Dto.Request
{
    public class GZDocValidationResponceDto
    {
        public bool success { get; set; }
        public bool reset { get; set; } = false;
        public string? error { get; set; } = null;
        public RuleValidationStatus status { get; set; }
        public List<RuleValidationResult>? data { get; set; }
    }

    public class RuleValidationResult
    {
        public string description { get; set; } = string.Empty;
        public string ruleValue { get; set; } = null!;
        public RuleType ruleType { get; set; } = null!;
        public RuleValidationStatus status { get; set; }
    }

    public class RuleType
    {
        public int key { get; set; }
        public string name { get; set; } = null!;
    }
}
