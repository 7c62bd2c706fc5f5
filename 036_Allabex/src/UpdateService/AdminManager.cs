/*
 * Gates administrator access: the admin switch, attempt limit and lock period come from the
 * service settings, wrong passwords are counted in an instance field, and reaching the limit
 * creates admin.lock under App_Data, whose creation time starts the lockout. IsAdminLocked clears
 * an expired lock file and resets the counter, while TryAdminLogin only checks credentials and
 * never reads the lock, so the lockout holds only where IsAdminLocked is checked first.
 */
using System;
using System.IO;
using Allabex.UpdateService.Configuration;

namespace Allabex.UpdateService
{
    /// <summary>
    /// Класс, скрывающий реализацию методов текущего сервиса.
    /// </summary>
    public class AdminManager : IAdminManager
    {
        private IUpdateService _service;
        private IConfigFileSettings _settings;
        /// <summary>
        /// The file on disk, not the counter, is what keeps a lockout across instances and
        /// restarts.
        /// </summary>
        private FileInfo _lockFile;

        /// <summary>
        /// In-memory count of wrong passwords for the configured user name.
        /// </summary>
        private int _loginAttempts;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="AdminManager"/>.
        /// </summary>
        /// <param name="service">Сервис обновлений.</param>
        public AdminManager(IUpdateService service)
        {
            _service = service ?? throw new ArgumentNullException(nameof(service));
            _settings = service.Settings;

            string lockFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "admin.lock");
            _lockFile = new FileInfo(lockFilePath);
        }

        /// <summary>
        /// Определяет, включено ли администрирование.
        /// </summary>
        /// <param name="error">Сообщение об ошибке.</param>
        /// <returns>Истина, если включено. В противном случае - ложь.</returns>
        public bool IsAdminEnabled(out string error)
        {
            if (!_settings.AdminEnabled)
            {
                error = "Администрирование отключено.";
                return false;
            }

            error = null;
            return true;
        }

        /// <summary>
        /// Определяет, заблокировано ли администрирование.
        /// </summary>
        /// <param name="error">Сообщение об ошибке.</param>
        /// <returns>Истина, если заблокировано. В противном случае - ложь.</returns>
        public bool IsAdminLocked(out string error)
        {
            // FileInfo caches Exists and CreationTime, so it must be refreshed before each check.
            _lockFile.Refresh();

            if (_lockFile.Exists)
            {
                // Example: a file created at 12:00:00 with a period of 600 seconds unlocks at
                // 12:10:00, and at 12:02:30 the message shows 00:07:30.
                DateTime unlockTime = _lockFile.CreationTime + TimeSpan.FromSeconds(_settings.AdminLockPeriod);
                if (unlockTime <= DateTime.Now)
                {
                    try
                    {
                        // A failed delete is only logged; the lock still counts as lifted, and the
                        // next call finds the expired file again.
                        _lockFile.Delete();
                    }
                    catch (Exception ex)
                    {
                        _service.LogError("Ошибка удаления файла блокировки: " + _lockFile.FullName, ex);
                    }

                    _loginAttempts = 0;
                    error = null;
                    return false;
                }
                else
                {
                    TimeSpan timeToUnlock = unlockTime - DateTime.Now;
                    error = $@"Вход администратора заблокирован. Превышено кол-во попыток входа. До разблокировки осталось: {timeToUnlock:hh\:mm\:ss}";
                    return true;
                }
            }
            else
            {
                error = null;
                return false;
            }
        }

        /// <summary>
        /// Попытка входа администратора.
        /// </summary>
        /// <param name="userName">Имя пользователя.</param>
        /// <param name="password">Пароль.</param>
        /// <param name="error">Сообщение об ошибке.</param>
        /// <returns>Истина, если вход выполнен. В противном случае - ложь.</returns>
        public bool TryAdminLogin(string userName, string password, out string error)
        {
            // The user name matches case-insensitively and the password only exactly; a null
            // userName throws here.
            if (userName.Equals(_settings.AdminCredentials.UserName, StringComparison.InvariantCultureIgnoreCase) &&
                password == _settings.AdminCredentials.Password)
            {
                _loginAttempts = 0;
                error = null;
                return true;
            }
            else
            {
                error = @"Неверное имя пользователя или пароль.";

                // Only a known user name with a wrong password is counted, so unknown names never
                // cause a lockout.
                if (userName.Equals(_settings.AdminCredentials.UserName, StringComparison.InvariantCultureIgnoreCase) &&
                    password != _settings.AdminCredentials.Password)
                {
                    _loginAttempts++;

                    // With a limit of 3, the first two failures report 2 and then 1 attempt left,
                    // and the third creates the lock file.
                    if (_loginAttempts < _settings.AdminLoginAttempts)
                    {
                        error += $@" Осталось попыток: {_settings.AdminLoginAttempts - _loginAttempts}";
                    }
                    else
                    {
                        _lockFile.Refresh();
                        // An existing file is left untouched, so further failures do not move the
                        // start of the lockout.
                        if (!_lockFile.Exists)
                        {
                            try
                            {
                                _lockFile.Create().Close();
                            }
                            catch (Exception ex)
                            {
                                _service.LogError("Ошибка создания файла блокировки: " + _lockFile.FullName, ex);
                            }
                        }
                    }
                }

                return false;
            }
        }
    }
}
