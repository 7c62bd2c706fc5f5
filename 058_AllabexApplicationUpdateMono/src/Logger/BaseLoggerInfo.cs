/*
 * Abstract description of a log journal that can be cloned and round-tripped through XML.
 * Subclasses write their own XML in Serialize, while the static Deserialize rebuilds an instance
 * by trying each known concrete type in turn.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Allabex.ApplicationUpdate.Mono.Logger
{
    /// <summary>
    /// Информация о журнале.
    /// </summary>
    [Serializable]
    public abstract class BaseLoggerInfo : ICloneable
    {
        #region construct/destruct

        /// <summary>
        /// Конструктор по умолчанию.
        /// </summary>
        protected BaseLoggerInfo()
        {
        }

        #endregion

        #region public functions

        /// <summary>
        /// Клонирование класса.
        /// </summary>
        /// <returns>Копия класса.</returns>
        public abstract object Clone();
        /// <summary>
        /// Сериализация класса.
        /// </summary>
        /// <returns>Строковое представление сериализованного класса.</returns>
        public abstract string Serialize();
        /// <summary>
        /// Десериализация класса.
        /// </summary>
        /// <param name="xml">Строковое представление сериализованного класса.</param>
        public static BaseLoggerInfo Deserialize(string xml)
        {
            // The first attempt reads the XML as UpdateLoggerInfo. Any failure, such as a root
            // element of a different type or a null string, is swallowed so that the next type can
            // be tried.
            try
            {
                var deserializer = new XmlSerializer(typeof(UpdateLoggerInfo));

                using (var strReader = new StringReader(xml))
                {
                    return (UpdateLoggerInfo)deserializer.Deserialize(strReader);
                }
            }
            catch
            { }

            // The second attempt reads NLogLoggerInfo. If this also fails, the result is null, not
            // an exception.
            try
            {
                var deserializer = new XmlSerializer(typeof(NLogLoggerInfo));

                using (var strReader = new StringReader(xml))
                {
                    return (NLogLoggerInfo)deserializer.Deserialize(strReader);
                }
            }
            catch
            {
                return null;
            }
        }

        #endregion
    }
}
