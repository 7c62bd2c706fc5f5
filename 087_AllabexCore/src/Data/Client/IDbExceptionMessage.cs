namespace Allabex.Core.Data.Client
{
    /// <summary>
    /// A database exception that can give the top message of the server's error (the text the user
    /// should see) instead of its full Message.
    /// </summary>
    public interface IDbExceptionMessage
    {
        string GetTopMessage();
    }
}
