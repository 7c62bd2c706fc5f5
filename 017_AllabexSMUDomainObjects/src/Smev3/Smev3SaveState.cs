/*
 * A serializable record of a new state for message Link, with optional message and note text. The
 * two shorter constructors chain into the four-argument one and pass null for what they leave out.
 */
using System;

namespace Allabex.SMU.DomainObjects.Smev3
{
    /// <summary> Состояние сообщения СМЭВ 3 с сообщением и примечанием </summary>
    [Serializable]
    public class Smev3SaveState
    {
        /// <summary>
        /// For example, new Smev3SaveState(5, state) leaves both Message and Note null.
        /// </summary>
        public Smev3SaveState(int link, Smev3State state) : this(link, state, null, null)
        {
        }

        public Smev3SaveState(int link, Smev3State state, string message) : this(link, state, message, null)
        {
        }

        public Smev3SaveState(int link, Smev3State state, string message, string note)
        {
            Link = link;
            State = state;
            Message = message;
            Note = note;
        }

        public int Link { get; set; }

        public Smev3State State { get; set; }

        public string Message { get; set; }

        public string Note { get; set; }
    }
}
