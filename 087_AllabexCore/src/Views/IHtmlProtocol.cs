using System;

namespace Allabex.Core.Views
{
    /// <summary>
    /// A protocol (an HTML report of a check) shown to the user: whether the user may ignore it
    /// and go on, and when it is closed.
    /// </summary>
    public interface IHtmlProtocol
    {
        bool AllowIgnoring { get; set; }

        event EventHandler<HtmlProtocolEventArgs> ProtocolClosed;
    }
}
