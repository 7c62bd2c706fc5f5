using System.Collections.Generic;
using System.Xml.Serialization;
using Allabex.DWH2.Dynamic.Core.Evaluation;

namespace Allabex.DWH2.Evaluation
{
    /// <summary>
    /// Сборка данных в отдельный класс, что бы была возможность его десерилизовать. Хранит в себе коллекцию описаний функций
    /// </summary>
    [XmlRoot("GeneralDictionary")]
    public class GeneralFunctionDictionary
    {
        /// <summary>
        /// Коллекция функций 
        /// </summary>
        [XmlArray]
        [XmlArrayItem("func")]
        public List<FunctionDescriptionHelper> Functions;
    }

    /// <summary>
    /// Класс описывает одну функцию. Расширяет базовый класс FunctionDescription описывая особые методы поведения так же хранит класс с параметрами шаблона.
    /// </summary>
    public class FunctionDescriptionHelper : FunctionDescription
    {
        [XmlIgnore]
        private ParameterDescriptionHelper[] _params;

        /// <summary>
        /// Набор возможных параметров для функции.
        /// </summary>
        [XmlElement("params")]
        public ParameterDescriptionHelper[] Params
        {
            get { return _params; }
            set
            {
                _params = value;
                // Parameters is rebuilt on every assignment; with no params element it holds one
                // empty set, meaning a call with no arguments.
                Parameters = new List<List<string>>();
                if (_params == null)
                {
                    Parameters.Add(new List<string>());
                    return;
                }
                foreach (var prM in _params)
                {
                    Parameters.Add(prM.Parameters);
                }
            }
        }

        /// <summary>
        /// Получает или задаёт категорию функции строковое представление в зависимости от типа(функция \ оператор)
        /// </summary>
        [XmlAttribute]
        public new string Category
        {
            get
            {
                // IsOperator must already be set before Category is assigned, since the getter and
                // setter both read it.
                if (IsOperator)
                    return ((OperatorCategory) base.Category).ToString();
                return ((FunctionCategory) base.Category).ToString();
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    // An empty value falls back to the Unknown or NotCategorized category.
                    base.Category = IsOperator ? (byte) OperatorCategory.Unknown : (byte) FunctionCategory.NotCategorized;
                    return;
                }
                if (IsOperator)
                {
                    OperatorCategory opCategory;
                    // Names are parsed ignoring case; numeric strings also parse, even if they are
                    // not defined in the enum.
                    if (System.Enum.TryParse(value, true, out opCategory))
                    {
                        base.Category = (byte) opCategory;
                        return;
                    }
                    throw new System.Exception("Не определённая категория оператора");
                }
                FunctionCategory funcCategory;
                if (System.Enum.TryParse(value, true, out funcCategory))
                {
                    base.Category = (byte) funcCategory;
                    return;
                }
                throw new System.Exception("Не определённая категория функции");
            }
        }
    }

    /// <summary>
    /// Класс описывает один набор параметров(для одной функции может использоваться несколько таких наборов)
    /// </summary>
    public class ParameterDescriptionHelper
    {
        /// <summary>
        /// Хранит типы параметров разделённых запятой
        /// </summary>
        [XmlArrayItem("Name")]
        [XmlArray("Parameters")]
        public List<string> Parameters;
    }
}
