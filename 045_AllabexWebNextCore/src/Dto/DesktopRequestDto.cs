using System.Collections.Generic;

namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// Request about desktops: a desktop's link, or several links, a name, an owner (a user's link), the users
    /// (their links, in links), whether only the existence of a desktop is asked, and how a desktop is opened.
    /// </summary>
    public class DesktopRequestDto
    {
        public string link { get; set; }

        public List<string> links { get; set; }

        public string name { get; set; }

        public string owner { get; set; }

        public bool chekExists { get; set; }

        public string mode { get; set; }
    }
}
