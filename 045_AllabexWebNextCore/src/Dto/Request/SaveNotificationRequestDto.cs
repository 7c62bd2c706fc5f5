using System.Collections.Generic;
using Allabex.WebNext.Core.Models.Login;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// The notifications shown at sign-in, as the control panel saves them.
    /// </summary>
    public class SaveNotificationRequestDto
    {
        public List<LoginNotification> data { get; set; }
    }
}
