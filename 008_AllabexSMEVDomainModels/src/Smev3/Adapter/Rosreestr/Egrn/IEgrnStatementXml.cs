namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;

using Allabex.SMEV.XML.XML;
using System.Collections.Generic;
using System.Data;

/// <summary>
/// Интерфейс для генерации запроса по статусам ЕГРН
/// </summary>
public interface IEgrnStatementXml
{
    /// <summary>
    /// Схема xml
    /// </summary>
    string XSD { get; }
    /// <summary>
    /// Метод для генерации запроса по статусам ЕГРН
    /// </summary>
    /// <returns>Объект запроса по статусам ЕГРН</returns>
    IXml GetStatementRequestXml(List<string> attachments, DataSet data, long zipSize);
}
