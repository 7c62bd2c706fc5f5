namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// A connection profile the user may sign in to, by its name (the sign-in's profile).
    /// </summary>
    public class ConnectionProfileDto
    {
        public ConnectionProfileDto(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
