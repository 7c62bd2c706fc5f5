using System;

namespace Allabex.SMU.DomainObjects.Smev3
{
    /// <summary> Сохраняемое вложение сообщения СМЭВ 3 (Link - сообщение, к которому оно относится) </summary>
    [Serializable]
    public class Smev3SaveAttachment
    {
        public int Link { get; set; }

        public Guid Uuid { get; set; }

        public string FileName { get; set; }

        public byte[] FileData { get; set; }
    }
}
