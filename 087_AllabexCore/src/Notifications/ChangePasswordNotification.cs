namespace Allabex.Core.Notifications
{
    /// <summary>
    /// Tells the user that the password has to be changed in the identity service soon; shown
    /// when the service reported how many days the password has left.
    /// </summary>
    public class ChangePasswordNotification : IStartupNotification
    {
        public ChangePasswordNotification(string idmUri, int? pwdChangeDays)
        {
            IdmUri = idmUri;
            PwdChangeDays = pwdChangeDays;
        }

        /// <summary>
        /// Address of the identity service where the password is changed.
        /// </summary>
        public string IdmUri { get; }

        /// <summary>
        /// Days left before the password must be changed; zero or less means it has expired.
        /// </summary>
        public int? PwdChangeDays { get; }

        public string Type => "ChangePassword";

        public string Message => PwdChangeDays <= 0
            ? $"Срок действия пароля истёк. Смените пароль: {IdmUri}"
            : $"Срок действия пароля истекает через {PwdChangeDays} дн. Смените пароль: {IdmUri}";

        public bool IsActive => PwdChangeDays.HasValue;
    }
}
