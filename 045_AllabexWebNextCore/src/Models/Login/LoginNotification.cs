/*
 * Holds one login notification with a validity window, a type and HTML that is filtered by the
 * setter before storage.
 */
using System;
using System.Text.RegularExpressions;

namespace Allabex.WebNext.Core.Models.Login
{
    public class LoginNotification
    {
        public DateTime dateBegin { get; set; }
        public DateTime dateEnd { get; set; }
        private string _html { get; set; }
        public string html
        {
            get
            {
                return _html;
            }
            set
            {
                if (value != null)
                {
                    // Three passes in order: whole script and style elements are deleted, quoted
                    // javascript: values become "", then on-prefixed attributes with their values
                    // become one space, so <img src=a onerror="x"> becomes <img src=a >. Null is
                    // stored unchanged.
                    var regex = new Regex(@"(\<script(.+?)\</script\>)|(\<style(.+?)\</style\>)", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                    _html = regex.Replace(value, "");
                    var regex2 = new Regex(@"(""|')javascript:(.+?)(""|')", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                    _html = regex2.Replace(_html, "\"\"");
                    _html = Regex.Replace(_html, @"[\s/]+on\w+\s*=\s*(""[^""]*""|'[^']*'|[^\s>]+)", " ", RegexOptions.IgnoreCase);
                }
                else
                {
                    _html = value;
                }
            }
        }

        public string type { get; set; }
    }
}
