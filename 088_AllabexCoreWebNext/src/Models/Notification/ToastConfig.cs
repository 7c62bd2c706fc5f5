namespace Allabex.Core.WebNext.Models.Notification;

/// <summary>
/// A pop-up message (toast) for the user's pages; names in lower case as the pages read them.
/// </summary>
public class ToastConfig
{
    public string title { get; set; }

    public string description { get; set; }

    public string icon { get; set; }
}
