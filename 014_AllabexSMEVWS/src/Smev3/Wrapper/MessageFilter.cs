namespace Allabex.SMEV.WS.Smev3.Wrapper;

using System;
using System.Collections.Generic;

/// <summary>
/// Сообщение для фильтра
/// </summary>
public class MessageFilter
{
    /// <summary>
    /// Пространство имен
    /// </summary>
    public string NamespaceURI { get; private set; }

    /// <summary>
    /// Локальное имя тэга корневого элемента
    /// </summary>
    public string RootElementLocalName { get; private set; }

    /// <summary>
    /// Идентификатор документа.
    /// Может быть <see langword="null"/> или пустым
    /// </summary>
    public string NodeID { get; set; }

    /// <summary>
    /// Установить значения полей фильтра
    /// </summary>
    /// <param name="namespaceURI">Пространство имен</param>
    /// <param name="rootElementLocalName">Локальное имя тэга корневого элемента</param>
    public void SetMessageFilter(string namespaceURI, string rootElementLocalName)
    {
        // Both parts are required and whitespace counts as missing; the value is kept unchanged,
        // not trimmed.
        if (string.IsNullOrWhiteSpace(namespaceURI))
            throw new ArgumentNullException(nameof(namespaceURI));
        if (string.IsNullOrWhiteSpace(rootElementLocalName))
            throw new ArgumentNullException(nameof(rootElementLocalName));

        this.NamespaceURI = namespaceURI;
        this.RootElementLocalName = rootElementLocalName;
    }

    /// <inheritdoc />
    public override string ToString()
    {
        // Yields an empty string when nothing is set. Example: NodeID "n1", namespace "urn:x",
        // root "Req" gives "NodeID: n1, urn:x:Req".
        var parts = new List<string>(2);
        if (!string.IsNullOrWhiteSpace(NodeID))
            parts.Add($"NodeID: {NodeID}");

        // Printed when either part is set, so a filter with only a namespace shows as "urn:x:".
        if (!string.IsNullOrWhiteSpace(NamespaceURI)
            || !string.IsNullOrWhiteSpace(RootElementLocalName))
            parts.Add($"{NamespaceURI}:{RootElementLocalName}");

        return string.Join(", ", parts);
    }
}
