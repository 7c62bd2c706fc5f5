/*
 * Request shapes with no logic of their own. The save and edit requests each pair a document
 * identifier with the same DocumentModaIdentifier. That identifier carries a parent edit outcome,
 * several per-alias rule dictionaries, lists of integer links keyed by name, a parent code and a
 * minimum link. The last request carries object parameters together with object, document and
 * search codes.
 */
using System.Collections.Generic;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.GZ.Dto.Request;

public class DocumentModaIdentifier
{
    public DocumentEditOutcome parentEditOutcome;
    public Dictionary<string, string> aliasTransferRules;
    public Dictionary<string, Dictionary<string, string>> fieldsApplyRules;
    public Dictionary<string, string> aliasPrepareRules;
    public Dictionary<string, string> prepareSyncLinksDict;
    public Dictionary<string, List<int>> filteredLinksDictionary;
    public string parentCode;
    public int minLink;
}


/// <summary>
/// Shares DocumentModaIdentifier with DocumentModalEditRequestDto, so a change to that type alters
/// both request bodies.
/// </summary>
public class SaveDocumentModalRequestDto
{
    public DocumentSaveIdentifier documentSaveIdentifier { get; set; } 
    public DocumentModaIdentifier modalIdentifier { get; set; }
}

public class DocumentModalEditRequestDto
{
    public DocumentEditIdentifier identifier { get; set; } 
    public DocumentModaIdentifier modalIdentifier { get; set; }
}

public class EgrulServiceRequestDto
{
    public SerializableStringDictionary ObjectParameters { get;  set; }
    public string ObjectCode { get; set; }
    public string DocCode { get; set; }
    public string SearchCode { get; set; }
}
