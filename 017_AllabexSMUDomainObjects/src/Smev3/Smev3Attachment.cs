/*
 * A serializable record of one stored attachment: its keys, its name and its raw bytes.
 * Smev3Attachments holds several of them as a list.
 */
using System;

namespace Allabex.SMU.DomainObjects.Smev3
{
    /// <summary> Вложение сообщения СМЭВ 3, прочитанное из БД </summary>
    [Serializable]
    public class Smev3Attachment
    {
        public int Link { get; set; }

        public Guid RowGuid { get; set; }

        public int LinkUp { get; set; }

        public Guid Uuid { get; set; }

        public string Name { get; set; }

        public byte[] Data { get; set; }
    }
}
