/*
 * Settable data holder for one login news item with its id, date, body, mail state and theme.
 */
using Allabex.MailService.Common.Enums;
using System;

namespace Allabex.WebNext.Core.Models.Login
{
    public class LoginNews
    {
        public int id { get; set; }
        public DateTime date { get; set; }
        public string body { get; set; }
        public MailState state { get; set; }
        public string theme { get; set; }
    }
}
