using Allabex.Core.Identifiers;
using System;
using System.Collections.Generic;

namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers.News
{
    /// <summary>
    /// Идентификатор выгрузки новостей
    /// </summary>
    [Serializable]
    public class NewsIdentifier : OutcomeIdentifier2
    {
        /// <summary>Ссылка на пользователя(получатель)</summary>
        public int UserLink { get; set; }
        /// <summary>Тип окна десктопного\мобильного</summary>
        public byte ClientType { get; set; }
        /// <summary>
        /// Проверять на операративные
        /// Login Не выводить операративные при логине (true), false - Выводим даже операративные
        /// </summary>
        public bool CheckOperative { get; set; }
        /// <summary>
        /// Проверять на то, что новость такая есть
        /// </summary>
        public bool CheckNewsExists { get; set; }

        /// <summary> 1 - по заголовку, 2 - по содержанию, 3 - по умолчанию(заголовок + содержание) </summary>
        public int Mode { get; set; }

        /// <summary>
        /// Mode defaults to 3, search by both title and body, unless set otherwise.
        /// </summary>
        public NewsIdentifier()
        {
            Mode = 3;
        }
        /// <summary>
        /// Only UserLink and Mode are passed as attributes; ClientType, CheckOperative and
        /// CheckNewsExists are not sent here.
        /// </summary>
        public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
        {
            var dictionary = new ObjectAttributeDictionary();
            dictionary.Add("USER_LINK", UserLink);
            dictionary.Add("TMODE", Mode);
            return dictionary;
        }

        /// <summary>
        /// Key is (UserLink, Mode), matching the attributes above, so requests differing in the
        /// other flags share a key.
        /// </summary>
        public override List<object> GetKeyComponents()
        {
            return new List<object>
            {
                UserLink,
                Mode
            };
        }
    }
}
