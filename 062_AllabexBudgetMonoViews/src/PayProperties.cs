namespace Allabex.Budget.MonoViews
{
    /// <summary>
    /// Payment details checks.
    /// </summary>
    public static class PayProperties
    {
        private static readonly int[] s_weights = { 7, 1, 3 };

        /// <summary>
        /// Whether the 20-digit account matches the 9-digit BIC by the account's control key: the
        /// BIC's last three digits (for a cash settlement centre, BIC ending in 000-002: "0" and its
        /// 5th-6th digits) followed by the account, each digit times 7, 1, 3, 7, 1, 3, ..., add up
        /// to a multiple of 10.
        /// </summary>
        public static bool CheckAccount(string account, string bic)
        {
            account = (account ?? string.Empty).Trim();
            bic = (bic ?? string.Empty).Trim();
            if (account.Length != 20 || bic.Length != 9)
                return false;
            string prefix = string.CompareOrdinal(bic.Substring(6), "003") < 0 ? "0" + bic.Substring(4, 2) : bic.Substring(6);
            string digits = prefix + account;
            int sum = 0;
            for (int i = 0; i < digits.Length; i++)
            {
                if (!char.IsDigit(digits[i]))
                    return false;
                sum += (digits[i] - '0') * s_weights[i % 3];
            }
            return sum % 10 == 0;
        }
    }
}
