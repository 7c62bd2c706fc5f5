/*
 * Extension and static helpers for two .NET XML object models: LINQ to XML (XDocument/XElement)
 * for reading XSD schemas, schema-validated documentation and form fields, and
 * XmlDocument/XmlElement for building, editing and querying documents. The schema helpers find
 * xs:restriction elements with a decimal base and read table and column names by climbing a fixed
 * number of ancestor levels. Most editing helpers create new nodes through the target element's
 * OwnerDocument and throw a plain Exception when it is missing. The GetElementByTagName lookups
 * return null unless exactly one element matches. GetElementValue and the Properties helpers build
 * on them, so an absent or repeated element reads as default(T) or is skipped. No state is kept
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using Allabex.Core;
using Allabex.Core.Utils;
using Allabex.SMU.Utils.Extensions;
using Enumerable = System.Linq.Enumerable;

namespace Allabex.SMU.Utils.Utils
{
    /// <summary>
    /// Stateless holder for extension methods; nothing is cached, so calls can be made in any
    /// order.
    /// </summary>
    public static class XmlUtils
    {
        #region DecimalDescription

        /// <summary>
        /// Returns true only if the whole string parses as a well-formed XML document; the parsed
        /// document is thrown away.
        /// </summary>
        public static bool IsXml(this string xml)
        {
            try
            {
                var doc = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while the string is
                // parsed.
                doc.XmlResolver = null;
                doc.LoadXml(xml);

                return true;
            }
            catch
            {                
            }

            return false;
        }

        /// <summary>
        /// Same check as the string overload, but it parses into the caller's document. On success
        /// that document now holds the parsed content, and the caller's own XmlResolver setting is
        /// used.
        /// </summary>
        public static bool IsXml(this XmlDocument xmlDocument, string xml)
        {
            try
            {
                xmlDocument.LoadXml(xml);

                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Функция получения десятичных полей с описанием из схемы
        /// </summary>
        /// <param name="schemaXDocument">XDocument схемы</param>
        /// <returns>Список описаний</returns>
        public static List<DecimalDescription> GetDecimalDescriptions(this XDocument schemaXDocument)
        {
            // Holds one entry per matching restriction, in document order; an empty list means the
            // schema has no xs:decimal restrictions.
            var decimalDescriptions = new List<DecimalDescription>();
            var restrictionName = XName.Get("restriction", "http://www.w3.org/2001/XMLSchema");
            // A restriction matches only when its base attribute is a prefixed QName whose local
            // part is "decimal" and whose prefix resolves to the XSD namespace. For example,
            // base="xs:decimal" with xmlns:xs bound to that namespace matches. An unprefixed
            // "decimal" (colon -1) or ":decimal" (colon 0) is excluded.
            foreach (
                var restriction in
                    from restriction in schemaXDocument.Descendants(restrictionName)
                    let baseAttr = restriction.Attribute("base")
                    let colon = baseAttr == null ? -1 : baseAttr.Value.IndexOf(':')
                    where colon > 0 && baseAttr.Value.Substring(colon + 1) == "decimal"
                        && restriction.GetNamespaceOfPrefix(baseAttr.Value.Substring(0, colon))?.NamespaceName == "http://www.w3.org/2001/XMLSchema"
                    select restriction)
            {
                // The ancestor counts follow the usual schema nesting. Level 2 up from restriction
                // is restriction→simpleType→element, which gives the column name. Level 5 up
                // continues through sequence and complexType to the table element. Any missing
                // level or attribute yields an empty string.
                var decimalDescription = new DecimalDescription
                    {
                        ColumnName = restriction.GetParentElementAttr("name", 2),
                        TableName = restriction.GetParentElementAttr("name", 5),
                        TotalDigits = restriction.GetChildElementAttr("totalDigits", "value"),
                        FractionDigits = restriction.GetChildElementAttr("fractionDigits", "value")
                    };
                decimalDescriptions.Add(decimalDescription);
            }
            return decimalDescriptions;
        }
        
        /// <summary>
        /// Reads an unqualified attribute and returns an empty string rather than null when it is
        /// absent, so callers never need a null check.
        /// </summary>
        public static string GetAttr(this XElement element, string attrName)
        {
            var attr = element.Attribute(XName.Get(attrName));
            return attr != null ? attr.Value : string.Empty;
        }

        /// <summary>
        /// Searches all descendants, not just direct children, for the first element in the XSD
        /// namespace with the given local name. It returns that element's attribute, or an empty
        /// string when no such element exists.
        /// </summary>
        public static string GetChildElementAttr(this XElement element, string childElementTypeName, string attrName)
        {
            foreach (var childElement in element.Descendants(XName.Get(childElementTypeName, "http://www.w3.org/2001/XMLSchema")))
            {
                return childElement.GetAttr(attrName);
            }
            return string.Empty;
        }

        /// <summary>
        /// encCount is how many ancestor levels to climb before reading the attribute. With null it
        /// reads the direct parent. With 0 it reads the element itself. For example, 2 from a
        /// restriction reads its grandparent.
        /// </summary>
        public static string GetParentElementAttr(this XElement element, string attrName, int? encCount)
        {
            // A null count on a root element fails this test and also both comparisons below,
            // because lifted comparisons with null are false; it ends in an empty string.
            if (!encCount.HasValue && element.Parent != null)
                return element.Parent.GetAttr(attrName);

            if (encCount == 0)
                return element.GetAttr(attrName);

            // Recursion climbs one parent per call and stops at 0. A negative count, or running
            // out of parents first, also ends in an empty string.
            if (encCount > 0)
            {
                encCount = encCount - 1;
                if (element.Parent != null) return element.Parent.GetParentElementAttr(attrName, encCount);
            }

            return string.Empty;
        }

        #endregion

        #region ElemCaption

        /// <summary>
        /// Only XmlException is turned into false with a null document; any other exception from
        /// parsing propagates to the caller.
        /// </summary>
        public static bool TryParse(string text, out XDocument document)
        {
            try
            {
                document = XDocument.Parse(text);
                return true;
            }
            catch (System.Xml.XmlException)
            {
                document = null;
                return false;
            }
        }

        /// <summary>
        /// Метод для получения информации из документации XML-схемы
        /// </summary>
        /// <param name="element">Элемент XML-документа</param>
        /// <returns></returns>
        public static List<string> GetDocumentation(this XElement element)
        {
            var documentation = new List<string>();
            // This depends on schema info stored on the node, which exists only after the
            // XDocument was validated with schema info added; unvalidated nodes give an empty
            // list.
            var annotations = element.GetAnnotations();
            if (annotations != null)
            {
                foreach (var item in annotations)
                {
                    var annotation = item as XmlSchemaDocumentation;
                    if (annotation != null)
                    {
                        documentation.AddRange(annotation.Markup.Cast<XmlNode>().Select(node => node.InnerText));
                    }
                }
            }

            return documentation;
        }

        #endregion

        #region Schema

        /// <summary>
        /// Gathers the annotation items of the validating schema element or attribute first, then
        /// those of its schema type. An element's own documentation therefore comes before the
        /// documentation inherited from its type.
        /// </summary>
        private static XmlSchemaObjectCollection GetAnnotations(this XElement element)
        {
            var collection = new XmlSchemaObjectCollection();
            var schemaInfo = element.GetSchemaInfo();
            if (schemaInfo == null) return collection;

            switch (element.NodeType)
            {
                case XmlNodeType.Element:
                    // When the node has schema info but no schema element, the empty collection is
                    // returned.
                    if (schemaInfo.SchemaElement != null)
                    {
                        CombineAnnotations(ref collection, schemaInfo.SchemaElement.Annotation);
                        if (schemaInfo.SchemaElement.ElementSchemaType != null)
                        {
                            CombineAnnotations(ref collection,
                                                schemaInfo.SchemaElement.ElementSchemaType.Annotation);
                        }
                    }
                    else return collection;
                    break;

                case XmlNodeType.Attribute:
                    if (schemaInfo.SchemaAttribute != null)
                    {
                        CombineAnnotations(ref collection, schemaInfo.SchemaAttribute.Annotation);
                        if (schemaInfo.SchemaAttribute.AttributeSchemaType != null)
                        {
                            CombineAnnotations(ref collection,
                                                schemaInfo.SchemaAttribute.AttributeSchemaType.Annotation);
                        }
                    }
                    else return collection;
                    break;
            }

            return collection;
        }

        /// <summary>
        /// collection is passed by ref so a null collection can be replaced with a new one that the
        /// caller then sees. Items are appended in the annotation's order; a null annotation adds
        /// nothing.
        /// </summary>
        private static void CombineAnnotations(ref XmlSchemaObjectCollection collection, XmlSchemaAnnotation annotations)
        {
            if (collection == null) collection = new XmlSchemaObjectCollection();
            if (annotations == null) return;
            foreach (XmlSchemaObject annotation in annotations.Items)
            {
                collection.Add(annotation);
            }
        }

        #endregion

        #region FieldValue

        /// <summary>
        /// Reads form fields from a layout such as
        /// &lt;form&gt;&lt;field&gt;&lt;name&gt;Sum&lt;/name&gt;&lt;value type="decimal"
        /// totalDigits="10"&gt;5&lt;/value&gt;&lt;/field&gt;&lt;/form&gt;. The example yields key
        /// "Sum" with Type "decimal", Value "5" and a Definition holding totalDigits = "10".
        /// </summary>
        public static Dictionary<string, FieldValue> GetFields(this XDocument document)
        {
            var values = new Dictionary<string, FieldValue>();
            // Matches unqualified form elements at any depth, but only field elements that are
            // direct children of them.
            foreach (var field in document.Descendants(XName.Get("form")).Elements(XName.Get("field")))
            {
                // First() throws InvalidOperationException when a field has no name or no value
                // descendant, which aborts the whole read.
                string parameterName = field.Descendants(XName.Get("name")).First().Value;
                var fieldValueElement = field.Descendants(XName.Get("value")).First();
                string parameterValue = fieldValueElement.Value;
                XAttribute typeAttribute = fieldValueElement.Attribute(XName.Get("type"));
                // Fields whose value element has no type attribute are skipped entirely and do not
                // appear in the result.
                if (typeAttribute != null)
                {
                    string type = typeAttribute.Value;
                    var fieldValue = new FieldValue {Type = type, Value = parameterValue};

                    // Type matching is a case-insensitive substring test, so "String", "xs:string"
                    // or "decimalAmount" all get a Definition. Other types keep Definition unset.
                    if (type.ToLower().Contains("string") || type.ToLower().Contains("decimal"))
                    {
                        fieldValue.Definition = new Dictionary<string, object>();
                        foreach (
                            XAttribute xAttribute in
                                fieldValueElement.Attributes().Where(attr => attr.Name != "type"))
                        {
                            // Every attribute except type is copied as a string under its full
                            // name; namespaced attributes keep the "{uri}local" form that
                            // XName.ToString gives.
                            fieldValue.Definition.Add(xAttribute.Name.ToString(), xAttribute.Value);
                        }
                    }

                    // A repeated field name makes Dictionary.Add throw ArgumentException.
                    values.Add(parameterName, fieldValue);
                }
            }
            return values;
        }

        #endregion

        #region XmlDocument

        /// <summary>
        /// Удаляет все элементы с указанным именем из XmlDocument-а
        /// </summary>
        /// <param name="document">XmlDocument</param>
        /// <param name="tagName">Имя элемента</param>
        public static void DeleteNodeByTagName(this XmlDocument document, string tagName)
        {
            // A document without a root element has nothing to remove.
            if (document.DocumentElement == null) return;
            // GetElementsByTagName returns a live list of every element whose qualified name
            // matches, at any depth.
            XmlNodeList nodes = document.GetElementsByTagName(tagName);
            // The loop always removes the first remaining match and then queries again, so it runs
            // until none are left. Removing an element also removes any matching elements nested
            // inside it. On an empty list, Item(0) is null and the first pass does nothing.
            do
            {
                XmlNode node = nodes.Item(0);
                if (node != null)
                {
                    if (node.ParentNode != null)
                    {
                        node.ParentNode.RemoveChild(node);
                    }
                }
                nodes = document.GetElementsByTagName(tagName);
            } while (nodes.Count > 0);
        }

        /// <summary>
        /// Удаляет все элементы с указанным именем из XmlElement-а
        /// </summary>
        /// <param name="element">XmlElement</param>
        /// <param name="tagName">Имя элемента</param>
        public static void DeleteNodeByTagName(this XmlElement element, string tagName)
        {
            // Same removal loop as the document overload, limited to descendants of this element;
            // the element itself is never removed.
            XmlNodeList nodes = element.GetElementsByTagName(tagName);
            do
            {
                XmlNode node = nodes.Item(0);
                if (node != null)
                {
                    if (node.ParentNode != null)
                    {
                        node.ParentNode.RemoveChild(node);
                    }
                }
                nodes = element.GetElementsByTagName(tagName);
            } while (nodes.Count > 0);
        }

        /// <summary>
        /// Удаляет все элементы с указанным именем из XmlElement-а
        /// </summary>
        /// <param name="element">XmlElement</param>
        /// <param name="tagName">Имя элемента</param>
        /// <param name="nameSpace">Пространство имен</param>
        public static void DeleteNodeByTagName(this XmlElement element, string tagName, string nameSpace)
        {
            // Namespace-aware variant: elements match on local name plus namespace URI rather than
            // on qualified name.
            XmlNodeList nodes = element.GetElementsByTagName(tagName, nameSpace);
            do
            {
                XmlNode node = nodes.Item(0);
                if (node != null)
                {
                    if (node.ParentNode != null)
                    {
                        node.ParentNode.RemoveChild(node);
                    }
                }
                nodes = element.GetElementsByTagName(tagName, nameSpace);
            } while (nodes.Count > 0);
        }

        /// <summary>
        /// Удаляет все элементы с указанным именем из XmlDocument-а
        /// </summary>
        /// <param name="document">XmlDocument</param>
        /// <param name="tagName">Имя элемента</param>
        /// <param name="namespaceURI">Пространство имен</param>
        public static void DeleteNodeByTagName(this XmlDocument document, string tagName, string namespaceURI)
        {
            // Namespace-aware document variant. It matches on local name and namespace URI, and
            // returns early when there is no root element.
            if (document.DocumentElement == null) return;
            XmlNodeList nodes = document.GetElementsByTagName(tagName, namespaceURI);
            do
            {
                XmlNode node = nodes.Item(0);
                if (node != null)
                {
                    if (node.ParentNode != null)
                    {
                        node.ParentNode.RemoveChild(node);
                    }
                }
                nodes = document.GetElementsByTagName(tagName, namespaceURI);
            } while (nodes.Count > 0);
        }

        /// <summary>
        /// Добавление атрибута
        /// </summary>
        /// <param name="node">XmlElemen</param>
        /// <param name="name">Имя атрибута</param>
        /// <param name="value">Значение атрибута</param>
        /// <returns>Атрибут</returns>
        public static XmlAttribute SetAttribute(this XmlElement node, string name, string value)
        {
            // Both checks run before any change, so a failing call leaves the element untouched.
            if (node.OwnerDocument == null) throw (new Exception("Узел не привязан к Xml-документу."));
            if (node.Attributes == null) throw (new Exception("У узла нет коллекции атрибутов."));

            // Lookup is by qualified name. An existing attribute keeps its namespace and only its
            // value is replaced; otherwise a new unqualified attribute is appended.
            if (node.Attributes[name] == null)
            {
                var attr = node.OwnerDocument.CreateAttribute(name);
                attr.Value = value;
                node.Attributes.Append(attr);
                return attr;
            }

            node.Attributes[name].Value = value;
            return node.Attributes[name];
        }

        /// <summary>
        /// Добавление атрибута
        /// </summary>
        /// <param name="node">XmlElemen</param>
        /// <param name="prefixNameSpaceURI">Префикс пространства имен</param>
        /// <param name="name">Имя атрибута</param>
        /// <param name="namespaceURI">Пространство имен</param>
        /// <param name="value">Значение атрибута</param>
        /// <returns>Атрибут</returns>
        public static XmlAttribute SetAttribute(this XmlElement node, string prefixNameSpaceURI, string name, string namespaceURI, string value)
        {
            if (node.OwnerDocument == null) throw (new Exception("Узел не привязан к Xml-документу."));
            if (node.Attributes == null) throw (new Exception("У узла нет коллекции атрибутов."));

            // The existing-attribute lookup uses the name argument as a qualified name, while a
            // new attribute is built from prefix, name and namespace URI.
            if (node.Attributes[name] == null)
            {
                var attr = node.OwnerDocument.CreateAttribute(prefixNameSpaceURI, name, namespaceURI);
                attr.Value = value;
                node.Attributes.Append(attr);
                return attr;
            }

            node.Attributes[name].Value = value;
            return node.Attributes[name];
        }

        /// <summary>
        /// Добавление дочернего элемента
        /// </summary>
        /// <param name="node">XmlElemen</param>
        /// <param name="name">Имя дочернего элемента</param>
        /// <returns>дочерний элемент</returns>
        public static XmlElement AddChildElement(this XmlElement node, string name)
        {
            // The child is always appended as the last child and is created in the parent's
            // document, so it can be appended without importing.
            if (node.OwnerDocument == null) throw (new Exception("Узел не привязан к Xml-документу."));
            var child = node.OwnerDocument.CreateElement(name);
            node.AppendChild(child);
            return child;
        }

        /// <summary>
        /// Добавление дочернего элемента
        /// </summary>
        /// <param name="node">XmlElemen</param>
        /// <param name="prefix">Префикс пространства имен</param>
        /// <param name="localName">Имя элемента</param>
        /// <param name="namespaceURI">Пространство имен</param>
        /// <returns>Дочерний элемент</returns>
        public static XmlElement AddChildElement(this XmlElement node, string prefix, string localName, string namespaceURI)
        {
            if (node.OwnerDocument == null) throw (new Exception("Узел не привязан к Xml-документу."));
            // The prefix is used only for serialization; the element is identified by localName
            // and namespaceURI.
            var child = node.OwnerDocument.CreateElement(prefix, localName, namespaceURI);
            node.AppendChild(child);
            return child;
        }

        /// <summary>
        /// Добавление дочернего элемента
        /// </summary>
        /// <param name="node">XmlElemen</param>
        /// <param name="name">Имя дочернего элемента</param>
        /// <param name="value">Значение дочернего элемента</param>
        /// <returns>дочерний элемент</returns>
        public static XmlElement AddChildElement(this XmlElement node, string name, string value)
        {
            if (node.OwnerDocument == null) throw (new Exception("Узел не привязан к Xml-документу."));
            var child = node.OwnerDocument.CreateElement(name);
            // InnerText stores the value as escaped text, so markup characters in value become
            // text, not child elements.
            child.InnerText = value;
            node.AppendChild(child);
            return child;
        }

        /// <summary>
        /// Добавление дочернего элемента
        /// </summary>
        /// <param name="node">XmlElemen</param>
        /// <param name="prefix">Префикс пространства имен</param>
        /// <param name="localName">Имя элемента</param>
        /// <param name="namespaceURI">Пространство имен</param>
        /// <param name="value">Значение дочернего элемента</param>
        /// <returns>Дочерний элемент</returns>
        public static XmlElement AddChildElement(this XmlElement node, string prefix, string localName, string namespaceURI, string value)
        {
            if (node.OwnerDocument == null) throw (new Exception("Узел не привязан к Xml-документу."));
            var child = node.OwnerDocument.CreateElement(prefix, localName, namespaceURI);
            child.InnerText = value;
            node.AppendChild(child);
            return child;
        }

        /// <summary>
        /// Copies an element that may belong to another document by rebuilding it in node's
        /// document with the same prefix, local name and namespace. Returns null instead of
        /// throwing when either element has no owner document.
        /// </summary>
        public static XmlElement AddChildElement(this XmlElement node, XmlElement childNode)
        {
            using (var stringWriter = new StringWriter())
            {
                if (childNode.OwnerDocument != null)
                {
                    childNode.OwnerDocument.Save(stringWriter);

                    if (node.OwnerDocument != null)
                    {
                        XmlElement child = node.OwnerDocument.CreateElement(childNode.Prefix, childNode.LocalName, childNode.NamespaceURI);
                        
                        //Копируем атрибуты
                        if (childNode.Attributes.Count > 0)
                        {
                            // Attributes are copied from a snapshot array. Each is recreated
                            // through the SetAttribute(XmlAttribute) overload, which builds a new
                            // attribute in the target document.
                            var arrAttr = new XmlAttribute[childNode.Attributes.Count];
                            childNode.Attributes.CopyTo(arrAttr, 0);
                            foreach (XmlAttribute attr in arrAttr)
                            {
                                child.SetAttribute(attr);
                            }
                        }

                        //Копируем узлы
                        child.InnerXml = childNode.InnerXml;

                        node.AppendChild(child);
                        return child;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Inserts a new sibling directly after node. The element is created before the parent
        /// check, so a parentless node throws after creation, and nothing is inserted.
        /// </summary>
        public static XmlElement InsertElementAfter(this XmlElement node, string prefix, string localName, string namespaceURI, string value)
        {
            if (node.OwnerDocument == null) throw (new Exception("Узел не привязан к Xml-документу."));
            XmlElement child = node.OwnerDocument.CreateElement(prefix, localName, namespaceURI);
            child.InnerText = value;
            if (node.ParentNode == null) throw (new Exception("Ошибка InsertElementAfter: у элемента должен быть родительский элемент"));
            node.ParentNode.InsertAfter(child, node);
            return child;
        }

        /// <summary>
        /// Unqualified variant of the after-insertion; value is stored as escaped text.
        /// </summary>
        public static XmlElement InsertElementAfter(this XmlElement node, string name, string value)
        {
            if (node.OwnerDocument == null) throw (new Exception("Узел не привязан к Xml-документу."));
            var child = node.OwnerDocument.CreateElement(name);
            child.InnerText = value;
            if (node.ParentNode == null) throw (new Exception("Ошибка InsertElementAfter: у элемента должен быть родительский элемент"));
            node.ParentNode.InsertAfter(child, node);
            return child;
        }

        /// <summary>
        /// Namespace-qualified variant that inserts an empty sibling after node.
        /// </summary>
        public static XmlElement InsertElementAfter(this XmlElement node, string prefix, string localName, string namespaceURI)
        {
            if (node.OwnerDocument == null) throw (new Exception("Узел не привязан к Xml-документу."));
            var child = node.OwnerDocument.CreateElement(prefix, localName, namespaceURI);
            if (node.ParentNode == null) throw (new Exception("Ошибка InsertElementAfter: у элемента должен быть родительский элемент"));
            node.ParentNode.InsertAfter(child, node);
            return child;
        }

        /// <summary>
        /// Inserts an empty, unqualified sibling directly after node.
        /// </summary>
        public static XmlElement InsertElementAfter(this XmlElement node, string name)
        {
            if (node.OwnerDocument == null) throw (new Exception("Узел не привязан к Xml-документу."));
            var child = node.OwnerDocument.CreateElement(name);
            if (node.ParentNode == null) throw (new Exception("Ошибка InsertElementAfter: у элемента должен быть родительский элемент"));
            node.ParentNode.InsertAfter(child, node);
            return child;
        }

        /// <summary>
        /// Mirror of InsertElementAfter: the new sibling goes directly before node, and a parent is
        /// required.
        /// </summary>
        public static XmlElement InsertElementBefore(this XmlElement node, string prefix, string localName, string namespaceURI, string value)
        {
            if (node.OwnerDocument == null) throw (new Exception("Узел не привязан к Xml-документу."));
            XmlElement child = node.OwnerDocument.CreateElement(prefix, localName, namespaceURI);
            child.InnerText = value;
            if (node.ParentNode == null) throw (new Exception("Ошибка InsertElementBefore: у элемента должен быть родительский элемент"));
            node.ParentNode.InsertBefore(child, node);
            return child;
        }

        /// <summary>
        /// Unqualified before-insertion with a text value.
        /// </summary>
        public static XmlElement InsertElementBefore(this XmlElement node, string name, string value)
        {
            if (node.OwnerDocument == null) throw (new Exception("Узел не привязан к Xml-документу."));
            XmlElement child = node.OwnerDocument.CreateElement(name);
            child.InnerText = value;
            if (node.ParentNode == null) throw (new Exception("Ошибка InsertElementBefore: у элемента должен быть родительский элемент"));
            node.ParentNode.InsertBefore(child, node);
            return child;
        }

        /// <summary>
        /// Namespace-qualified before-insertion of an empty element.
        /// </summary>
        public static XmlElement InsertElementBefore(this XmlElement node, string prefix, string localName, string namespaceURI)
        {
            if (node.OwnerDocument == null) throw (new Exception("Узел не привязан к Xml-документу."));
            XmlElement child = node.OwnerDocument.CreateElement(prefix, localName, namespaceURI);
            if (node.ParentNode == null) throw (new Exception("Ошибка InsertElementBefore: у элемента должен быть родительский элемент"));
            node.ParentNode.InsertBefore(child, node);
            return child;
        }

        /// <summary>
        /// Inserts an empty, unqualified sibling directly before node.
        /// </summary>
        public static XmlElement InsertElementBefore(this XmlElement node, string name)
        {
            if (node.OwnerDocument == null) throw (new Exception("Узел не привязан к Xml-документу."));
            XmlElement child = node.OwnerDocument.CreateElement(name);
            if (node.ParentNode == null) throw (new Exception("Ошибка InsertElementBefore: у элемента должен быть родительский элемент"));
            node.ParentNode.InsertBefore(child, node);
            return child;
        }

        /// <summary>
        /// The given attribute is never attached itself; its qualified name, namespace and value
        /// are copied into a new attribute owned by node's document, so it may come from another
        /// document.
        /// </summary>
        public static XmlAttribute SetAttribute(this XmlElement node, XmlAttribute attribute)
        {
            if (node.OwnerDocument == null) throw (new Exception("Узел не привязан к Xml-документу."));
            if (node.Attributes == null) throw (new Exception("У узла нет коллекции атрибутов."));

            // If an attribute with the same qualified name exists, only its value is overwritten
            // and its namespace stays as it was.
            if (node.Attributes[attribute.Name] == null)
            {
                var attr = node.OwnerDocument.CreateAttribute(attribute.Name, attribute.NamespaceURI);
                attr.Value = attribute.Value;
                node.Attributes.Append(attr);
                return attr;
            }

            node.Attributes[attribute.Name].Value = attribute.Value;
            return node.Attributes[attribute.Name];
        }

        /// <summary>
        /// Appends the child first, then adds each dictionary entry as an unqualified attribute in
        /// the dictionary's enumeration order.
        /// </summary>
        public static XmlElement AddChildElement(this XmlElement node, string name, Dictionary<string, string> attributes)
        {
            var child = node.AddChildElement(name);

            foreach (KeyValuePair<string, string> xmlAttribute in attributes)
            {
                child.SetAttribute(xmlAttribute.Key, xmlAttribute.Value);
            }

            return child;
        }

        /// <summary>
        /// The element gets the given namespace, but its attributes are created without prefix or
        /// namespace.
        /// </summary>
        public static XmlElement AddChildElement(this XmlElement node, string prefix, string localName, string namespaceURI, Dictionary<string, string> attributes)
        {
            var child = node.AddChildElement(prefix, localName, namespaceURI);

            foreach (KeyValuePair<string, string> xmlAttribute in attributes)
            {
                child.SetAttribute(xmlAttribute.Key, xmlAttribute.Value);
            }

            return child;
        }

        #endregion

        #region GetElementByTagName

        /// <summary>
        /// Выборка единичного элемента с указанным именем
        /// </summary>
        /// <param name="doc">XmlDocument</param>
        /// <param name="localName">Имя XmlElement</param>
        /// <param name="namespaceURI">Пространство имен</param>
        /// <returns>XmlElement</returns>
        public static XmlElement GetElementByTagName(this XmlDocument doc, string localName, string namespaceURI)
        {
            // Returns null both when nothing matches and when two or more elements match. For
            // example, a document with two <Id> elements in that namespace yields null.
            XmlNodeList nodeList = doc.GetElementsByTagName(localName, namespaceURI);
            if (nodeList.Count != 1) return null;
            return nodeList[0] as XmlElement;
        }

        /// <summary>
        /// Выборка единичного элемента с указанным именем
        /// </summary>
        /// <param name="element">XmlElement</param>
        /// <param name="localName">Имя XmlElement</param>
        /// <param name="namespaceURI">Пространство имен</param>
        /// <returns>XmlElement</returns>
        public static XmlElement GetElementByTagName(this XmlElement element, string localName, string namespaceURI)
        {
            // Two-step lookup. A direct child with matching local name and namespace wins, and it
            // is returned even if other children also match. Only when no direct child matches
            // does it fall back to a descendant search that requires exactly one hit.
            XmlNodeList nodeList;

            foreach (var childNode in element.ChildNodes)
            {
                var xmlElement = childNode as XmlElement;
                if (xmlElement != null && (xmlElement.LocalName == localName &&
                                           xmlElement.NamespaceURI == namespaceURI))
                {
                    return xmlElement;
                }
            }

            nodeList = element.GetElementsByTagName(localName, namespaceURI);

            if (nodeList.Count != 1) return null;
            return nodeList[0] as XmlElement;
        }

        /// <summary>
        /// Выборка единичного элемента с указанным именем
        /// </summary>
        /// <param name="doc">XmlDocument</param>
        /// <param name="name">Имя XmlElement</param>
        /// <returns>XmlElement</returns>
        public static XmlElement GetElementByTagName(this XmlDocument doc, string name)
        {
            // Matches on qualified name, so "p:Name" and "Name" are different; the result is null
            // unless there is exactly one match in the whole document.
            XmlNodeList nodeList = doc.GetElementsByTagName(name);
            if (nodeList.Count != 1) return null;
            return nodeList[0] as XmlElement;
        }

        /// <summary>
        /// Выборка единичного элемента с указанным именем
        /// </summary>
        /// <param name="element">XmlElement</param>
        /// <param name="name">Имя XmlElement</param>
        /// <returns>XmlElement</returns>
        public static XmlElement GetElementByTagName(this XmlElement element, string name)
        {
            // Searches all descendants of element by qualified name; zero or several matches give
            // null.
            XmlNodeList nodeList = element.GetElementsByTagName(name);
            if (nodeList.Count != 1) return null;
            return nodeList[0] as XmlElement;
        }

        #endregion

        #region GetElementValue

        /// <summary>
        /// Выборка значения единичного элемента с указанным именем
        /// </summary>
        /// <param name="doc">XmlDocument</param>
        /// <param name="name">Имя получаемого элемента</param>
        /// <returns>Значение элемента</returns>
        public static T GetElementValue<T>(this XmlDocument doc, string name)
        {
            // An absent or ambiguous element gives default(T), for example 0 for int or null for
            // string. It is never an error.
            XmlElement element = doc.GetElementByTagName(name);
            if (element == null) return default(T);
            // Enum targets use Enum.Parse, which is case-sensitive, accepts member names or
            // numeric text, and throws on unknown text. Other types go through the To<T>
            // extension.
            return typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), element.InnerText) : element.InnerText.To<T>();
        }

        /// <summary>
        /// Namespace-aware document variant; it uses the same default(T) and enum rules.
        /// </summary>
        public static T GetElementValue<T>(this XmlDocument doc, string localName, string namespaceURI)
        {
            XmlElement element = doc.GetElementByTagName(localName, namespaceURI);
            if (element == null) return default(T);
            return typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), element.InnerText) : element.InnerText.To<T>();
        }

        /// <summary>
        /// This uses the element lookup that prefers a direct child. A matching child is read even
        /// when deeper duplicates exist.
        /// </summary>
        public static T GetElementValue<T>(this XmlElement element, string localName, string namespaceURI)
        {
            XmlElement childElement = element.GetElementByTagName(localName, namespaceURI);
            if (childElement == null) return default(T);
            return typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), childElement.InnerText) : childElement.InnerText.To<T>();
        }

        /// <summary>
        /// Descendant lookup by qualified name; the value is read only when exactly one element
        /// matches.
        /// </summary>
        public static T GetElementValue<T>(this XmlElement element, string name)
        {
            XmlElement childElement = element.GetElementByTagName(name);
            if (childElement == null) return default(T);
            return typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), childElement.InnerText) : childElement.InnerText.To<T>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Passes an empty prefix, so the new elements are written in the default namespace form of
        /// pfrNamespace.
        /// </summary>
        public static void AddProperty(this XmlDocument xmlDocument, string name, string value, string pfrNamespace)
        {
            xmlDocument.AddProperty(name, value, "", pfrNamespace);
        }

        /// <summary>
        /// Appends
        /// &lt;Property&gt;&lt;PropertyName&gt;name&lt;/PropertyName&gt;&lt;PropertyValue&gt;value&lt;/PropertyValue&gt;&lt;/Property&gt;
        /// under the single Properties element. Nothing happens, with no error, when there is no
        /// Properties element or more than one.
        /// </summary>
        public static void AddProperty(this XmlDocument xmlDocument, string name, string value,
            string pfrNamespacePrefix, string pfrNamespace)
        {
            var properties = xmlDocument.GetElementByTagName("Properties", pfrNamespace);
            if (properties != null)
            {
                var property = properties.AddChildElement(pfrNamespacePrefix, "Property", pfrNamespace);
                property.AddChildElement(pfrNamespacePrefix, "PropertyName", pfrNamespace, name);
                property.AddChildElement(pfrNamespacePrefix, "PropertyValue", pfrNamespace, value);
            }
        }
        
        /// <summary>
        /// Reads the pairs back into a NameValueCollection. The result is empty when there is no
        /// single Properties element in pfrNamespace.
        /// </summary>
        public static System.Collections.Specialized.NameValueCollection ParseProperties(this XmlDocument xmlDocument, string pfrNamespace)
        {
            var properties = new System.Collections.Specialized.NameValueCollection();
            
            XmlElement propertiesXMLElement = xmlDocument.GetElementByTagName("Properties", pfrNamespace);
            if (propertiesXMLElement != null)
            {
                // Property, PropertyName and PropertyValue are matched by qualified name, without
                // the namespace used to find Properties. Property elements are visited in document
                // order at any depth.
                foreach (XmlElement xmlElement in propertiesXMLElement.GetElementsByTagName("Property"))
                {
                    XmlElement propertyNameXMLElement = xmlElement.GetElementByTagName("PropertyName");
                    XmlElement propertyValueXMLElement = xmlElement.GetElementByTagName("PropertyValue");
                    // A Property is skipped when its name element is missing, repeated or fails
                    // IsNullOrEmpty, or when its value element is missing or repeated. An empty
                    // value is still kept.
                    if (propertyNameXMLElement != null && !propertyNameXMLElement.InnerText.IsNullOrEmpty() &&
                        propertyValueXMLElement != null)
                    {
                        // NameValueCollection.Add keeps repeated names under one key. Reading that
                        // key gives the values joined with commas in document order, e.g. "a,b".
                        properties.Add(propertyNameXMLElement.InnerText, propertyValueXMLElement.InnerText);
                    }
                }
            }

            return properties;
        }
        
        #endregion
    }
}
