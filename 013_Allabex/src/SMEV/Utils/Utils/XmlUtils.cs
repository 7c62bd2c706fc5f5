/*
 * Helpers over two XML APIs. The LINQ to XML part reads an XML Schema and describes each decimal
 * restriction by column, table and digit limits. It also turns form markup into a dictionary of
 * FieldValue entries keyed by field name. The XmlDocument part edits DOM trees: it removes
 * elements by tag name, clears children, sets attributes, and creates elements that are appended
 * to a node or inserted after it, throwing first when the node has no OwnerDocument. Most tag-name
 * lookups return null unless exactly one element matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Allabex.Smev.Utils.Utils
{
    public static class XmlUtils
    {
        #region Получение информации о десиатичных числах

        /// <summary>
        /// Методы получения информации о десятичных числах схеме Xml-документа
        /// </summary>
        /// <param name="schemaXDocument">Документ схемы</param>
        /// <returns>Список описаний десятичных чисел</returns>
        public static List<DecimalDescription> GetDecimalDescriptions(this XDocument schemaXDocument)
        {
            List<DecimalDescription> listDecimals = new List<DecimalDescription>();
            // Only restriction elements in the XML Schema namespace are scanned, in document
            // order, and each match adds one description; a schema with none gives an empty list.
            XName restrictionName = XName.Get("restriction", "http://www.w3.org/2001/XMLSchema");
            // Restrictions whose base attribute names the XML Schema decimal type match, whatever
            // prefix the schema binds the XML Schema namespace to.
            IEnumerable<XElement> decimalTypes = from restrictionsEl in schemaXDocument.Descendants(restrictionName)
                                                 where IsXsdDecimalBase(restrictionsEl)
                                                 select restrictionsEl;
            foreach (XElement decimalRestriction in decimalTypes)
            {
                // The column name comes from the grandparent of the restriction and the table name
                // from its fifth ancestor. The digit limits come from the first totalDigits and
                // fractionDigits facets below it. A missing ancestor, attribute or facet leaves
                // that field as an empty string instead of failing.
                DecimalDescription decimalDescription = new DecimalDescription
                {
                    ColumnName = decimalRestriction.GetParentElementAttr("name", 2),
                    TableName = decimalRestriction.GetParentElementAttr("name", 5),
                    TotalDigits = decimalRestriction.GetChildElementAttr("totalDigits", "value"),
                    FractionDigits = decimalRestriction.GetChildElementAttr("fractionDigits", "value")
                };
                listDecimals.Add(decimalDescription);
            }
            return listDecimals;
        }

        /// <summary>
        /// Decides whether a restriction's base attribute names the XML Schema decimal type by
        /// resolving the prefix in the scope of the restriction element. For example,
        /// base="xsd:decimal" is accepted where xsd is bound to the XML Schema namespace, while
        /// "xsd:integer" or an undeclared prefix is not.
        /// </summary>
        private static bool IsXsdDecimalBase(XElement restrictionEl)
        {
            XAttribute baseAttr = restrictionEl.Attribute("base");
            if (baseAttr == null) return false;
            string value = baseAttr.Value.Trim();
            // The literal xs:decimal is accepted without checking what xs is bound to.
            if (value == "xs:decimal") return true;
            int colon = value.IndexOf(':');
            // A value without a colon has an empty prefix and is resolved against the default
            // namespace, so a plain "decimal" counts only where the XML Schema namespace is the
            // default.
            string prefix = colon >= 0 ? value.Substring(0, colon) : "";
            string localName = colon >= 0 ? value.Substring(colon + 1) : value;
            XNamespace ns = prefix.Length > 0 ? restrictionEl.GetNamespaceOfPrefix(prefix) : restrictionEl.GetDefaultNamespace();
            // GetNamespaceOfPrefix gives null for a prefix not declared in scope, and the null
            // check turns that into false.
            return localName == "decimal" && ns != null && ns.NamespaceName == "http://www.w3.org/2001/XMLSchema";
        }

        /// <summary>
        /// Возвращает артибут с именем 'attrName' у элемента 'element'
        /// </summary>
        /// <param name="element">Элемент</param>
        /// <param name="attrName">Имя атрибута</param>
        /// <returns>Строка значения атрибута или ""</returns>
        public static string GetAttr(this XElement element, string attrName)
        {
            // XName.Get with one argument builds a name in no namespace, so an attribute that
            // carries a namespace is not found and an empty string is returned.
            XAttribute attr = element.Attribute(XName.Get(attrName));
            return attr != null ? attr.Value : "";
        }

        /// <summary>
        /// Возвращает атрибут с именем имя 'attrName' первого дочернего элемента 'childElementTypeName'(xsd) у элемента 'element'
        /// </summary>
        /// <param name="element">Элемент</param>
        /// <param name="childElementTypeName">Имя дочернего элемента</param>
        /// <param name="attrName">Имя атрибута</param>
        /// <returns>Строка значения атрибута или ""</returns>
        public static string GetChildElementAttr(this XElement element, string childElementTypeName, string attrName)
        {
            // Descendants searches the whole subtree rather than only direct children, and it only
            // finds elements in the XML Schema namespace. The loop returns on the first match in
            // document order, so later facets of the same name are ignored.
            foreach (XElement el in element.Descendants(XName.Get(childElementTypeName, "http://www.w3.org/2001/XMLSchema")))
            {
                return el.GetAttr(attrName);
            }
            return "";
        }
        /// <summary>
        /// Возвращает атрибут с именем 'attrName' первого родительского элемента, заходя параметром encCount раз.
        /// </summary>
        /// <param name="element">Элемент</param>
        /// <param name="attrName">Имя родительского элемента</param>
        /// <param name="encCount">На каком уровне родительства находится атрибут.
        /// Где parent.Parent - это 2;
        /// parent - это 1;
        /// element - это 0
        /// </param>
        /// <returns>Строка значения атрибута или ""</returns>
        public static string GetParentElementAttr(this XElement element, string attrName, int? encCount)
        {
            // A null level means the immediate parent. If there is no parent, null also fails both
            // checks below and the method returns an empty string.
            if (encCount == null && element.Parent != null) return element.Parent.GetAttr(attrName);
            if (encCount == 0) return element.GetAttr(attrName);
            // Each recursive call moves one level up and lowers the count by one. So level 2 reads
            // the grandparent: 2 becomes the parent with 1, then its parent with 0, where the
            // attribute is read. Running out of parents before zero, or passing a negative count,
            // returns an empty string.
            if (encCount > 0)
            {
                encCount = encCount - 1;
                if (element.Parent != null) return element.Parent.GetParentElementAttr(attrName, encCount);
            }
            return "";
        }

        #endregion

        #region Работа с метаинформации DOCUMENT и DECLARATION для аргументов шлюза СМЭВ
        /// <summary>
        /// Получение Словаря Имен/Значений, по разметке формы полученной по GetFormRevision и/или PreFillDraft firebirdских полей
        /// </summary>
        /// <param name="document">Документ</param>
        /// <returns></returns>
        public static Dictionary<string, FieldValue> GetFields(this XDocument document)
        {
            // Fields are the field elements that are direct children of any form element, all in
            // no namespace; name and value are then looked up among each field's descendants.
            Dictionary<string, FieldValue> ret = new Dictionary<string, FieldValue>();
            foreach (XElement fieldElement in document.Descendants(XName.Get("form")).Elements(XName.Get("field")))
            {
                // First throws InvalidOperationException when a field has no name or no value
                // descendant, and that aborts the whole call.
                string name = fieldElement.Descendants(XName.Get("name")).First().Value;
                XElement valueElement = fieldElement.Descendants(XName.Get("value")).First();
                // Value holds the concatenated text content of the value element.
                string value = valueElement.Value;
                XAttribute typeAttr = valueElement.Attribute(XName.Get("type"));
                // A value element without a type attribute drops that field from the result
                // entirely.
                if (typeAttr == null) continue;
                string type = typeAttr.Value;
                FieldValue fieldValue = new FieldValue
                {
                    Type = type,
                    Value = value
                };
                // The match is case-insensitive and by substring, so types such as xs:decimal or
                // String qualify. For these types Definition collects every other attribute of the
                // value element; for example, length="10" becomes the entry length -> "10". For
                // other types Definition stays null.
                if (type.ToLower().Contains("string") || type.ToLower().Contains("decimal"))
                {
                    fieldValue.Definition = new Dictionary<string, object>();
                    foreach (XAttribute attr in valueElement.Attributes().Where(attr => attr.Name != "type"))
                    {
                        // XName.ToString puts the namespace in braces when there is one, so
                        // namespaced attributes get keys of the form {uri}local.
                        fieldValue.Definition.Add(attr.Name.ToString(), attr.Value);
                    }
                }
                // Dictionary.Add throws ArgumentException when two fields share a name.
                ret.Add(name, fieldValue);
            }
            return ret;
        }
        #endregion

        #region работа с XmlNode

        /// <summary>
        /// Удаляет все элементы с заданным тегом из документа
        /// </summary>
        public static void DeleteNodeByTagName(this XmlDocument document, string tagName)
        {
            // An empty document has nothing to remove.
            if (document.DocumentElement == null) return;
            // Matching is by qualified name, prefix included. The list is fetched again after each
            // removal, and the loop ends only when no match is left; removing an element also
            // removes any matches nested inside it.
            XmlNodeList nodesToRemove = document.GetElementsByTagName(tagName);
            while (nodesToRemove.Count > 0)
            {
                XmlNode node = nodesToRemove.Item(0);
                if (node != null)
                {
                    XmlNode parentNode = node.ParentNode;
                    if (parentNode != null)
                    {
                        parentNode.RemoveChild(node);
                    }
                }
                nodesToRemove = document.GetElementsByTagName(tagName);
            }
        }

        /// <summary>
        /// Удаляет все элементы с заданным тегом из документа
        /// </summary>
        public static void DeleteNodeByTagName(this XmlElement element, string tagName)
        {
            // Only descendants of the element are searched, so the element itself is not removed
            // even when its own name matches.
            XmlNodeList nodesToRemove = element.GetElementsByTagName(tagName);
            while (nodesToRemove.Count > 0)
            {
                XmlNode node = nodesToRemove.Item(0);
                if (node != null)
                {
                    XmlNode parentNode = node.ParentNode;
                    if (parentNode != null)
                    {
                        parentNode.RemoveChild(node);
                    }
                }
                nodesToRemove = element.GetElementsByTagName(tagName);
            }
        }

        /// <summary>
        /// Удаляет все элементы с заданным тегом из документа
        /// </summary>
        public static void DeleteNodeByTagName(this XmlElement element, string tagName, string nameSpace)
        {
            // Matches by local name and namespace URI rather than by qualified name, so the prefix
            // a match uses makes no difference.
            XmlNodeList nodesToRemove = element.GetElementsByTagName(tagName, nameSpace);
            while (nodesToRemove.Count > 0)
            {
                XmlNode node = nodesToRemove.Item(0);
                if (node != null)
                {
                    XmlNode parentNode = node.ParentNode;
                    if (parentNode != null)
                    {
                        parentNode.RemoveChild(node);
                    }
                }
                nodesToRemove = element.GetElementsByTagName(tagName, nameSpace);
            }
        }

        /// <summary>
        /// Удаляет все дочерние элементы
        /// </summary>
        public static void DeleteChildElements(this XmlElement element)
        {
            // Removes every child node, including text and comments, not only elements; the
            // element's attributes stay.
            while (element.ChildNodes.Count > 0)
            {
                XmlNode node = element.FirstChild;
                element.RemoveChild(node);
            }
        }

        /// <summary>
        /// Удаляет все элементы с заданным тегом из документа
        /// </summary>
        public static void DeleteNodeByTagName(this XmlDocument document, string tagName, string namespaceURI)
        {
            if (document.DocumentElement == null) return;

            // Same removal loop as the name-only document overload, but matching by local name and
            // namespace URI across the whole document.
            XmlNodeList nodesToRemove = document.GetElementsByTagName(tagName, namespaceURI);

            while (nodesToRemove.Count > 0)
            {
                XmlNode node = nodesToRemove.Item(0);
                if (node != null)
                {
                    XmlNode parentNode = node.ParentNode;
                    if (parentNode != null)
                    {
                        parentNode.RemoveChild(node);
                    }
                }

                nodesToRemove = document.GetElementsByTagName(tagName, namespaceURI);
            }
        }

        /// <summary>
        /// Устанавливает значение атрибута
        /// </summary>
        public static XmlAttribute SetAttribute(this XmlElement node, string name, string value)
        {
            // Both checks guard the steps below: a new attribute is created through the owner
            // document and added to the element's own collection.
            if (node.OwnerDocument == null)
                throw new Exception("Узел не привязан к Xml-документу.");
            if (node.Attributes == null)
                throw new Exception("У узла нет коллекции атрибутов.");

            // An existing attribute keeps its node and only gets the new value; otherwise a new
            // attribute is created and appended, and the node that now holds the value is
            // returned.
            if (node.Attributes[name] == null)
            {
                XmlAttribute xmlAttribute = node.OwnerDocument.CreateAttribute(name);
                xmlAttribute.Value = value;
                node.Attributes.Append(xmlAttribute);
                return xmlAttribute;
            }

            node.Attributes[name].Value = value;
            return node.Attributes[name];
        }

        /// <summary>
        /// Устанавливает значение атрибута
        /// </summary>
        public static XmlAttribute SetAttribute(this XmlElement node, string prefixNameSpaceURI, string name, string namespaceURI, string value)
        {
            if (node.OwnerDocument == null)
                throw new Exception("Узел не привязан к Xml-документу.");
            if (node.Attributes == null)
                throw new Exception("У узла нет коллекции атрибутов.");

            // The lookup uses the name string alone, matched against qualified names, and ignores
            // namespaceURI. The prefix and namespace apply only when the attribute is newly
            // created.
            if (node.Attributes[name] == null)
            {
                XmlAttribute xmlAttribute = node.OwnerDocument.CreateAttribute(prefixNameSpaceURI, name, namespaceURI);
                xmlAttribute.Value = value;
                node.Attributes.Append(xmlAttribute);
                return xmlAttribute;
            }

            node.Attributes[name].Value = value;
            return node.Attributes[name];
        }

        /// <summary>
        /// Добавляет элемент к заданному элементу
        /// </summary>
        public static XmlElement AddChildElement(this XmlElement node, string name)
        {
            if (node.OwnerDocument == null)
                throw new Exception("Узел не привязан к Xml-документу.");
            // The element is created by the node's owner document so that it can join this tree,
            // and it is appended as the last child.
            XmlElement childElement = node.OwnerDocument.CreateElement(name);
            node.AppendChild(childElement);
            return childElement;
        }

        /// <summary>
        /// Добавляет элемент к заданному элементу
        /// </summary>
        public static XmlElement AddChildElement(this XmlElement node, string prefix, string localName, string namespaceURI)
        {
            if (node.OwnerDocument == null)
                throw new Exception("Узел не привязан к Xml-документу.");
            // The prefix and namespace are given explicitly, so the new element carries
            // namespaceURI whatever its ancestors declare.
            XmlElement childElement = node.OwnerDocument.CreateElement(prefix, localName, namespaceURI);
            node.AppendChild(childElement);
            return childElement;
        }


        /// <summary>
        /// Добавляет элемент к заданному элементу
        /// </summary>
        public static XmlElement AddChildElement(this XmlElement node, string name, string value)
        {
            if (node.OwnerDocument == null)
                throw new Exception("Узел не привязан к Xml-документу.");
            XmlElement childElement = node.OwnerDocument.CreateElement(name);
            // InnerText stores the value as text, so markup characters in it are escaped on output
            // rather than parsed into elements.
            childElement.InnerText = value;
            node.AppendChild(childElement);
            return childElement;
        }


        /// <summary>
        /// Добавляет элемент к заданному элементу
        /// </summary>
        public static XmlElement AddChildElement(this XmlElement node, string prefix, string localName, string namespaceURI, string value)
        {
            if (node.OwnerDocument == null)
                throw new Exception("Узел не привязан к Xml-документу.");
            XmlElement childElement = node.OwnerDocument.CreateElement(prefix, localName, namespaceURI);
            childElement.InnerText = value;
            node.AppendChild(childElement);
            return childElement;
        }


        /// <summary>
        /// Вставляет элемент к заданному элементу
        /// </summary>
        public static XmlElement InsertElementAfter(this XmlElement node, string prefix, string localName, string namespaceURI, string value)
        {
            if (node.OwnerDocument == null)
                throw new Exception("Узел не привязан к Xml-документу.");
            // The element is created before the parent check, so a missing parent throws without
            // changing the tree.
            XmlElement insertedElement = node.OwnerDocument.CreateElement(prefix, localName, namespaceURI);
            insertedElement.InnerText = value;
            if (node.ParentNode == null)
                throw new Exception(@"Ошибка InsertElementAfter: у элемента должен быть родительский элемент");
            // InsertAfter places the new element as the immediate next sibling of node under the
            // same parent.
            node.ParentNode.InsertAfter(insertedElement, node);
            return insertedElement;
        }

        /// <summary>
        /// Вставляет элемент к заданному элементу
        /// </summary>
        public static XmlElement InsertElementAfter(this XmlElement node, string name, string value)
        {
            if (node.OwnerDocument == null)
                throw new Exception("Узел не привязан к Xml-документу.");

            XmlElement insertedElement = node.OwnerDocument.CreateElement(name);
            insertedElement.InnerText = value;
            if (node.ParentNode == null)
                throw new Exception(@"Ошибка InsertElementAfter: у элемента должен быть родительский элемент");
            node.ParentNode.InsertAfter(insertedElement, node);
            return insertedElement;
        }

        /// <summary>
        /// Вставляет элемент к заданному элементу
        /// </summary>
        public static XmlElement InsertElementAfter(this XmlElement node, string prefix, string localName, string namespaceURI)
        {
            if (node.OwnerDocument == null)
                throw new Exception("Узел не привязан к Xml-документу.");
            XmlElement insertedElement = node.OwnerDocument.CreateElement(prefix, localName, namespaceURI);
            if (node.ParentNode == null)
                throw new Exception(@"Ошибка InsertElementAfter: у элемента должен быть родительский элемент");
            node.ParentNode.InsertAfter(insertedElement, node);
            return insertedElement;
        }


        /// <summary>
        /// Вставляет элемент к заданному элементу
        /// </summary>
        public static XmlElement InsertElementAfter(this XmlElement node, string name)
        {
            if (node.OwnerDocument == null)
                throw new Exception("Узел не привязан к Xml-документу.");
            XmlElement insertedElement = node.OwnerDocument.CreateElement(name);
            if (node.ParentNode == null)
                throw new Exception(@"Ошибка InsertElementAfter: у элемента должен быть родительский элемент");
            node.ParentNode.InsertAfter(insertedElement, node);
            return insertedElement;
        }

        /// <summary>
        /// Добавляет элемент к заданному элементу
        /// </summary>
        public static XmlElement AddChildElement(this XmlElement node, string name, Dictionary<string, string> attributes)
        {
            // Each dictionary pair becomes an attribute on the new child. A null dictionary throws
            // only after the child has already been appended.
            XmlElement childElement = node.AddChildElement(name);
            foreach (KeyValuePair<string, string> attribute in attributes)
            {
                childElement.SetAttribute(attribute.Key, attribute.Value);
            }
            return childElement;
        }

        /// <summary>
        /// Добавляет элемент к заданному элементу
        /// </summary>
        public static XmlElement AddChildElement(this XmlElement node, string prefix, string localName, string namespaceURI, Dictionary<string, string> attributes)
        {
            // Same as the overload above, but the child is created with an explicit prefix and
            // namespace; the attributes are set by name only.
            XmlElement childElement = node.AddChildElement(prefix, localName, namespaceURI);
            foreach (KeyValuePair<string, string> attribute in attributes)
            {
                childElement.SetAttribute(attribute.Key, attribute.Value);
            }
            return childElement;
        }

        /// <summary>
        /// Возвращает первый элемент с заданным именем из Xml-документа
        /// </summary>
        public static XmlElement GetElementByTagName(this XmlDocument doc, string localName, string namespaceURI)
        {
            // Returns null when no element or more than one element in the document matches, so a
            // repeated tag gives null even though matches exist.
            XmlNodeList nodeList = doc.GetElementsByTagName(localName, namespaceURI);
            if (nodeList.Count != 1)
            {
                return null;
            }
            return nodeList[0] as XmlElement;
        }

        /// <summary>
        /// Возвращает первый элемент с заданным именем из элемента Xml-документа
        /// </summary>
        public static XmlElement GetElementByTagName(this XmlElement element, string localName, string namespaceURI)
        {
            // Direct children are checked first, and the first one with the given local name and
            // namespace is returned even if others match. Only when no child matches are all
            // descendants searched, and there exactly one match is required.
            foreach (object childNode in element.ChildNodes)
            {
                var e = childNode as XmlElement;
                if (e != null)
                {
                    if (e.LocalName == localName && e.NamespaceURI == namespaceURI)
                    {
                        return e;
                    }
                }
            }


            XmlNodeList nodeList = element.GetElementsByTagName(localName, namespaceURI);
            if (nodeList.Count != 1)
            {
                return null;
            }
            return nodeList[0] as XmlElement;
        }

        /// <summary>
        /// Возвращает первый элемент с заданным именем из Xml-документа
        /// </summary>
        public static XmlElement GetElementByTagName(this XmlDocument doc, string name)
        {
            // Lookup by qualified name across the document; the result is null for zero or several
            // matches.
            XmlNodeList nodeList = doc.GetElementsByTagName(name);
            if (nodeList.Count != 1)
            {
                return null;
            }
            return nodeList[0] as XmlElement;
        }

        /// <summary>
        /// Возвращает первый элемент с заданным именем из элемента Xml-документа
        /// </summary>
        public static XmlElement GetElementByTagName(this XmlElement element, string name)
        {
            // Searches only the element's descendants and returns null unless exactly one of them
            // matches.
            XmlNodeList nodeList = element.GetElementsByTagName(name);
            if (nodeList.Count != 1)
            {
                return null;
            }
            return nodeList[0] as XmlElement;
        }
        #endregion
    }

    /// <summary>
    /// Holds one form field as built by GetFields: the type attribute text, the value element's
    /// text in Value, and Definition, the remaining attributes, which is null unless the type
    /// contains string or decimal.
    /// </summary>
    public class FieldValue
    {
        public string Type;
        public Dictionary<string, object> Definition;
        public object Value;
    }
}
