/*
 * Pushes a fixed set of replacement texts for validator notification messages into a
 * MonoResourceCustomizer. ValidatorLocalizer sets its flag only after the customizer call
 * succeeds, so a failed attempt is logged and retried on the next Localize call, while later calls
 * after a success do nothing.
 */
namespace Allabex.Core.MonoViews.Localizers
{
    using System;
    using System.Collections.Generic;
    using Allabex.Core.MonoControls.Shared;
    using static Allabex.Core.Logging.Loggers;

    internal static class Localizer
    {
        /// <summary>
        /// Sets every key/value pair of resStrings on rc; an empty dictionary leaves rc unchanged.
        /// </summary>
        internal static void Localize(MonoResourceCustomizer rc, Dictionary<string, string> resStrings)
        {
            // Перебираем строки
            foreach (string key in resStrings.Keys)
            {
                rc.SetCustomizedString(key, resStrings[key]);
            }
        }
    }

    public static class ValidatorLocalizer
    {
        /// <summary>
        /// Keys name the customizer's resource entries; {0} and {1} are format slots filled in by
        /// the validator.
        /// </summary>
        private static readonly Dictionary<string, string> m_resourceStrings =
            new Dictionary<string, string>
                {
                    { "NotificationSettings_DefaultCaption", "Внимание" },
                    { "NotificationSettings_DefaultText", "Значение '{0}' является недопустимым." },
                    { "NotificationSettings_DefaultText_ConversionFailure", "Значение '{0}' не может быть преобразовано к типу '{1}'." },
                    { "NotificationSettings_DefaultText_RequiredValueMissing", "Значение не может быть пустым." }
                };

        /// <summary>
        /// Not synchronized, so calls from two threads at once can both run the customization.
        /// </summary>
        private static bool m_localized;

        public static void Localize()
        {
            if (m_localized)
            {
                return;
            }

            try
            {
                Localizer.Localize(new MonoResourceCustomizer(), m_resourceStrings);
                m_localized = true;
            }
            catch (Exception e)
            {
                Main.Error("Ошибка при локализации валидатора.", e);
            }
        }
    }
}
