/*
 * Builds a mail display descriptor from string key/value pairs, filling icon, task id and one
 * action only when their keys are present.
 */
using Allabex.Core.DomainObjects.MailManager;
using Allabex.WebNext.Core.Models.Mail;
using System;
using System.Collections.Generic;

namespace Allabex.WebNext.EOD.Models;

public class EodDisplayInfo : IMailDisplayInfo
{
    public Guid TaskId { get; set; }
    public string Icon { get; set; }
    public Dictionary<MailButtonType, string> Actions { get; set; } = new Dictionary<MailButtonType, string>();

    /// <summary>
    /// Ignores this instance's values and returns a new object.
    /// </summary>
    public IMailDisplayInfo Create(Dictionary<string, string> dict)
    {
        var result = new EodDisplayInfo();
        if (dict.TryGetValue("icon", out string icon)) result.Icon = icon;
        // new Guid throws FormatException on unparsable text.
        if (dict.TryGetValue("taskId", out string taskId)) result.TaskId = new Guid(taskId);
        // Macros text is stored under MailButtonType's default value.
        if (dict.TryGetValue("macros", out string onOk)) result.Actions.Add(default(MailButtonType), onOk);
        return result;
    }                
    
}
