using System.Collections.Generic;

namespace Allabex.WebNext.Core.Models.Mail;

/// <summary>
/// Data a letter carries in its hidden fields for display (an icon, the actions of its buttons), by
/// the source the fields name; <see cref="MailDisplayInfoHandler"/> picks the kind by that source.
/// </summary>
public interface IMailDisplayInfo
{
    /// <summary>
    /// Makes the display data of one letter from its hidden fields (name to value).
    /// </summary>
    IMailDisplayInfo Create(Dictionary<string, string> dict);
}
