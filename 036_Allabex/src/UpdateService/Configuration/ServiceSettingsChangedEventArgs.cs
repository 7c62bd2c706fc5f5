using System;

namespace Allabex.UpdateService.Configuration
{
    [Serializable]
    public class ServiceSettingsChangedEventArgs: EventArgs
    {
        /// <summary>
        /// Leaves Message null and ChangeType at its default; callers set both.
        /// </summary>
        public ServiceSettingsChangedEventArgs()
        { }

        /// <summary>
        /// Создает <see cref="ServiceSettingsChangedEventArgs"/> с указанным сообщением.
        /// </summary>
        /// <param name="message">Сообщение, описывающее событие.</param>
		public ServiceSettingsChangedEventArgs(string message) {
            // Null or empty messages are rejected here, though the Message setter accepts
            // anything.
            if (string.IsNullOrEmpty(message)) throw new ArgumentException(nameof(message));

            Message = message;
        }

        /// <summary>
        /// Получает тип произошедшего события.
        /// </summary>
        public ServiceSettingsChangeType ChangeType { get; set; }

        /// <summary>
        /// Получает сообщение, описывающее произошедшее событие.
        /// </summary>
        public string Message { get; set; }


        /// <summary>
        /// Возвращает сообщение, описывающее произошедшее событие.
        /// </summary>
        /// <returns>Сообщение события.</returns>
        public override string ToString() {
            // May return null when built with the parameterless constructor and Message is never
            // set.
            return Message;
        }
    }
}
