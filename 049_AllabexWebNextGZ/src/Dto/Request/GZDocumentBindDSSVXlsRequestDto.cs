/*
 * Request body with an optional BindDSIdentifier, extra init parameters keyed by name, a file name
 * and a uid, all nullable.
 */
#nullable enable
using System.Collections.Generic;
using Allabex.Core.DomainObjects.OutcomeIdentifiers.MacroIdentifiers;

namespace Allabex.WebNext.GZ.Dto.Request;

public class GZDocumentBindDSSVXlsRequestDto
{
    public BindDSIdentifier? identifier { get; set; }
    public Dictionary<string, object>? AddInitParams { get; set; }
    public string? filename { get; set; }
    public string? uid { get; set; }
}
