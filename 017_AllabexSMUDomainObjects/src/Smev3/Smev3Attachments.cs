using System;
using System.Collections.Generic;

namespace Allabex.SMU.DomainObjects.Smev3
{
    /// <summary> Вложения сообщения СМЭВ 3 </summary>
    [Serializable]
    public class Smev3Attachments : List<Smev3Attachment>
    {
    }
}
