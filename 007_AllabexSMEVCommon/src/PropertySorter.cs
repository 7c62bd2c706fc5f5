using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;

namespace Allabex.SMEV.Common
{
    /// <summary>
    /// Сортировка свойств в дизайнере (атрибут PropertyOrder).
    /// </summary>
    public class PropertySorter : ExpandableObjectConverter
    {
        #region Overrides of ExpandableObjectConverter

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Returns the properties ordered by PropertyOrder; a property without the attribute counts
        /// as order 0, so it sorts among the order-0 properties by name.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            //получим описатели всех свойств
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, attributes);

            //здесь будем хранить пары: имя_свойства - значение атрибута Order
            //для последующей сортировки этих пар по значению атрибута
            ArrayList orderedProperties = new ArrayList();

            //просматриваем все свойства
            foreach (PropertyDescriptor pd in pdc)
            {
                //получаем атрибут порядка свойства
                Attribute attribute = pd.Attributes[typeof(PropertyOrderAttribute)];

                if (attribute != null)
                {
                    //добавляем в коллекцию orderedProperties пару: имя_свойства - значение атрибута Order
                    PropertyOrderAttribute poa = (PropertyOrderAttribute)attribute;
                    // Only the name and order are kept, because PropertyDescriptorCollection.Sort
                    // takes the wanted order as an array of names.
                    orderedProperties.Add(new PropertyOrderPair(pd.Name, poa.Order));
                }
                else
                {
                    //добавляем в коллекцию orderedProperties пару: имя_свойства - значение атрибута Order=0
                    orderedProperties.Add(new PropertyOrderPair(pd.Name, 0));
                }
            }

            //сортируем свойства
            orderedProperties.Sort();

            //создаем список, содержащий имена свойств в нужном порядке
            ArrayList propertyNames = new ArrayList();
            foreach (PropertyOrderPair pair in orderedProperties)
            {
                propertyNames.Add(pair.Name);
            }

            // Sort puts the listed names first in the given order, and every name in pdc is
            // listed, so the result follows the pair order exactly.
            return pdc.Sort((string[])propertyNames.ToArray(typeof(string)));
        }

        #endregion
    }

    /// <summary>
    /// Класс атрибута. Указывает порядковый номер свойства.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        #region Public = Order =

        public int Order
        {
            get;
        }

        #endregion

        public PropertyOrderAttribute(int order)
        {
            Order = order;
        }
    }

    /// <summary>
    /// Вспомогательный класс. Хранит имя свойства и порядковый номер.
    /// </summary>
    public class PropertyOrderPair : IComparable
    {
        #region Public = Name =

        public string Name
        {
            get;
        }

        #endregion

        #region Public = Order =

        public int Order
        {
            get;
        }

        #endregion

        public PropertyOrderPair(string name, int order)
        {
            Order = order;
            Name = name;
        }

        /// <summary>
        /// Orders by Order ascending and breaks ties by ordinal name comparison, so equal orders
        /// give a stable, culture-independent result; for example (1,"B") comes before (2,"A") and
        /// after (1,"A").
        /// </summary>
        public int CompareTo(object obj)
        {
            // Throws if obj is not a PropertyOrderPair; only pairs are ever put in the list being
            // sorted.
            PropertyOrderPair pair = (PropertyOrderPair)obj;

            if (pair.Order == Order)
            {
                return String.CompareOrdinal(Name, pair.Name);
            }

            if (pair.Order > Order)
            {
                return -1;
            }

            return 1;
        }
    }
}
