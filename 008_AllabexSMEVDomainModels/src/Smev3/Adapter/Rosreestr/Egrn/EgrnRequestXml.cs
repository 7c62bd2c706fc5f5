using Allabex.SMEV.Utils.Extensions.Data;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnRequest;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;

/// <summary>
/// Генерация запроса по статусам ЕГРН
/// </summary>
public abstract class EgrnRequestXml<TRequest, TStatementFile, TFile, TDRequestType> : IEgrnRequestXml
    where TRequest : ITRequest<TStatementFile, TFile, TDRequestType>, new()
    where TStatementFile : ITStatementFile, new()
    where TFile : ITFile, new()
    where TDRequestType : struct
{
    /// <inheritdoc />
    public abstract string XSD { get; }
}
