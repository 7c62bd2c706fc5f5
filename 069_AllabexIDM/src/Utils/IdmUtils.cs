/*
 * Extension helpers for identity-management user and event models. They convert an IdmUser into
 * the SCIM UserDto, the identity-service User or the SCIM common User, and read a SCIM User from a
 * DataRow. They also generate passwords and hash links, and validate or update an EventInfo. The
 * converters only map fields, while the EventInfo helpers change the event in place: IsValid
 * writes an error status and message on failure, and SetSuccess marks success only when no status
 * was set.
 */
using Allabex.AuthenticationService.Common.Enums;
using Allabex.AuthenticationService.Common.Extensions;
using Allabex.AuthenticationService.Common.Models;
using Allabex.IDM.Configuration;
using Allabex.IDM.Models.Entities;
using Allabex.IDM.Models.Enums;
using Allabex.Scim.Common;
using Allabex.Scim.Common.Dto;
using Allabex.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using User = Allabex.AuthenticationService.Common.Models.User;

namespace Allabex.IDM.Utils
{
    public static class IdmUtils
    {
        public const string IDM_CONFIG_SECTION_NAME = "IdmService";

        /// <summary>
        /// Количество миллисекунд в минуте
        /// </summary>
        public const int MIL_SECOND_IN_MIN = 1000 * 60;

        /// <summary>
        /// Генерирование пароля в соответствии с настройками
        /// </summary>
        /// <param name="passwordGeneratorSettings"></param>
        /// <returns></returns>
        public static string GenerateRandomWord(this PasswordGeneratorSettings passwordGeneratorSettings)
        {
            // The first flag is fixed to true, whereas GenerateHashLink passes false. The
            // remaining flags, the length and the special characters come from the settings.
            return Models.Entities.PasswordGenerator.GenerateRandomWord(
                true, 
                passwordGeneratorSettings.IncludeSpecial, 
                passwordGeneratorSettings.IncludeSpaces, 
                passwordGeneratorSettings.LengthOfPassword, 
                passwordGeneratorSettings.SpecialCharacters);
        }

        /// <summary>
        /// Конвертация модель <see cref="IdmUser" /> в Scim объект для иделичного сервиса Ks
        /// </summary>
        public static UserDto ToDto(this IdmUser user, int? appId)
        {
            // Id keeps the current Login, while UserName takes LoginNew when it is non-empty, so a
            // rename sends the old id with the new name. Active is the negation of IsLocked and
            // stays null when IsLocked is null. Empty FIO, phone or email give null rather than an
            // empty object or array. Null Groups stays null.
            var dto = new UserDto
            {
                Id = user.Login,
                IdAccountName = user.IdAccountName,
                UserName = string.IsNullOrEmpty(user.LoginNew) ? user.Login : user.LoginNew,
                PasswordHash = user.PasswordHash,
                Name = string.IsNullOrEmpty(user.FIO) ? null : new NameDto() { Formatted = user.FIO },
                Active = user.IsLocked == null ? null : !user.IsLocked,
                Title = user.Post,
                PhoneNumbers = !string.IsNullOrEmpty(user.Phone) ? 
                new List<PhoneNumberDto> { new PhoneNumberDto { Value = user.Phone } }.ToArray() : null,
                Emails = !string.IsNullOrEmpty(user.Email) ? 
                new List<EmailDto> { new EmailDto { Value = user.Email, Primary = true } }.ToArray() : null,
                Groups = user.Groups?.Select(group => new UserGroupDto { Value = group.Code, Display = group.Name }).ToArray(),
                KsUserData = new KsUserDataDto
                {
                    Note = user.Note,
                    CertId = user.CertId,
                    CertIssuer = user.CertIssuer,
                },
                ApplicationId = appId,
                Avatar = user.Avatar
            };

            return dto;
        }

        /// <summary>
        /// Конвертация модель <see cref="IdmUser" /> в модель <see cref="User" /> Сервиса идентификации
        /// </summary>
        public static User ToKsIdUser(this IdmUser user)
        {
            // The name parts come from Name, Surname and Patronymic rather than FIO, and LoginNew
            // is not used here. State is Locked only when IsLocked is true; null or false gives
            // Normal.
            var ksidUser = new User(user.Login)
            {
                Password = user.Password,
                PasswordHash = user.PasswordHash,
                FirstName = user.Name,
                LastName = user.Surname,
                PatronymicName = user.Patronymic,
                Post = user.Post,
                PhoneNumber = user.Phone,
                Email = user.Email,
                State = user.IsLocked == null ? States.Normal : user.IsLocked.Value ? States.Locked : States.Normal, 
                CertIssuer = user.CertIssuer,
                CertSerial = user.CertId,
                Note = user.Note,
                TwoFactorEnabled = user.TwoFactorEnabled
                
            };

            // Extra properties are applied after construction, so the helper gets the fully mapped
            // user.
            ksidUser.SetUserProperties(user);

            return ksidUser;
        }


        /// <summary>
        /// Обработка доп. полей после конвертации в <see cref="User"/>
        /// </summary>
        private static void SetUserProperties(this User ksidUser, IdmUser idmUser)
        {
            if (idmUser == null)
            {
                return;
            }
            // UserProperties is attached only when MaskEntry is positive. A zero or negative value
            // leaves the user's properties untouched.
            if (idmUser.MaskEntry <= 0)
            {
                return;
            }

            var properties = new UserProperties();

            if (idmUser.MaskEntry > 0)
            {
                // The integer is cast straight to the enum, so IdmUser mask values must follow
                // UserMaskEntry's numbering.
                properties.UserMaskEntry = (Allabex.AuthenticationService.Common.Enums.UserMaskEntry)idmUser.MaskEntry;
            }

            // The argument is a UserProperties, so this binds to the User's own SetUserProperties
            // overload and not back to this IdmUser extension.
            ksidUser.SetUserProperties(properties);
        }

        /// <summary>
        /// Конвертация модель <see cref="IdmUser" /> в Scim объект для иделичного сервиса Ks
        /// </summary>
        public static Allabex.Scim.Common.User ToScim(this IdmUser user)
        {
            // Id and Login follow the same split as ToDto: Id is the current login and Login
            // prefers LoginNew. Unlike ToDto, Password is included and empty strings are kept as
            // they are.
            var scimUser = new Allabex.Scim.Common.User
            {
                Id = user.Login,
                Login = string.IsNullOrEmpty(user.LoginNew) ? user.Login : user.LoginNew,
                Password = user.Password,
                PasswordHash = user.PasswordHash,
                FIO = user.FIO,
                IsLocked = user.IsLocked,
                Post = user.Post,
                Phone = user.Phone,
                Email = user.Email,
                Groups = user.Groups,
                Note = user.Note,
                CertId = user.CertId,
                CertIssuer = user.CertIssuer,
                Avatar = user.Avatar
            };

            return scimUser;
        }

        /// <summary>
        /// Кастование DataRow объекта к классу <see cref="Allabex.Scim.Common.User"/>
        /// </summary>
        public static Allabex.Scim.Common.User ToDao(this DataRow row)
        {
            // Columns are read by name, so the row must contain every one listed.
            // DBNull.ToString() returns an empty string, so null cells become "" rather than null.
            // Id, Password and Avatar are left unset.
            var scimUser = new Allabex.Scim.Common.User();

            scimUser.Login = row["loginame"].ToString();
            scimUser.PasswordHash = row["pwd_hashbytes"].ToString();
            scimUser.FIO = row["fio"].ToString();
            // The locked cell is read as text and interpreted by StringHelper.IsTrueString.
            scimUser.IsLocked = StringHelper.IsTrueString(row["locked"].ToString());
            scimUser.Post = row["post"].ToString();
            scimUser.Phone = row["phone"].ToString();
            scimUser.Email = row["email"].ToString();
            // Each row yields exactly one group, identified only by the entity_code column.
            scimUser.Groups = new Scim.Common.Group[]
            {
                new Scim.Common.Group {Code = row["entity_code"].ToString() }
            };
            scimUser.Note = row["note"].ToString();
            scimUser.CertId = row["certsn"].ToString();
            scimUser.CertIssuer = row["certissuer"].ToString();

            return scimUser;
        }

        /// <summary>
        /// Копирование результата обработки события
        /// </summary>
        public static void CopyResult(this EventInfo ef, EventInfo copyFrom)
        {
            // Only password, hash, error message and status are copied. Both events must have a
            // non-null User.
            ef.User.Password = copyFrom.User.Password;
            ef.User.PasswordHash = copyFrom.User.PasswordHash;
            ef.ErrorMsg = copyFrom.ErrorMsg;
            ef.Status = copyFrom.Status;
        }

        public static string GenerateHashLink(string login)
        {
            using (SHA256 sha256Hash = SHA256.Create())
            {
                // A 50-character random word is combined with the lower-cased login as
                // "login#word", so two calls for the same login give different links. Here ToLower
                // uses the current culture.
                var randomWord = Allabex.IDM.Models.Entities.PasswordGenerator.GenerateRandomWord(
                    false,
                    true,
                    false,
                    50);

                // SHA-256 gives 32 bytes, which Base64-encode to a 44-character string ending in
                // "=".
                byte[] bytes = sha256Hash.ComputeHash(Encoding.UTF8.GetBytes($"{login.ToLower()}#{randomWord}"));

                return Convert.ToBase64String(bytes);
            }
        }

        /// <summary>
        /// Установка успешного статуса обработки.
        /// <para>Если статуса обработки ранее не был установлен в 
        /// <see cref="RequestStatus.error"/> или <see cref="RequestStatus.success"/></para>
        /// </summary>
        public static void SetSuccess(this EventInfo eventInfo)
        {
            // Only the none status changes, so an earlier error or success set during processing
            // is never overwritten.
            if (eventInfo.Status == RequestStatus.none)
            {
                eventInfo.Status = RequestStatus.success;
            }
        }

        /// <summary>
        /// Проверка Идм события
        /// </summary>
        public static bool IsValid(this EventInfo idmEvent)
        {
            // The checks run in order, address first and then login. The first failure sets the
            // error status and message and returns, so only one message is ever recorded.
            if (string.IsNullOrEmpty(idmEvent.ScimUrl))
            {
                idmEvent.Status = RequestStatus.error;
                idmEvent.ErrorMsg = LocalizableResources.IdmService_SetUserPwdHashIdmAccountAsync_Не_указан_адрес_сервиса;

                return false;
            }

            // The event's User must be non-null here.
            if (string.IsNullOrEmpty(idmEvent.User.Login))
            {
                idmEvent.Status = RequestStatus.error;
                idmEvent.ErrorMsg = LocalizableResources.IdmUtils_IsValid_Не_указано_имя_учетной_записи;

                return false;
            }

            return true;
        }

        /// <summary>
        /// Требуется ли отправлять ссылку на активацию учетной записи
        /// </summary>
        public static bool IsActivationRequired(this EventInfo idmEvent)
        {
            // Если аккаунт создан, то присутствуют данные для активации
            if (idmEvent.AccountCreated)
            {
                // For a created account, an explicit lock means no activation link. Unlocked or
                // unknown (null) means one is sent, and an account that was not created never gets
                // one.
                if (idmEvent.User.IsLocked.HasValue)
                {
                    return !idmEvent.User.IsLocked.Value;
                }

                return true;
            }

            return false;
        }
    }
}
