using System.Net;

namespace Allabex.SMEV.Utils.Web;

/// <summary>
/// HTTP status of a reply: its code and the reason phrase the server sent.
/// </summary>
[Serializable]
public class HttpStatus
{
    public HttpStatusCode Code { get; set; }

    public string Description { get; set; }

    /// <summary>
    /// The code as a number.
    /// </summary>
    public int CodeInt => (int)Code;

    /// <summary>
    /// True for the 2xx codes.
    /// </summary>
    public bool IsSuccessStatusCode => (int)Code >= 200 && (int)Code <= 299;

    public override string ToString() => $"{(int)Code} {Description}";
}
