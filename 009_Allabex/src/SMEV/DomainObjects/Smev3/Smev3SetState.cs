namespace Allabex.SMEV.DomainObjects.Smev3
{
    /// <summary>
    /// A new state of a stored message, with an optional message and note for the state history.
    /// </summary>
    [Serializable]
    public class Smev3SetState
    {
        public Smev3SetState(int link, Smev3State state) : this(link, state, null, null)
        {
        }

        public Smev3SetState(int link, Smev3State state, string message) : this(link, state, message, null)
        {
        }

        public Smev3SetState(int link, Smev3State state, string message, string note)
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
