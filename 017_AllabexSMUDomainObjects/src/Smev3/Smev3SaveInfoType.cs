/*
 * A serializable pair of a message Link and its Smev3InfoType. The constructor fills both, and the
 * public setters still allow either to change later.
 */
using System;

namespace Allabex.SMU.DomainObjects.Smev3
{
    /// <summary> Тип содержимого (формат) сообщения СМЭВ 3 </summary>
    [Serializable]
    public class Smev3SaveInfoType
    {
        public Smev3SaveInfoType(int link, Smev3InfoType infoType)
        {
            Link = link;
            InfoType = infoType;
        }

        public int Link { get; set; }

        public Smev3InfoType InfoType { get; set; }
    }
}
