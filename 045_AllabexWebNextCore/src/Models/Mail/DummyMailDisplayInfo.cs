using System.Collections.Generic;

namespace Allabex.WebNext.Core.Models.Mail;

/// <summary>
/// Display data of a letter whose source has no display data of its own: the letter shows none.
/// </summary>
public class DummyMailDisplayInfo : IMailDisplayInfo
{
    public IMailDisplayInfo Create(Dictionary<string, string> dict)
    {
        return null;
    }
}
