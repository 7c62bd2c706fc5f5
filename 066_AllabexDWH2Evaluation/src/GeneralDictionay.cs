using System.Collections.Generic;
using System.Xml.Serialization;
using Allabex.DWH2.Dynamic.Core.Evaluation;

namespace Allabex.DWH2.Evaluation
{
    /// <summary>
    /// Сборка данных в отдельный класс, что бы была возможность его десерилизовать. Хранит в себе коллекцию описаний констант
    /// </summary>
    [XmlRoot("GeneralDictionary")]
    public class GeneralConstantsDictionary
    {
        /// <summary>
        /// Коллекция констант 
        /// </summary>
        [XmlArrayItem("const")]
        [XmlArray]
        public List<ConstantDescriptionHelper> Constants;
    }

    /// <summary>
    /// Класс описывает одну константу. Расширяет базовый класс ConstantDescription описывая особые методы поведения
    /// </summary>
    public class ConstantDescriptionHelper : ConstantDescription
    {
        /// <summary>
        /// Получает или задаёт наименование константы. Добавляет префикс перед её хранением.
        /// </summary>
        [XmlAttribute]
        public new string Name
        {
            get { return base.Name; }
            // The "#" prefix is added on every assignment, so assigning a value read back from the
            // getter doubles it.
            set { base.Name = "#" + value; }
        }
    }
}
