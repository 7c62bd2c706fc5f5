using System;

#pragma warning disable CS8618

namespace Allabex.IDM.Configuration
{
    /// <summary>
    /// Конфигурация для генератора паролей
    /// </summary>
    [Serializable]
    public class PasswordGeneratorSettings
    {
        /// <summary>
        /// включать в генератор строчные буквы
        /// </summary>
        public bool IncludeLowercase { get; set; } = true;

        /// <summary>
        /// включать в генератор прописные буквы
        /// </summary>
        public bool IncludeUppercase { get; set; } = true;

        /// <summary>
        /// включать в генератор цифры
        /// </summary>
        public bool IncludeNumeric { get; set; } = true;

        /// <summary>
        /// включать в генератор спец-символы
        /// </summary>
        public bool IncludeSpecial { get; set; }

        /// <summary>
        /// включать в генератор пробел
        /// </summary>
        public bool IncludeSpaces { get; set; }


        /// <summary>
        /// длина генерируемого пароля
        /// </summary>
        public int LengthOfPassword { get; set; } = 10;

        /// <summary>
        /// список доступных спец-символов для пароля
        /// </summary>
        public string SpecialCharacters { get; set; }
    }
}
