namespace Allabex.WebNext.TaskScheduler.Dto.Requests
{
    /// <summary>
    /// Login and password the user signs in to the task scheduler service with; kept in the session.
    /// </summary>
    public class AuthenticateRequestDto
    {
        public string Login { get; set; }

        public string Password { get; set; }
    }
}
